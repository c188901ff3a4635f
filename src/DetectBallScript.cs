using UnityEngine;


public class DetectBallScript : MonoBehaviour
{
	public enum detector
	{
		detector_1,
		detector_2,
		detector_3,
	}

	public ScoreManagerScript scoreManager;
	public detector currDetector;


	void Start ()
	{
	}

	/// <summary>
	/// Detector 1 arms a point, detector 2 scores an armed ball once, detector 3 disarms a ball
	/// that went past without going through.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "ball") {
			BallScript asssisBall = other.GetComponent <BallScript> ();
			if (currDetector == detector.detector_1) { // detector 1 ball in into trigger
				asssisBall.CanPointNow ();
			} else if ((asssisBall.canPoint) && currDetector == detector.detector_2) { // detector 2 ball thruw the basket
				asssisBall.ValidPoint ();
				scoreManager.Score (asssisBall.canSwitch, asssisBall.stars);
			} else if (currDetector == detector.detector_3) { // detector 3 if ball dont pass trought the basket
				asssisBall.RemovePoint ();
			}
		}
	}
}
