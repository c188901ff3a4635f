/*
 * Switches which skin child of a ball is visible, trading the current skin for a stars object on
 * star balls; OnDisable re-shows the skin for reuse.
 */
using UnityEngine;

public class BallSkinScript : MonoBehaviour
{
	public GameObject[] AllSkins;
	public GameObject stars;
	int currSkin;

	void Start ()
	{
	}

	void OnDisable ()
	{
		AllSkins [currSkin].SetActive (true);
	}


	public void ChangeSkins (int old, int newSkins)
	{
		if (old != -1)
			AllSkins [old].SetActive (false);
		AllSkins [newSkins].SetActive (true);
		currSkin = newSkins;
	}

	public void ShowStars ()
	{
		stars.SetActive (true);
		AllSkins [currSkin].SetActive (false);
	}

	public void HideStar ()
	{
		stars.SetActive (false);
	}
}
