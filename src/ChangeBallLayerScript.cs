using UnityEngine;

public class ChangeBallLayerScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any collider entering this trigger is moved to layer 10.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		other.gameObject.layer = 10;
	}
}
