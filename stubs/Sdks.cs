// Stand-ins for the SDKs and the Java side of the Android bridge: AdinCube ads, the Facebook SDK,
// UnbiasedTime, iOS haptic feedback, and the Java classes com.example.ucad.ADManager and
// com.example.ucpaysdk.PayManager that AndroidJavaClass reaches. Each prints what it was asked.
using UnityEngine;

namespace AdinCube
{
	public static class Banner
	{
		public static void Hide ()
		{
			Console.WriteLine ("AdinCube: banner hidden");
		}
	}

	public static class Rewarded
	{
		public static void Fetch ()
		{
			Console.WriteLine ("AdinCube: rewarded video fetched");
		}
	}
}

namespace AdinCube.UMP
{
	/// <summary>
	/// Nothing raises these events here.
	/// </summary>
	public static class AdinCubeRewardedEventManager
	{
		public static Action OnAdCompleted;
		public static Action<string> OnError;
	}

	public static class AdinCubeInterstitialEventManager
	{
		public static Action<string> OnError;
	}
}

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init (Action onInitComplete, Action<bool> onHideUnity)
		{
			Console.WriteLine ("Facebook: initialised");
			IsInitialized = true;
			onInitComplete ();
		}

		public static void ActivateApp ()
		{
			Console.WriteLine ("Facebook: app activated");
		}
	}
}

/// <summary>
/// The wall clock at the scene's start plus the real time since, so time the host lets pass while
/// paused moves it too.
/// </summary>
public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime ();

	public DateTime Now ()
	{
		return Host.startClock.AddSeconds (Host.realtime);
	}
}

public class iOSHapticFeedback
{
	public enum iOSFeedbackType
	{
		ImpactLight
	}

	public static readonly iOSHapticFeedback Instance = new iOSHapticFeedback ();

	public void Trigger (iOSFeedbackType type)
	{
		Console.WriteLine ("Haptics: " + type);
	}
}

namespace com.example.ucad
{
	public static class ADManager
	{
		public static void ShowBanner ()
		{
			Console.WriteLine ("ADManager: banner shown");
		}

		public static void ShowInsert ()
		{
			Console.WriteLine ("ADManager: interstitial shown");
		}

		/// <summary>
		/// Plays the video to its end and, as the Java side does, sends VedioReward("playCompleted")
		/// to the object named VIDEOREWARD.
		/// </summary>
		public static void ShowVideo (string id)
		{
			Console.WriteLine ("ADManager: video " + id + " played to its end");
			GameObject.Find ("VIDEOREWARD")?.SendMessage ("VedioReward", "playCompleted");
		}
	}
}

namespace com.example.ucpaysdk
{
	public static class PayManager
	{
		public static void Exit ()
		{
			Console.WriteLine ("PayManager: exit");
			Host.Quit ();
		}
	}
}
