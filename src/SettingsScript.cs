using UnityEngine;

/// <summary>
/// Show opens the settings panel by activating it; Hide closes it by deactivating it.
/// </summary>
public class SettingsScript : MonoBehaviour {

	public GameObject panel;

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void Show(){
		panel.SetActive (true);
	}

	public void Hide(){
		panel.SetActive (false);
	}
}
