/*
 * Plays rewarded videos through an Android plugin class and grants the pending reward when
 * playback completes. PlayRewarded stores a reward tag, then calls a static Java method.
 * Completion arrives either through the AdinCube rewarded event subscribed in OnEnable or through
 * VedioReward. Both paths reach the same handler, which grants by the stored tag and resets time
 * scale. Rewarded errors schedule a refetch after five seconds.
 */
using AdinCube.UMP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;


public class AdsManagerScript : MonoBehaviour {

	public ScoreManagerScript scoreManager;
	public StarsScript starsScript;	

	public GameObject askRate;
	public GameObject goProtectPlay;

	private int timeBetweenAds=30;
	private int gameBeforeAds=3;

	private float nextAds;
	private int count;

	private string nextReward;

	private int countAdsForRate;

	private bool askRateOnce;

    private bool initInter=false;

	public static bool rewardedAvailable;

	// Use this for initialization
	void Start () {

		 // Renames the GameObject this component is attached to.
		 name = "VIDEOREWARD";
	}
	

		public bool AskRewarded()
	{
	return true;
	}

void OnEnable()
    {
        AdinCubeRewardedEventManager.OnAdCompleted += AdinCubeRewardedEventManager_OnAdCompleted;
        AdinCubeRewardedEventManager.OnError += OnErrorRewarded;
        AdinCubeInterstitialEventManager.OnError += OnErrorInter;
    }

    void OnDisable()
    {
        AdinCubeRewardedEventManager.OnAdCompleted -= AdinCubeRewardedEventManager_OnAdCompleted;
        AdinCubeRewardedEventManager.OnError -= OnErrorRewarded;
        AdinCubeInterstitialEventManager.OnError -= OnErrorInter;
    }
    public void HideBanner(){
	AdinCube.Banner.Hide();
	}

    private void OnErrorInter(string errorCode)
    {
    }

    private void OnErrorRewarded(string errorCode)
    {
      
            // Invoke finds the method by its string name, so LateFetchRewarded must keep that
            // exact name.
            Invoke("LateFetchRewarded", 5);
    }   

    void LateFetchRewarded()
    {
        AdinCube.Rewarded.Fetch();
    }

    private void AdinCubeRewardedEventManager_OnAdCompleted()
    {
        if (nextReward=="continue")
		  {
           scoreManager.RewardPlayer(true);

			 }
			else if (nextReward=="stars")
			 {
			  // Adds 25 through the MyStars property, so 40 becomes 65.
			  starsScript.MyStars=starsScript.MyStars+25;
			 }
       

        // Runs whatever the tag was, so an unknown or null tag grants nothing but still restores
        // normal speed.
        Time.timeScale = 1f;

    }

    public void PlayRewarded(string next)
    {
		Debug.LogError("--AdsManagerScript_PlayRewarded--："+next);
        // Stored before the Java call so the completion handler knows which reward to grant.
        nextReward = next;
			AndroidJavaClass jc =new AndroidJavaClass("com.example.ucad.ADManager");
			jc.CallStatic("ShowVideo","videoId");
			jc.Dispose();
    }

    public void HideRate()
	{
		askRate.SetActive(false);
	}

	public void Rate()
	{

	}

	public void ShowAds(){


	}
	
	public void VedioReward(string result){
		Debug.LogError("rewardADview VedioReward");
		// Comparing from the literal side means a null result is simply ignored rather than
		// throwing.
		if("playCompleted".Equals(result))
		{    Debug.Log("======VedioReward===========");
			AdinCubeRewardedEventManager_OnAdCompleted();
		}

	}

	
}
