using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreManagerScript : MonoBehaviour {

	public Text textScore;

	public Animator animCanvas;
	public Animator animCanvasGame;
	public StarsScript starsScript;

	public Animator panelEnd;

	public BallManagerScript ballManager;

	public MissionsScript missionsScript;

	public Text scoreEnd;
	public Text bestScore;
	public GameObject bestGO;

	public Color[] colorBackground;

	public MoveBasketScript moveBasketScript;

	public Animator camAnim;

    public Text bestScoreMenu;

	public TraductionScript trad;

	public Text newRecordText;
	public GameObject[] allFireWorks;

	public Text perfectUI;
	public Text perfectUIYellow;
	public Text valuePerfect;
	public Text valuePerfectBig;

	public static bool bigPerfect;
    public Text maxPerfectMenu;
    public Text maxPerfectEnd;

	public Image[] allBalls;

	public GameObject popUpSkin;
	public PanelSkinsScript panelSkins;
	public Image notifImage;

	public GameObject[] goContinue;

	public GameObject goRetry;

	public GameObject noAds;
	public GameObject noAdsCorner;

	public Image circleBlue;

	public AdsManagerScript adsManager;

	public static bool canShowAds;

	public ParticleSystem[] ParticlesScores;

	int score;
	private int countSerie = 1;
	private bool canReceiveScore;
	private int maxPerfect;
	private int countLaunch;

	private int lastNewSkin;
	private bool rewardedOnce;

	int numberGame;

	void Awake(){

		maxPerfect = PlayerPrefs.GetInt ("maxPerfect", 0);
		countLaunch = PlayerPrefs.GetInt ("countLaunch", 0);
		numberGame = PlayerPrefs.GetInt ("numberGame", 0);

		canShowAds = false;

		RefreshPerfect ();

		AndroidJavaClass jc = new AndroidJavaClass("com.example.ucad.ADManager");

		jc.CallStatic("ShowBanner");
		jc.Dispose();

	}

	void RefreshPerfect(){

		maxPerfectMenu.text = "最大完美 : " + maxPerfect;
		maxPerfectEnd.text = "最大完美 : " + maxPerfect;

	}

	// Use this for initialization
	void Start () {

		canReceiveScore = true;
        bestScoreMenu.text = trad.GetString(0) + " : " + PlayerPrefs.GetInt("bestScore", 0);
		newRecordText.text = trad.GetString (1);

	}

	public void HideScoreStarsGame(){
		textScore.text = string.Empty;
	}

	void CountGame(){

	}

	public void Reset(){

		Debug.LogError ("-ScoreManagerScript_Reset-");
		bigPerfect = false;
		moveBasketScript.NormalBasket ();
		BallScript.isFire = false;
		countSerie = 1;

		CountGame ();

		rewardedOnce = false;

		score = 0;
		textScore.text = string.Empty + score;

		canReceiveScore = true;


		panelEnd.Play ("startRetro");

		bestGO.SetActive (false);

        StopCoroutine ("ReduceSize");

		AndroidJavaClass jc = new AndroidJavaClass("com.example.ucad.ADManager");

		jc.CallStatic("ShowInsert");
		jc.Dispose();

	}

	public void AskRewarded(){

		adsManager.PlayRewarded ("continue");

	}

	public void RewardPlayer(bool isTrue){

		if (isTrue) {

			bigPerfect = false;
			moveBasketScript.NormalBasket ();

			rewardedOnce = true;
			BallScript.isFire = false;
			countSerie = 1;
			canReceiveScore = true;
			bestGO.SetActive (false);

            moveBasketScript.ContinueGame ();

		} else {

			StopCoroutine ("ReduceSize");

			goContinue [0].SetActive (false);
			goContinue [1].SetActive (false);
			goContinue [2].SetActive (false);
			goRetry.SetActive (true);

        }

	}

	public void CallEnd(){

		Debug.LogError ("--ScoreManagerScript_CallEnd--");

		if (!canReceiveScore) {
			return;
		}

		Debug.LogError ("--ScoreManagerScript_CallEnd1--");

		moveBasketScript.StopGame ();
		canReceiveScore = false;

		panelEnd.Play ("popEnd");

		ballManager.StopBalls ();

		countLaunch++;
		PlayerPrefs.SetInt ("countLaunch", countLaunch);

		missionsScript.SetScore (score);

		scoreEnd.text = textScore.text;

		if (score > PlayerPrefs.GetInt ("bestScore", 0)) {

			Debug.LogError ("--ScoreManagerScript_CallEnd2--");

			PlayerPrefs.SetInt ("bestScore", score);
			GooglePlayScript.SubmitScore (score);

			StartCoroutine ("ShowBestLate");

		}

		if (maxPerfect > PlayerPrefs.GetInt ("maxPerfect", 0)) {

			Debug.LogError ("--ScoreManagerScript_CallEnd3--");

			RefreshPerfect ();

			PlayerPrefs.SetInt ("maxPerfect", maxPerfect);

		}

		print ("yatta 20 " + adsManager.AskRewarded () + " / " + rewardedOnce + " / " + !ballManager.fullStars);

		if (adsManager.AskRewarded() && !rewardedOnce && !ballManager.fullStars) {

			Debug.LogError ("--ScoreManagerScript_CallEnd4--");

			goRetry.SetActive (false);
			noAds.SetActive (false);
			goContinue [0].SetActive (true);
			goContinue [1].SetActive (true);
			goContinue [2].SetActive (true);

			circleBlue.fillAmount = 1;

			StartCoroutine ("ReduceSize");

		} else {

			Debug.LogError ("--ScoreManagerScript_CallEnd5--");

			StopCoroutine ("ReduceSize");

			goContinue [0].SetActive (false);
			goContinue [1].SetActive (false);
			goContinue [2].SetActive (false);
			goRetry.SetActive (true);
		}

		Debug.LogError ("--ScoreManagerScript_CallEnd6--");

		bestScore.text = trad.GetString(0) + ": " + PlayerPrefs.GetInt ("bestScore", 0);

	}

	IEnumerator ReduceSize(){

		yield return new WaitForSeconds(0.1f);

		circleBlue.fillAmount -= 0.02f;

		if (circleBlue.fillAmount < 0.05) {

			goRetry.SetActive (true);
			goContinue [0].SetActive (false);
			goContinue [1].SetActive (false);
			goContinue [2].SetActive (false);

			StopCoroutine ("ReduceSize");

		} else {
			StartCoroutine ("ReduceSize");
		}

	}

	IEnumerator ShowBestLate(){

		bestGO.SetActive (true);

		yield return new WaitForSeconds(0.4f);

		allFireWorks [0].SetActive (true);

		yield return new WaitForSeconds(0.1f);

		allFireWorks [1].SetActive (true);

		yield return new WaitForSeconds(0.2f);

		allFireWorks [2].SetActive (true);

		yield return new WaitForSeconds(0.1f);

		allFireWorks[3].SetActive(true);
		allFireWorks[4].SetActive(true);
	}

	public void EquipSkin(){

		panelSkins.SelectSkins (lastNewSkin);
		CloseSkins ();

	}

	public void PopSkin(int value){

		notifImage.enabled = true;

		allBalls [lastNewSkin].enabled = false;
		allBalls [value].enabled = true;

		lastNewSkin = value;

		popUpSkin.SetActive (true);

	}

	public void CloseSkins(){
		popUpSkin.SetActive (false);
	}

	public void AddBonusLevel(int value){
		score += value;
		textScore.text = string.Empty + score;
	}

	public void Score(bool perfect, bool stars){

		if(!canReceiveScore)
			return;

		#if UNITY_ANDROID && !UNITY_EDITOR
		iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);
		#endif

		if (perfect) {

		}

		if (stars) {
			if (perfect) {

				countSerie++;

				camAnim.Play ("ShakeCam", 0, 0f);

				if (countSerie == 3) {
					BallScript.isFire = true;
					moveBasketScript.BurnBasket ();
				}

				if (countSerie >= 3) {
					ParticlesScores [6].Emit (1);
					ParticlesScores [7].Emit (42); // STARS MORE
				}

				animCanvas.Play ("perfectStars", 0, 0f);

				starsScript.MyStars += 2;

			} else {

				if (countSerie >= 3) {
					BallScript.isFire = false;
					moveBasketScript.NormalBasket ();
				}

				countSerie = 1;

				animCanvas.Play ("popStars", 0, 0f);

				starsScript.MyStars += 1;

			}

			return;
		}

		int scoreToPut = 0;

		if (perfect) {

			camAnim.Play ("ShakeCam", 0, 0f);

			missionsScript.CountPerfect ();

			if (countSerie <= 2) {
				animCanvas.Play ("show_4", 0, 0f);
			} else {
				animCanvas.Play ("show_3", 0, 0f);
			}

			if (countSerie <= 9) {
				valuePerfect.text = "+" + (countSerie + 1);
				valuePerfectBig.text = "+" + (countSerie + 1);
			} else {
				valuePerfect.text = "+" + 10;
				valuePerfectBig.text = "+" + 10;
			}


			if (countSerie == 1) {
				perfectUI.text = "完美";
			} else {
				perfectUI.text = "完美 x" + countSerie;
				perfectUIYellow.text = "完美 x" + countSerie;
			}
			

			if (countSerie >= 3) {

				if (countSerie == 3) {
					animCanvasGame.Play ("4Perfect", 1, 0f);
				}

				if (countSerie <= 9) {
					scoreToPut += countSerie + 1;
				} else {
					scoreToPut += 10;
				}
				countSerie++;

				missionsScript.CountMaxPerfect (countSerie);

				if (countSerie >= 11)
				{
					bigPerfect = true;
				}

				BallScript.isFire = true;

				if (VibrationScript.allowVibrate) {
					Handheld.Vibrate ();
				}

				moveBasketScript.BurnBasket ();
				ParticlesScores [6].Emit (1);
				ParticlesScores [7].Emit (42); // STARS MORE
			} else if (countSerie == 2) {
				scoreToPut += 3;
				countSerie++;
				ParticlesScores [6].Emit (1);
				ParticlesScores [7].Emit (30); // STARS MORE
			} else {
				scoreToPut = 2;
				countSerie++;
				ParticlesScores [6].Emit (1);
				ParticlesScores [7].Emit (20); // STARS MORE
			}

				
		} else {

			bigPerfect = false;
			countSerie = 1;

			animCanvas.Play ("show_1", 0, 0f);
			ParticlesScores [0].Emit (1);
			ParticlesScores [1].Emit (3); // STARS MORE
			scoreToPut = 1;

			BallScript.isFire = false;
			moveBasketScript.NormalBasket ();

		}

		if (countSerie > maxPerfect) {
			maxPerfect = countSerie - 1;
		}

		score += scoreToPut;

		textScore.text = string.Empty + score;
	}

	// Update is called once per frame
	public void Update () {

		if(Input.GetKeyUp(KeyCode.Escape)){

			Debug.LogError ("-ScoreManagerScript_Update-");

			AndroidJavaClass jc = new AndroidJavaClass("com.example.ucpaysdk.PayManager");

			jc.CallStatic("Exit");

		}

	}
}
