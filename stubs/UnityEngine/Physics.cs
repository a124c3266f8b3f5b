// A plain stand-in for the Unity engine: box colliders, rigidbodies, the physics step, rays and the camera.
using N = System.Numerics;

namespace UnityEngine
{
	/// <summary>An axis-aligned box centred on its object, sized by its localScale.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>Mass 1: the force over one step.</summary>
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

		/// <summary>A perspective ray (fieldOfView 60) through the pixel, (0, 0) at the bottom left.</summary>
		public Ray ScreenPointToRay(Vector3 pixel) {
			float scale = MathF.Tan(30 * Quaternion.Rad) / (Screen.height / 2f);
			var local = N.Vector3.Normalize(new N.Vector3((pixel.x - Screen.width / 2f) * scale, (pixel.y - Screen.height / 2f) * scale, 1));
			return new Ray { origin = transform.position, direction = transform.rotation * local };
		}
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new();

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

		/// <summary>The nearest box along the ray within maxDistance, triggers too, skipping a box that holds the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = default;
			N.Vector3 from = origin, inverse = N.Vector3.One / N.Vector3.Normalize(direction);
			foreach (var c in Object.FindObjectsOfType<Collider>()) {
				N.Vector3 centre = c.transform.position, half = (N.Vector3)c.transform.localScale / 2;
				if (N.Vector3.Abs(from - centre) is var d && d.X < half.X && d.Y < half.Y && d.Z < half.Z) continue;
				var a = (centre - half - from) * inverse;
				var b = (centre + half - from) * inverse;
				var near = N.Vector3.Min(a, b);
				var far = N.Vector3.Max(a, b);
				float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
				if (enter >= 0 && enter <= exit && enter <= maxDistance) {
					maxDistance = enter;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		static N.Vector3 Overlap(Collider a, Collider b) =>
			((N.Vector3)a.transform.localScale + (N.Vector3)b.transform.localScale) / 2 - N.Vector3.Abs((N.Vector3)a.transform.position - (N.Vector3)b.transform.position);

		/// <summary>Gravity and motion, push-out from solid boxes, then the messages of contacts that begin or end.</summary>
		internal static void Step() {
			var colliders = Object.FindObjectsOfType<Collider>();
			var with_body = colliders.Where(c => c.GetComponent<Rigidbody>() != null).ToList();
			// Colliders with a Rigidbody, kinematic or not, are left out of the solids, so bodies
			// pass through one another, unlike Unity, where a kinematic or second dynamic body
			// blocks them.
			var solids = colliders.Where(c => !c.isTrigger && !with_body.Contains(c)).ToList();
			foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic)) {
				body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				var own = body.GetComponent<Collider>();
				if (own == null) continue;
				foreach (var solid in solids) {
					var o = Overlap(own, solid);
					if (o.X <= 0 || o.Y <= 0 || o.Z <= 0) continue;
					var axis = o.X <= o.Y && o.X <= o.Z ? N.Vector3.UnitX : o.Y <= o.Z ? N.Vector3.UnitY : N.Vector3.UnitZ;
					float side = N.Vector3.Dot((N.Vector3)own.transform.position - (N.Vector3)solid.transform.position, axis) < 0 ? -1 : 1;
					body.transform.position += (Vector3)(axis * N.Vector3.Dot(o, axis) * side);
					body.velocity = (Vector3)((N.Vector3)body.velocity * (N.Vector3.One - axis));
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in with_body) {
				foreach (var b in colliders) {
					var o = Overlap(a, b);
					if (a != b && MathF.Min(o.X, MathF.Min(o.Y, o.Z)) > -0.0001f) now.Add(a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a));
				}
			}
			foreach (var (a, b) in now.Except(contacts)) {
				Tell(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
			// Only trigger pairs are told of their end; there is no OnCollisionExit and no Stay
			// message, unlike Unity, which sends both.
			foreach (var (a, b) in contacts.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger)) {
				Tell(a, b, "OnTriggerExit");
			}
			contacts = now;
		}

		static void Tell(Collider a, Collider b, string message) {
			foreach (var (self, other) in new[] { (a, b), (b, a) }) {
				object argument = message == "OnCollisionEnter" ? new Collision { collider = other } : other;
				foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(script, message, argument);
			}
		}
	}
}
