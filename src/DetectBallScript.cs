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
			BallScript ball = other.GetComponent <BallScript> ();
			if (currDetector == detector.detector_1) { // detector 1 ball in into trigger
				ball.CanPointNow ();
			} else if ((ball.canPoint) && currDetector == detector.detector_2) { // detector 2 ball thruw the basket
				ball.ValidPoint ();
				scoreManager.Score (ball.canSwitch, ball.stars);
			} else if (currDetector == detector.detector_3) { // detector 3 if ball dont pass trought the basket
				ball.RemovePoint ();
			}
		}
	}
}
