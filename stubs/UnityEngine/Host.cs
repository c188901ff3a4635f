// Stand-in for the Unity player loop: what the engine does between the scripts, driven by the host
// (example/ or the tests): scene start, frames in simulated time, physics steps, Invoke and
// coroutines, touch and back-key input, pause, quit and the PlayerPrefs file.
using System.Collections;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		internal class Call
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
			public IEnumerator body;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Call> invokes = new List<Call> ();
		internal static readonly List<Call> routines = new List<Call> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static bool started;
		internal static double time, realtime;
		internal static DateTime startClock;
		static double physicsClock;
		static string prefsPath;

		static bool paused;

		public static bool quit { get; private set; }

		/// <summary>
		/// Empties the scene and loads PlayerPrefs from prefs (none when null); seed drives Random.
		/// </summary>
		public static void Reset (string prefs, int seed)
		{
			objects.Clear ();
			behaviours.Clear ();
			invokes.Clear ();
			routines.Clear ();
			Physics.colliders.Clear ();
			Physics.bodies.Clear ();
			Physics.touching.Clear ();
			started = paused = quit = false;
			time = realtime = physicsClock = 0;
			startClock = DateTime.Now;
			Time.timeScale = 1;
			Application.targetFrameRate = 30;
			Physics.gravity = new Vector3 (0, -9.81f, 0);
			Random.generator = new System.Random (seed);
			Input.touches.Clear ();
			prefsPath = prefs;
			PlayerPrefs.Load (prefs);
		}

		/// <summary>
		/// Awake and OnEnable on the active objects in creation order, then Start.
		/// </summary>
		public static void Start ()
		{
			started = true;
			foreach (var o in objects.ToArray ())
				if (o.activeInHierarchy)
					foreach (var behaviour in o.components.OfType<MonoBehaviour> ().ToArray ())
						Wake (behaviour);
			RunStarts ();
		}

		public static void Frame ()
		{
			if (paused || quit)
				return;
			double dt = 1.0 / Application.targetFrameRate;
			realtime += dt;
			time += dt * Time.timeScale;
			for (physicsClock += dt * Time.timeScale; physicsClock >= 0.02; physicsClock -= 0.02)
				Physics.Step (0.02f);
			RunStarts ();
			Broadcast ("Update");
			foreach (var call in invokes.Where (c => c.at <= time).OrderBy (c => c.at).ToList ())
				if (invokes.Remove (call) && call.owner.gameObject.activeInHierarchy)
					Send (call.owner, call.name);
			foreach (var routine in routines.ToArray ())
				if (!routine.done && routine.at <= time)
					Step (routine);
			routines.RemoveAll (r => r.done);
			Broadcast ("LateUpdate");
			Input.NextFrame ();
		}

		/// <summary>
		/// Lets seconds pass: frames run, or while paused only the real-time clock moves.
		/// </summary>
		public static void Wait (float seconds)
		{
			if (paused)
				realtime += seconds;
			else
				for (long n = (long)Math.Round (seconds * Application.targetFrameRate); n > 0 && !quit; n--)
					Frame ();
		}

		/// <summary>
		/// Puts a finger down (Began), moves it (Moved) or lifts it (Ended) at a screen pixel, then
		/// runs a frame; overUI tells EventSystem whether the touch is on a UI element.
		/// </summary>
		public static void Touch (TouchPhase phase, float x, float y, bool overUI = false)
		{
			Input.touches.Clear ();
			Input.touches.Add (new UnityEngine.Touch { phase = phase, position = new Vector2 (x, y) });
			EventSystem.current.pointerOverUI = overUI;
			Frame ();
		}

		public static void Release ()
		{
			if (Input.touchCount > 0)
				Touch (TouchPhase.Ended, Input.GetTouch (0).position.x, Input.GetTouch (0).position.y);
		}

		public static void Back ()
		{
			Input.escapeUp = true;
			Frame ();
		}

		public static void Pause (bool pause)
		{
			paused = pause;
			Broadcast ("OnApplicationPause", pause);
		}

		/// <summary>
		/// OnApplicationQuit, then PlayerPrefs are saved; the host ends when quit is set.
		/// </summary>
		public static void Quit ()
		{
			if (quit)
				return;
			Broadcast ("OnApplicationQuit");
			PlayerPrefs.Save (prefsPath);
			quit = true;
		}

		static void RunStarts ()
		{
			foreach (var behaviour in behaviours.ToArray ())
				if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					Send (behaviour, "Start");
				}
		}

		static void Broadcast (string message, object value = null)
		{
			foreach (var behaviour in behaviours.ToArray ())
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					Send (behaviour, message, value);
		}

		internal static void Wake (MonoBehaviour behaviour)
		{
			if (!behaviour.awoken) {
				behaviour.awoken = true;
				Send (behaviour, "Awake");
			}
			if (behaviour.enabled)
				Send (behaviour, "OnEnable");
		}

		/// <summary>
		/// Runs OnEnable (Awake first, once) or OnDisable down an object's active children;
		/// deactivation stops the object's coroutines.
		/// </summary>
		internal static void Activate (GameObject o, bool on)
		{
			foreach (var behaviour in o.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (on)
					Wake (behaviour);
				else if (behaviour.enabled)
					Send (behaviour, "OnDisable");
			}
			if (!on)
				foreach (var routine in routines)
					if (routine.owner.gameObject == o)
						routine.done = true;
			foreach (var child in o.transform.children.ToArray ())
				if (child.gameObject.activeSelf)
					Activate (child.gameObject, on);
		}

		/// <summary>
		/// Calls a script's method by name, private ones included; nothing when it has none.
		/// </summary>
		internal static object Send (Component target, string methodName, object value = null)
		{
			var key = (target.GetType (), methodName);
			if (!methods.TryGetValue (key, out var method))
				methods [key] = method = key.Item1.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return null;
			var args = method.GetParameters ().Length == 0 ? null : new [] { value };
			return method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Step (Call routine)
		{
			if (!routine.body.MoveNext ())
				routine.done = true;
			else
				routine.at = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}
}
