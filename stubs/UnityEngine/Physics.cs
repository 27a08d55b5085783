// Stand-in for the Unity engine: box colliders, rigidbodies, triggers, collisions, raycasts and the
// navigation agent. Boxes stay axis-aligned (a rotation does not turn them); no gravity, no pushing apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// A collider that is not a box has no bounds here, so it never touches anything and no ray
		/// hits it, unlike Unity's sphere, capsule and mesh colliders.
		/// </summary>
		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			// Only the box's own localScale counts, not its parents' scale as in Unity, and center
			// is added without scale or rotation.
			Vector3 s = transform.localScale, p = transform.position + center;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
			min = p - half;
			max = p + half;
			return true;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	/// <summary>Moves its object by its velocity every physics step.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names by number, as its settings hold them; the host sets them.</summary>
		public static readonly string[] Names = new string[32];

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static readonly bool[,] ignored = new bool[32, 32];
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>The collision matrix: a pair of layers that never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		static List<Collider> Colliders()
		{
			return Engine.Live<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary>Moves the rigidbodies, then sends trigger and collision messages for the boxes that touch.</summary>
		internal static void Step()
		{
			List<Rigidbody> bodies = Engine.Live<Rigidbody>();
			foreach (Rigidbody body in bodies)
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			HashSet<GameObject> moving = new HashSet<GameObject>(bodies.Select(body => body.gameObject));
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject != b.gameObject && !ignored[a.gameObject.layer, b.gameObject.layer]
						&& (moving.Contains(a.gameObject) || moving.Contains(b.gameObject)) && Touch(a, b))
						now.Add(Tuple.Create(a, b));
				}
			}
			foreach (Tuple<Collider, Collider> pair in now)
			{
				bool before = contacts.Contains(pair);
				// Solid boxes get only OnCollisionEnter when a contact begins; Unity also sends
				// OnCollisionStay and OnCollisionExit.
				if (pair.Item1.isTrigger || pair.Item2.isTrigger)
					Both(pair, before ? "OnTriggerStay" : "OnTriggerEnter", c => c);
				else if (!before)
					Both(pair, "OnCollisionEnter", c => new Collision { collider = c });
			}
			foreach (Tuple<Collider, Collider> pair in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
				Both(pair, "OnTriggerExit", c => c);
			contacts = now;
		}

		static void Both(Tuple<Collider, Collider> pair, string message, Func<Collider, object> other)
		{
			Engine.Send(pair.Item1.gameObject, message, other(pair.Item2));
			Engine.Send(pair.Item2.gameObject, message, other(pair.Item1));
		}

		static bool Touch(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			return a.Bounds(out amin, out amax) && b.Bounds(out bmin, out bmax)
				&& amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>Every solid box on the mask that the ray enters within the distance, nearest first;
		/// a box that holds the origin is not hit.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// Trigger boxes are skipped, while Unity's raycasts hit triggers by default.
			foreach (Collider c in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Vector3 min, max;
				if (!c.Bounds(out min, out max))
					continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int k = 0; k < 3; k++)
				{
					float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
					float d = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
					float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
					if (d == 0)
					{
						if (o < lo || o > hi)
							exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > 0 && enter <= exit && enter <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * enter, distance = enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = RaycastAll(new Ray(origin, direction), maxDistance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// The mask -1 takes in every layer, whereas Unity's default mask leaves out the Ignore
			// Raycast layer.
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1);
		}
	}

	/// <summary>Walks straight to its destination at its speed; no path finding.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updateRotation = true;
		public Vector3 velocity { get; private set; }
		Vector3? _destination;
		bool _stopped;

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			return true;
		}

		/// <summary>Halts the agent; nothing here resumes it.</summary>
		public void Stop() { _stopped = true; }

		internal void Move()
		{
			velocity = Vector3.zero;
			if (!enabled || _stopped || _destination == null)
				return;
			Vector3 way = _destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step)
			{
				transform.position = _destination.Value;
				_destination = null;
				return;
			}
			// The agent moves at full speed at once, with none of the acceleration of Unity's
			// agent.
			velocity = way.normalized * speed;
			transform.position += velocity * Time.deltaTime;
		}
	}
}
