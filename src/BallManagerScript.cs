/*
 * Spawns and launches balls from a fixed pool of objects in a coroutine that restarts itself, and
 * raises the level as balls are counted. Each CycleBall pass picks a spawn side, waits ballRate,
 * resets pool slot pos and decides whether that ball carries stars. It then either advances the
 * level or calls FireBall, which pushes the ball and moves pos on. A burst mode (procLine) fires 3
 * to 5 small balls, 0.42 s apart, from one saved position and side force. Each new level shortens
 * ballRate, strengthens gravity from level 5, and swaps colours through ChangeColor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BallManagerScript : MonoBehaviour
{
	/// <summary>
	/// newTransform, myBall and ballScript are parallel arrays indexed by pos, and the pool size is
	/// newTransform.Length.
	/// </summary>
	public Transform[] newTransform;
	public Rigidbody[] myBall;
	public BallScript[] ballScript;
	public Animator canvasLevel;
	public Camera mainCamera;
	public StarsGameScript starsGame;
	public float ballRate = 1.5f;
	public float force;
	public Vector3 torkMe;
	public Vector3 torkFront;
	public bool direction;
	public Text smallLevel, bigLevel, bonusValue;
	public Color[] colorLevel;
	public Texture[] allTextures;
	public Color[] colorLevelbeta;
	public Material ballonMaterial;
	public ScoreManagerScript scoreManager;
	public GameObject canvasWarning;
	public Transform warningTransform;
	public bool fullStars;
	/// <summary>
	/// Spawn position written by CycleBall; FireBall reads y to pick its force divisor.
	/// </summary>
	float x, y;
	int pos;
	int countBall;
	int currLevel = 1;
	float yHighSpeed = -1;
	bool firstBall = true;
	/// <summary>
	/// Small balls left in the current burst; it equals randomSmallBall only until the burst's
	/// first ball is fired.
	/// </summary>
	public int countProc = 5;
	public float savBallRate;

	public bool procLine;
	/// <summary>
	/// Decremented on every fired ball, so starting from 4, a burst can begin only from the fifth
	/// fire after a reset.
	/// </summary>
	int allowProc = 4;
	int randomSmallBall = 3;
	/// <summary>
	/// Side force of a burst's first ball, reused for the rest; 0 means not yet recorded.
	/// </summary>
	float saveForce;
	float saveX, saveY;
	int spawnSide, savSpawn;
	bool fromTop;

	void Start ()
	{
		randomSmallBall = Random.Range(3, 6);
		countProc = randomSmallBall;
	}

	public void Reset ()
	{
		firstBall = true;
		for (int i = 0; i < newTransform.Length; i++) {
			newTransform [i].gameObject.SetActive (false);
		}
		Physics.gravity = new Vector3 (0, -15f, 0);
		// Kept so AdaptLevel can restore the level that was reached.
		lastGameLevel = currLevel;
		currLevel = 1;
		smallLevel.text = "等级" + currLevel;
		bigLevel.text = "等级" + currLevel;
		ballRate = 1.4f;
		countBall = 0;
		savBallRate = ballRate;
		allowProc = 4;
		procLine = false;
		countProc = randomSmallBall;
		saveForce = 0;
		starsGame.StopInvokeTimer ();
	}

	public void StartBall (bool stars)
	{
		fullStars = stars;
		currLevel = 1;
		smallLevel.text = "等级" + currLevel;
		bigLevel.text = "等级" + currLevel;

		// Star mode runs faster and starts at level 3, so top spawns are possible and level-3
		// colours apply, with the level labels blanked.
		if (stars) {
			ballRate = 1.1f;
			savBallRate = ballRate;
			currLevel = 3;
			smallLevel.text = string.Empty;
			bigLevel.text = string.Empty;
			scoreManager.HideScoreStarsGame ();

		}
		ChangeColor ();
		// Started by name so StopCoroutine("CycleBall") and the self-restarts can address it.
		StartCoroutine ("CycleBall");
	}

	int lastColor, lastGameLevel;

	public void AdaptLevel ()
	{
		currLevel = lastGameLevel;
		smallLevel.text = "等级" + currLevel;
		bigLevel.text = "等级" + currLevel;
		// Subtracts from the current ballRate, e.g. level 4 from 1.4 gives 1.4 - 0.45 = 0.95;
		// level 8 gives 0.35, raised to 0.55.
		ballRate -= (currLevel - 1) * 0.15f;
		if (ballRate < 0.55f)
			ballRate = 0.55f;
		if (currLevel == 5)
			Physics.gravity = new Vector3 (0, -17f, 0);
		else if (currLevel == 6)
			Physics.gravity = new Vector3 (0, -19f, 0);
		else if (currLevel == 7)
			Physics.gravity = new Vector3 (0, -21f, 0);
		else if (currLevel >= 8)
			Physics.gravity = new Vector3 (0, -23f, 0);
		ChangeColor ();
	}

	public void StopBalls ()
	{
		starsGame.LastVisit ();
		smallLevel.text = string.Empty;
		CancelInvoke ("PauseBetweenLevel");
		StopCoroutine ("CycleBall");
	}

	/// <summary>
	/// Returns 1, 3, 5, 7, then -1, and repeats.
	/// </summary>
	float GetYHighSpeed ()
	{
		yHighSpeed += 2;
		if (yHighSpeed > 7)
			yHighSpeed = -1f;
		return yHighSpeed;
	}

	#region Balls
	IEnumerator CycleBall ()
	{
		// Integer Range excludes the maximum, so below level 3 spawnSide is 0..69 and top spawns
		// (70 and above) cannot occur; 0..34 is left, 35..69 right.
		if (currLevel >= 3)
			spawnSide = Random.Range (0, 100);
		else
			spawnSide = Random.Range (0, 70);
		x = 0;
		y = Random.Range (-1f, 7f);
		countBall++;
		if (spawnSide < 35) {
		    x = -5.49f;
		    direction = true;
		} else if (spawnSide < 70) {
		    direction = false;
		    x = 5.49f;
		}else { // from top
			x = UnityEngine.Random.Range (-3f, 3f);
			y = 9f;
			fromTop = true;

			//warning for high ball
			if ((!procLine) || (procLine && (countProc == randomSmallBall))) {
				if (!CheckCountBall ()) {
					CancelInvoke ("HideCanvasWarning");
					canvasWarning.SetActive (true);
					warningTransform.position = new Vector3 (x, 7.53f, 0);
					Invoke ("HideCanvasWarning", 1.6f);
				}
			}

		}
		yield return new WaitForSeconds (ballRate);
		// The first burst ball stores the normal rate and its spawn point and side, so later burst
		// balls reuse them.
		if (procLine && (countProc == randomSmallBall)) {
			savBallRate = ballRate;
			ballRate = 0.42f;
			saveX = x;
			saveY = y;
			savSpawn = spawnSide;
		}
		if (procLine) {
			spawnSide = savSpawn;
			if (spawnSide < 70)
				fromTop = true;
		}
		// Deactivating and reactivating reruns BallScript.OnEnable, which resets scale, rotation
		// and flags; kinematic with zero velocity, the ball hangs in place until FireBall.
		newTransform [pos].gameObject.SetActive (false);
		if (!procLine)
			newTransform [pos].position = new Vector3 (x, y, 0);
		else
			newTransform [pos].position = new Vector3 (saveX, saveY, 0);
		myBall [pos].velocity = Vector3.zero;
		myBall [pos].isKinematic = true;
		if (firstBall) {
			firstBall = false;
		} 
			

		if (countBall > 3 && !fullStars) {
			// Range(30, 100) yields 30..99; only 85..99 pass, 15 of 70 values, about 21%.
			if (Random.Range (30, 100) > 84) {
				ballScript [pos].stars = true;
			} else {
				ballScript [pos].stars = false;
			}
		} else
			ballScript [pos].stars = false;
		if (fullStars) {
			ballScript [pos].stars = true;
		}

		newTransform [pos].gameObject.SetActive (true);
		// Small runs after activation because OnEnable resets the scale to full size.
		if (procLine) {
			ballScript [pos].Small ();
		}
		else
			ballScript [pos].BigBall ();
		// A level-up ball is never fired and pos is not advanced, so the same slot is reused on
		// the next pass.
		if (CheckCountBall ()) {
			if (currLevel == 1)
				countBall += 10;
			// end small balls
			if (procLine) {
				procLine = false;
				countProc = randomSmallBall;
				allowProc = 4;
				ballRate = savBallRate;
				saveForce = 0;
			}
			ballRate -= 0.15f;
			if (ballRate < 0.55f)
				ballRate = 0.55f;
			currLevel++;
			ChangeColor ();
			// This uses == 8 where AdaptLevel uses >= 8; levels above 8 keep the gravity set at 8.
			if (currLevel == 5)
				Physics.gravity = new Vector3 (0, -17f, 0);
			else if (currLevel == 6)
				Physics.gravity = new Vector3 (0, -19f, 0);
			else if (currLevel == 7)
				Physics.gravity = new Vector3 (0, -21f, 0);
			else if (currLevel == 8)
				Physics.gravity = new Vector3 (0, -23f, 0);

			// Normal mode resumes after 0.1 s through PauseBetweenLevel, which also adds the bonus
			// (e.g. level 3 shows "+30"); star mode resumes immediately.
			if (!fullStars) {
				smallLevel.text = "等级" + currLevel;
				bigLevel.text = "等级" + currLevel;
				bonusValue.text = "+" + currLevel * 10;
				canvasLevel.Play ("popLevel", 2, 0);
				StopCoroutine ("CycleBall");
				Invoke ("PauseBetweenLevel", 0.1f);
			} else
				StartCoroutine ("CycleBall");

		} else {
			FireBall ();

			if (procLine) {
				countProc--;
				// When the burst runs out, the normal rate and counters are restored.
				if (countProc == 0) {
					procLine = false;
					countProc = randomSmallBall;
					allowProc = 4;
					ballRate = savBallRate;
					saveForce = 0;
				}
			}
			allowProc--;
			// Range(0, 4) yields 0..3, a 1-in-4 chance; the extra 0.6 s pause precedes the burst,
			// and yield break stops a second CycleBall from starting.
			if (currLevel >= 2 && (!procLine) && allowProc < 0 && Random.Range (0, 4) == 2) { // small ball
				randomSmallBall = Random.Range (3, 6);
				countProc = randomSmallBall;
				procLine = true;
				yield return new WaitForSeconds (0.6f);
				StartCoroutine ("CycleBall");
				yield break;
			}
			StartCoroutine ("CycleBall");
		}
	}

	void HideCanvasWarning ()
	{
		canvasWarning.SetActive (false);
	}

	bool CheckCountBall ()
	{
		// True every 10th ball at level 1 and every 20th ball afterwards.
		return (((countBall % 10 == 0) && (currLevel == 1)) || (countBall % 20 == 0));
	}

	void PauseBetweenLevel ()
	{
		scoreManager.AddBonusLevel (currLevel * 10);
		StartCoroutine ("CycleBall");
	}

	/// <summary>
	/// Level n from 1 to 10 uses colorLevel[2(n-1)] and allTextures[n-1], so colorLevel needs at
	/// least 19 entries and allTextures 10.
	/// </summary>
	void ChangeColor ()
	{
		if (currLevel == 1) {
			mainCamera.backgroundColor = colorLevel [0];
			ballonMaterial.mainTexture = allTextures [0];
		} else if (currLevel == 2) {
			mainCamera.backgroundColor = colorLevel [2];
			ballonMaterial.mainTexture = allTextures [1];
		} else if (currLevel == 3) {
			mainCamera.backgroundColor = colorLevel [4];
			ballonMaterial.mainTexture = allTextures [2];
		} else if (currLevel == 4) {
			mainCamera.backgroundColor = colorLevel [6];
			ballonMaterial.mainTexture = allTextures [3];
		} else if (currLevel == 5) {
			mainCamera.backgroundColor = colorLevel [8];
			ballonMaterial.mainTexture = allTextures [4];
		} else if (currLevel == 6) {
			mainCamera.backgroundColor = colorLevel [10];
			ballonMaterial.mainTexture = allTextures [5];
		} else if (currLevel == 7) {
			mainCamera.backgroundColor = colorLevel [12];
			ballonMaterial.mainTexture = allTextures [6];
		} else if (currLevel == 8) {
			mainCamera.backgroundColor = colorLevel [14];
			ballonMaterial.mainTexture = allTextures [7];
		} else if (currLevel == 9) {
			mainCamera.backgroundColor = colorLevel [16];
			ballonMaterial.mainTexture = allTextures [8];
		} else if (currLevel == 10) {
			mainCamera.backgroundColor = colorLevel [18];
			ballonMaterial.mainTexture = allTextures [9];
		} else {
			RandomColor ();
		}
	} 

	public void RandomColor ()
	{
		int rand = UnityEngine.Random.Range (1, 11);
		// Rerolls until the pick differs from the previous random pick; lastColor starts at 0, so
		// the first pick is never rerolled.
		while (rand == lastColor)
			rand = UnityEngine.Random.Range (1, 11);
		lastColor = rand;
		if (rand == 1) {
			mainCamera.backgroundColor = colorLevel [0];
			ballonMaterial.mainTexture = allTextures [0];
		} else if (rand == 2) {
			mainCamera.backgroundColor = colorLevel [2];
			ballonMaterial.mainTexture = allTextures [1];
		} else if (rand == 3) {
			mainCamera.backgroundColor = colorLevel [4];
			ballonMaterial.mainTexture = allTextures [2];
		} else if (rand == 4) {
			mainCamera.backgroundColor = colorLevel [6];
			ballonMaterial.mainTexture = allTextures [3];
		} else if (rand == 5) {
			mainCamera.backgroundColor = colorLevel [8];
			ballonMaterial.mainTexture = allTextures [4];
		} else if (rand == 6) {
			mainCamera.backgroundColor = colorLevel [10];
			ballonMaterial.mainTexture = allTextures [5];
		} else if (rand == 7) {
			mainCamera.backgroundColor = colorLevel [12];
			ballonMaterial.mainTexture = allTextures [6];
		} else if (rand == 8) {
			mainCamera.backgroundColor = colorLevel [14];
			ballonMaterial.mainTexture = allTextures [7];
		} else if (rand == 9) {
			mainCamera.backgroundColor = colorLevel [16];
			ballonMaterial.mainTexture = allTextures [8];
		} else {
			mainCamera.backgroundColor = colorLevel [18];
			ballonMaterial.mainTexture = allTextures [9];
		}
	}

	public void FireBall ()
	{
		myBall [pos].isKinematic = false;
		myBall [pos].velocity = Vector3.zero;

		float sideForce;
		float divisor;
		// The divisor range depends on spawn height; e.g. force 10 with divisor 2 gives a side
		// force of 5.
		if (y > 5)
			divisor = Random.Range (1.8f, 3f);
		else if (y < 2)
			divisor = Random.Range (1.4f, 2.5f);
		else
			divisor = Random.Range (1.6f, 3f);

		sideForce = force / divisor;
		// Side spawns get full upward force and a side force that is negated for right-side
		// spawns; top spawns get only torque and fall under gravity.
		if (spawnSide < 70) {
			if (!direction)
				sideForce = -1f * sideForce;
			// Burst balls after the first reuse saveForce, so they share one trajectory.
			if ((!procLine) || (procLine && saveForce == 0)) {
				myBall [pos].AddForce (sideForce, force, 0);
			} else
				myBall [pos].AddForce (saveForce, force, 0);
			if (direction)
				myBall [pos].AddTorque (torkMe);
			else
				myBall [pos].AddTorque (-1f * torkMe);
		}  else {
			myBall [pos].AddTorque (torkFront);
		}

		// countProc is decremented only after FireBall returns, so this condition matches only the
		// first ball of a burst.
		if (procLine && (countProc == randomSmallBall)) {
			saveForce = sideForce;
		}
		pos++;
		if (pos >= newTransform.Length)
			pos = 0;
	}
	#endregion
}
