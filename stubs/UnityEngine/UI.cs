// Stand-in for Unity's UI, EventSystems, Events and SceneManagement: UI elements only hold what they
// are given; Events and SceneManagement are imported by the scripts but not used.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
	}

	public class Slider : Behaviour
	{
		public float value, maxValue = 1;
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Whether the touch is over UI comes from the host with each touch.
	/// </summary>
	public class EventSystem
	{
		public static readonly EventSystem current = new EventSystem ();
		internal bool pointerOverUI;

		public bool IsPointerOverGameObject (int pointerId)
		{
			return pointerOverUI;
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
	}
}
