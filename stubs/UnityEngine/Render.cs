// Stand-in for the Unity engine's renderer, animation and audio: these only hold what they are
// given, nothing is drawn or played.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class TrailRenderer : Component
	{
		public bool enabled = true;
		public float startWidth;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void Emit (int count)
		{
		}
	}

	/// <summary>
	/// Holds the last state it was asked to play.
	/// </summary>
	public class Animator : Behaviour
	{
		public string state { get; private set; }

		public void Play (string stateName)
		{
			state = stateName;
		}

		public void Play (string stateName, int layer, float normalizedTime)
		{
			state = stateName;
		}
	}

	public class AudioSource : Behaviour
	{
	}

	public static class Shader
	{
		public static void SetGlobalFloat (string name, float value)
		{
		}
	}
}
