using UnityEngine;

public class AnalyticsEventScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Every event name is accepted and discarded.
	/// </summary>
	public void Event(string name){
	}


}
