/*
 * Holds the star balance: Awake loads it from player prefs, Start shows it, and each MyStars
 * assignment saves it and refreshes both labels.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class StarsScript : MonoBehaviour {

    public Text starsMoneyCustom;
    public Text starsMoneyGame;

	int currStars;

	void Awake(){
		currStars = PlayerPrefs.GetInt ("device_left", 0);
	}

	// Use this for initialization
	void Start () {
		RefreshValueStars ();
	}

	void RefreshValueStars(){

		starsMoneyCustom.text = currStars + string.Empty;
		starsMoneyGame.text = currStars + string.Empty;

	}

	public int MyStars{

		get {
			return currStars;
		}

		// No range check: negative or any other value is stored and shown as given.
		set {
			currStars = value;

			PlayerPrefs.SetInt ("device_left", currStars);
			RefreshValueStars ();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
