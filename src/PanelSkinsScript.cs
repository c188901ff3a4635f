/*
 * Shows the ball-skin picker, whose indices match the mission flags in MissionsScript. Selecting
 * an unlocked skin moves the highlight, passes the old and new indices to each BallSkinScript and
 * saves the choice as "lastPick". Selecting a locked skin opens the unlock panel instead: skins
 * 1–7 are bought for 100 stars, skins 8–27 show progress toward their mission threshold, and
 * higher indices show a day number. Both SelectSkins and ShowAll first call a static Android Java
 * method named "ShowInsert".
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSkinsScript : MonoBehaviour 
{
	public GameObject allGO;
	public RectTransform selectRect;
	public RectTransform []allBalls;
	
	public BallSkinScript []allBallsSkin;
	public MissionsScript missionsScript;
	
	public Image [] allSkinImage;
	public GameObject []allInfo;

	public Image notifImage;

	public GameObject panelMissions;
	public Animator animPop;

	public Image []allBallons;
	public string [] allText;
	public Text explain,valueProgress;

	public Slider sliderPop;

	public GameObject[] mystereGO;

	public int lastSelected;

	public StarsScript starsScript;

	void Awake()
	{
		// Builds the image list from each ball's child named "ballon", so allSkinImage has the
		// same length and order as allBalls.
		allSkinImage = new Image[allBalls.Length];
		for(int i = 0;i<allBalls.Length;i++)
		{
			allSkinImage[i] = allBalls[i].Find("ballon").GetComponent<Image>();
		}
	}

	// Use this for initialization
	void Start () 
	{
		SelectSkins(PlayerPrefs.GetInt("lastPick",0));
		RefreshAvailable();
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }

	public void HidePopMissions()
	{
		panelMissions.SetActive(false);
	}

	void HideBallonPopUp()
	{
		for(int i = 0;i<allBallons.Length;i++)
		{
			allBallons[i].enabled = false;
		}
	}

	void BuySkins(int skins)
	{
		// A purchase needs 100 stars; with 150 stars, 50 are left. Below 100 nothing changes and
		// the popup still appears.
		if(starsScript.MyStars >= 100)
		{
			starsScript.MyStars -=100;
			PlayerPrefs.SetInt("missions_"+skins,1);
			missionsScript.missionsFinish[skins] = true;
			missionsScript.RefreshSlider();
			RefreshAvailable();
			// The skin is now flagged as finished, so this SelectSkins call selects it instead of
			// opening the popup again.
			SelectSkins(skins);
		}
	}

	void PopPanel(int value)
	{
		int goalValue = 0;
		int currentValue = 0;
		string text = string.Empty;

		// Only mission-based skins open the missions panel; for purchasable skins only the balloon
		// is shown.
		if(value>= 8)
		{
			panelMissions.SetActive(true);
			animPop.Play("popMissions",0,0);
		}
		if(value >= 1 && value <= 7)
		{
			//gold
			print("gold");
			BuySkins(value);
		}
		else if(value >= 8 && value <= 15)
		{
			print("score");
			// Maps the index onto its threshold array: value 17 reads valuePerfect[1] and compares
			// it with the current perfect count.
			goalValue = missionsScript.valueScore[value-8];
			currentValue = PlayerPrefs.GetInt("bestScore",0);
			text = allText[0];
		}
		else if(value >= 16 && value <= 19)
		{
			print("完美");
			goalValue = missionsScript.valuePerfect[value-16];
			currentValue = missionsScript.perfect;
			text = allText[1];
		}
		else if(value >= 20 && value <= 23)
		{
			print("max perfect");
			goalValue = missionsScript.valueMaxPerfect[value-20];
			currentValue = missionsScript.maxPerfect;
			text = allText[2];
		}
		else if(value >= 24 && value <= 27)
		{
			print("launch game");
			goalValue = missionsScript.valueLaunch[value-24];
			currentValue = missionsScript.launchGame;
			text = allText[3];
		}
		else
		{
			print("retention");
			sliderPop.gameObject.SetActive(false);
			explain.text = allText[4];
			// The day number shown is value - 27, so skin 30 shows day 3.
			valueProgress.text = "天"+(value-27);
		}
		if(value >= 8 && value <= 27)
		{
			explain.text = text+" "+goalValue;
			valueProgress.text = ""+currentValue+" / "+goalValue;
			if(!sliderPop.gameObject.activeInHierarchy)
			{
				sliderPop.gameObject.SetActive(true);
			}
			sliderPop.maxValue = goalValue;
			sliderPop.value = currentValue;
		}
		HideBallonPopUp();
		// Uses value to index the balloons directly, so allBallons needs an entry for every skin
		// index.
		allBallons[value].enabled = true;
	}

	public void SelectSkins(int value)
	{
        AndroidJavaClass adManager = new AndroidJavaClass("com.example.ucad.ADManager");
        adManager.CallStatic("ShowInsert");
        adManager.Dispose();
        Debug.LogError("--SelectSkins--");
        // An unfinished skin opens the popup and leaves the current selection and "lastPick"
        // unchanged.
        if (!missionsScript.missionsFinish[value])
		{
			PopPanel(value);
			return;
		}
		selectRect.position = allBalls[value].position;
		for(int i = 0;i<allBallsSkin.Length;i++)
		{
			// Each skin component receives both the previous and the new index.
			allBallsSkin[i].ChangeSkins(lastSelected,value);
		}
		lastSelected = value;
		PlayerPrefs.SetInt("lastPick",value);
	}

	void RefreshAvailable()
    {
        for (int i = 0;i<allSkinImage.Length;i++)
		{
			if(missionsScript.missionsFinish[i])
			{
				// Only indices 0–7 have a mystery object to hide.
				if(i <= 7)
				{
					mystereGO[i].SetActive(false);
				}
				allSkinImage[i].color = Color.white;
				allInfo[i].SetActive(false);
			}
			else
			{
				// Locked skins are tinted to 30% grey; their info object is left active.
				allSkinImage[i].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
	}

	public void ShowAll()
	{
		notifImage.enabled = false;
		RefreshAvailable();
		allGO.SetActive(true);
        AndroidJavaClass adManager = new AndroidJavaClass("com.example.ucad.ADManager");
        adManager.CallStatic("ShowInsert");
        adManager.Dispose();
    }

	public void Hide()
	{
		allGO.SetActive(false);
	}
} 
