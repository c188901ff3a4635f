/*
 * Handles one pooled ball. OnEnable resets rotation, scale, trail, layer, constraints and scoring
 * flags, and shows either the star skin or the normal skin. Basket trigger detectors move the
 * ball's scoring state through CanPointNow, RemovePoint and ValidPoint. Hitting the ground, or
 * ForceDefeatDetected, before a valid point ends the game through the score manager.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
	/// <summary>
	/// canPoint means the ball entered the upper trigger and may score; pointOnce means it already
	/// scored, so the ground no longer ends the game.
	/// </summary>
	public bool canPoint;
	public bool canSwitch = true;
	public ScoreManagerScript scoreManager;
	public ParticleSystem particlesFire, particlesRainbow;
	public TrailRenderer myTrail;
	public BallSkinScript ballSkins;
	/// <summary>
	/// Static, so it is shared by every ball; an enabled ball starts its fire effects while it is
	/// set.
	/// </summary>
	public static bool isFire;
	public bool pointOnce;
	public Vector3 smallVector;
	public Material normalBall, smallBall;
	public bool stars;

	public AudioSource soundFire;
	public AudioSource soundLaunch_a;
	public AudioSource soundLaunch_b, soundHitBasket_a, soundHitBasket_b, soundHitBasket_c;
	Rigidbody myRigidbody;
	Transform myTransform;
	Vector3 fullSize;

	void Awake ()
	{
		myRigidbody = GetComponent <Rigidbody> ();
		myTransform = GetComponent <Transform> ();
		fullSize = new Vector3 (1, 1, 1);
	}

	void Start ()
	{
	}

	void OnEnable ()
	{
		if (isFire) {
			PlayFire ();
			myTrail.enabled = false;

		}
		myTransform.rotation = Quaternion.identity;
		myTransform.localScale = fullSize;
		myTrail.startWidth = fullSize.x;
		if (stars) {
			ballSkins.ShowStars ();
			myTrail.startWidth = 0.5f;
		} else {
			ballSkins.HideStar ();
		}
		myRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		// Restores layer 9, since a trigger elsewhere moves balls to layer 10.
		gameObject.layer = 9;
		pointOnce = false;
		CancelInvoke ("StopPoint");
		canSwitch=true;
		canPoint = false;
	}

	public void StopFire ()
	{
		myTrail.enabled = true;
		particlesRainbow.Stop ();
		particlesFire.Stop ();
	}

	public void Small ()
	{
		myTransform.localScale = smallVector;
		myTrail.startWidth = smallVector.x;
		if (stars)
			myTrail.startWidth = 0.3f;
	}

	public void BigBall ()
	{
	}

	public void ChangeColor (Color newColor)
	{
		// These are shared materials, so the colour changes on every ball that uses them.
		normalBall.color = newColor;
		smallBall.color = newColor;
	}

	void PlayParticles ()
	{
		if (ScoreManagerScript.bigPerfect) {
			particlesFire.Stop ();
			particlesRainbow.Play ();
		} else {
			particlesFire.Play ();
			particlesRainbow.Stop ();
		}

	}

	public void PlayFire ()
	{
		PlayParticles ();
		myTrail.enabled = false;
	}

	void CallEnd ()
	{
		print ("call end !!");
		scoreManager.CallEnd ();
	}

	void OnCollisionEnter (Collision collision)
	{
		if ((collision.gameObject.tag == "ground") && (!pointOnce)) {
			CallEnd ();
		} else if (collision.gameObject.tag == "hider") {
			// Deactivating returns the ball to the pool for the next CycleBall pass.
			gameObject.SetActive (false);
		}else if (collision.gameObject.tag == "basket") {
			canSwitch = false;
		}
	}
	// if ball pass through with force, 
	public void ForceDefeatDetected ()
	{
		if (!pointOnce)
			CallEnd ();
	}

	public void CanPointNow ()
	{
		if (pointOnce)
			return;
		canPoint = true;
	}

	public void RemovePoint ()
	{
		canPoint = false;
	}

	public void ValidPoint ()
	{
		pointOnce = true;
		canPoint = false;
		// Freeing all constraints lets a scored ball move off its plane; OnEnable freezes Z again.
		myRigidbody.constraints = RigidbodyConstraints.None;
	}

	void StopPoint ()
	{
		canPoint = false;
	}
}
