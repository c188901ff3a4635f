// Stand-in for the Unity engine's physics and camera: gravity, forces and axis-aligned box colliders
// in fixed steps of 0.02 s, trigger and collision messages (no bounce), raycasts along +z and an
// orthographic camera over a 1080 x 1920 screen.
namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionZ = 8
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Rigidbody ()
		{
			Physics.bodies.Add (this);
		}

		/// <summary>
		/// Force mode on a mass of 1: the force times one physics step is added to the velocity.
		/// </summary>
		public void AddForce (float x, float y, float z)
		{
			velocity += new Vector3 (x, y, z) * 0.02f;
		}

		/// <summary>
		/// Rotation is not simulated.
		/// </summary>
		public void AddTorque (Vector3 torque)
		{
		}
	}

	/// <summary>
	/// A box of size times the object's localScale, centred on its position.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);

		public Collider ()
		{
			Physics.colliders.Add (this);
		}

		internal Vector3 extent { get { return Vector3.Scale (size, transform.localScale); } }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity;
		internal static readonly List<Collider> colliders = new List<Collider> ();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody> ();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static bool Moving (Rigidbody body)
		{
			return !body.isKinematic && body.gameObject.activeInHierarchy;
		}

		internal static void Step (float dt)
		{
			foreach (var body in bodies.Where (Moving)) {
				body.velocity += gravity * dt;
				var p = body.transform.position + body.velocity * dt;
				if (body.constraints == RigidbodyConstraints.FreezePositionZ)
					p.z = body.transform.position.z;
				body.transform.position = p;
			}
			var now = new HashSet<(Collider, Collider)> ();
			foreach (var body in bodies.Where (Moving).ToList ()) {
				var a = body.GetComponent<Collider> ();
				if (a == null)
					continue;
				foreach (var b in colliders.ToArray ()) {
					if (!a.gameObject.activeInHierarchy)
						break;
					if (a == b || !b.gameObject.activeInHierarchy || !Overlap (a, b) || !now.Add ((a, b)))
						continue;
					now.Add ((b, a));
					if (!touching.Contains ((a, b)))
						Enter (a, b);
				}
			}
			touching = now;
		}

		static bool Overlap (Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, ea = a.extent, eb = b.extent;
			return Math.Abs (d.x) * 2 < ea.x + eb.x && Math.Abs (d.y) * 2 < ea.y + eb.y && Math.Abs (d.z) * 2 < ea.z + eb.z;
		}

		static void Enter (Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger) {
				a.SendMessage ("OnTriggerEnter", b);
				b.SendMessage ("OnTriggerEnter", a);
			} else {
				a.SendMessage ("OnCollisionEnter", new Collision { gameObject = b.gameObject });
				b.SendMessage ("OnCollisionEnter", new Collision { gameObject = a.gameObject });
			}
		}

		/// <summary>
		/// The nearest box on a layer in layerMask that the ray meets; rays here point along +z.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default (RaycastHit);
			float best = maxDistance;
			bool hit = false;
			foreach (var c in colliders) {
				Vector3 d = ray.origin - c.transform.position, e = c.extent;
				float distance = -d.z - e.z / 2;
				if (c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0
				    && Math.Abs (d.x) * 2 <= e.x && Math.Abs (d.y) * 2 <= e.y && distance >= 0 && distance <= best) {
					best = distance;
					hitInfo.point = ray.origin + new Vector3 (0, 0, distance);
					hit = true;
				}
			}
			return hit;
		}
	}

	/// <summary>
	/// Orthographic; holds its background colour.
	/// </summary>
	public class Camera : Behaviour
	{
		public const float screenWidth = 1080, screenHeight = 1920;
		public Color backgroundColor;
		public float orthographicSize = 5;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get { return Host.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (); }
		}

		float worldWidth { get { return orthographicSize * 2 * screenWidth / screenHeight; } }

		public Ray ScreenPointToRay (Vector3 pos)
		{
			var p = transform.position;
			var origin = new Vector3 (p.x + (pos.x / screenWidth - 0.5f) * worldWidth, p.y + (pos.y / screenHeight - 0.5f) * orthographicSize * 2, p.z);
			return new Ray (origin, new Vector3 (0, 0, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			var d = position - transform.position;
			return new Vector3 ((d.x / worldWidth + 0.5f) * screenWidth, (d.y / (orthographicSize * 2) + 0.5f) * screenHeight, d.z);
		}
	}
}
