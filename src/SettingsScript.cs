using UnityEngine;

/// <summary>
/// Show does nothing; only Hide changes the panel, by deactivating it.
/// </summary>
public class SettingsScript : MonoBehaviour {

	public GameObject panel;

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void Show(){
	}

	public void Hide(){
		panel.SetActive (false);
	}
}
