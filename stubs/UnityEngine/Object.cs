// Stand-in for the Unity engine (UnityEngine.dll): scene objects, components and script messages.
// Only the members the game's scripts call, and the little the host needs to build a scene.
using System.Collections;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o)
		{
			return o != null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// Naming typeof(RectTransform) among the components gives the object a RectTransform.
		/// </summary>
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			Host.objects.Add (this);
			transform = Array.IndexOf (components, typeof (RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			Attach (transform);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T ();
			Attach (component);
			return component;
		}

		void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			if (Host.started && activeInHierarchy && component is MonoBehaviour behaviour)
				Host.Wake (behaviour);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (Host.started && was != activeInHierarchy)
				Host.Activate (this, !was);
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToArray ())
				Host.Send (behaviour, methodName, value);
		}

		/// <summary>
		/// Finds an active object by name.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		/// <summary>
		/// A component's name is its GameObject's: setting it renames the object.
		/// </summary>
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public MonoBehaviour ()
		{
			Host.behaviours.Add (this);
		}

		public void Invoke (string methodName, float time)
		{
			Host.invokes.Add (new Host.Call { owner = this, name = methodName, at = Host.time + time });
		}

		public void CancelInvoke (string methodName)
		{
			Host.invokes.RemoveAll (c => c.owner == this && c.name == methodName);
		}

		/// <summary>
		/// Runs the named method at once up to its first yield; StopCoroutine by the same name stops
		/// every run of it on this behaviour.
		/// </summary>
		public void StartCoroutine (string methodName)
		{
			var routine = new Host.Call { owner = this, name = methodName, body = (IEnumerator)Host.Send (this, methodName) };
			Host.routines.Add (routine);
			Host.Step (routine);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (var routine in Host.routines)
				if (routine.owner == this && routine.name == methodName)
					routine.done = true;
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		/// <summary>
		/// World position: the parent's position plus the local one (no rotation or scale).
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform Find (string childName)
		{
			return children.Find (c => c.name == childName);
		}
	}

	public class RectTransform : Transform
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
