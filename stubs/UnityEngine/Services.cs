// Stand-in for the Unity engine's input, time, application, PlayerPrefs, logging, vibration,
// Social (sign-in and leaderboard) and the Android Java bridge.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	/// <summary>
	/// One finger and the back key, set by the host; a Began or Moved touch becomes Stationary after
	/// its frame and an Ended one is lifted.
	/// </summary>
	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch> ();
		internal static bool escapeUp;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		/// <summary>
		/// "Fire1" is held while a finger is down.
		/// </summary>
		public static bool GetButton (string buttonName)
		{
			return touches.Count > 0;
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return escapeUp;
		}

		internal static void NextFrame ()
		{
			escapeUp = false;
			if (touches.Count > 0 && touches [0].phase == TouchPhase.Ended)
				touches.Clear ();
			else if (touches.Count > 0)
				touches [0] = new Touch { phase = TouchPhase.Stationary, position = touches [0].position };
		}
	}

	/// <summary>
	/// Simulated: time follows timeScale, realtimeSinceStartup does not.
	/// </summary>
	public static class Time
	{
		public static float timeScale = 1;

		public static float time { get { return (float)Host.time; } }

		public static float realtimeSinceStartup { get { return (float)Host.realtime; } }
	}

	public enum RuntimePlatform
	{
		OSXPlayer,
		IPhonePlayer,
		Android
	}

	public enum SystemLanguage
	{
		Chinese,
		ChineseSimplified,
		ChineseTraditional,
		English,
		French,
		German,
		Unknown
	}

	public static class Application
	{
		/// <summary>
		/// A frame lasts 1 / targetFrameRate seconds.
		/// </summary>
		public static int targetFrameRate = 30;

		/// <summary>
		/// The app id, set by the host.
		/// </summary>
		public static string identifier = "";

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>
		/// From the machine's locale (LC_ALL, else LANG): fr_FR.UTF-8 gives French, zh_TW Chinese
		/// Traditional, zh with no region the generic Chinese some devices report.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string locale = Environment.GetEnvironmentVariable ("LC_ALL");
				if (string.IsNullOrEmpty (locale))
					locale = Environment.GetEnvironmentVariable ("LANG") ?? "";
				if (locale.StartsWith ("zh_TW") || locale.StartsWith ("zh_HK"))
					return SystemLanguage.ChineseTraditional;
				if (locale.StartsWith ("zh_"))
					return SystemLanguage.ChineseSimplified;
				var languages = new Dictionary<string, SystemLanguage> {
					{ "zh", SystemLanguage.Chinese }, { "en", SystemLanguage.English }, { "fr", SystemLanguage.French }, { "de", SystemLanguage.German }
				};
				return languages.TryGetValue (locale.Split ('_', '.') [0], out var language) ? language : SystemLanguage.Unknown;
			}
		}
	}

	/// <summary>
	/// Kept in memory; loaded from and saved to the file the host names.
	/// </summary>
	public static class PlayerPrefs
	{
		class Saved
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int> ();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string> ();
		}

		static Saved prefs = new Saved ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return prefs.ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			prefs.strings.Remove (key);
			prefs.ints [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return prefs.strings.TryGetValue (key, out string value) ? value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			prefs.ints.Remove (key);
			prefs.strings [key] = value;
		}

		public static void DeleteKey (string key)
		{
			prefs.ints.Remove (key);
			prefs.strings.Remove (key);
		}

		internal static void Load (string path)
		{
			prefs = path != null && File.Exists (path) ? JsonSerializer.Deserialize<Saved> (File.ReadAllText (path)) : new Saved ();
		}

		internal static void Save (string path)
		{
			if (path != null)
				File.WriteAllText (path, JsonSerializer.Serialize (prefs));
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Handheld
	{
		public static void Vibrate ()
		{
			Console.WriteLine ("Handheld: vibrate");
		}
	}

	/// <summary>
	/// Sign-in always succeeds; a reported score is kept per leaderboard.
	/// </summary>
	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate (Action<bool> callback)
			{
				Console.WriteLine ("Social: signed in");
				callback (true);
			}
		}

		public static readonly LocalUser localUser = new LocalUser ();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			scores [board] = score;
			Console.WriteLine ("Social: score " + score + " reported to " + board);
			callback (true);
		}

		public static void ShowLeaderboardUI ()
		{
			Console.WriteLine ("Social: leaderboard " + string.Join (", ", scores.Select (s => s.Key + " " + s.Value)));
		}
	}

	/// <summary>
	/// Calls a static method of the C# class that stands in for the named Java class; Dispose
	/// drops the class it holds.
	/// </summary>
	public class AndroidJavaClass : IDisposable
	{
		Type type;

		public AndroidJavaClass (string className)
		{
			type = typeof (AndroidJavaClass).Assembly.GetType (className, true);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			type.GetMethod (methodName).Invoke (null, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void Dispose ()
		{
			type = null;
		}
	}
}
