// A plain stand-in for the Unity engine: vectors, rotations and the transform's parent chain.
// Left-handed as in Unity (x right, y up, z forward); the maths is handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 down => new(0, -1, 0);
		public float magnitude => N.Vector3.Distance(default, this);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal const float Rad = MathF.PI / 180;

		internal static Quaternion identity => new() { q = N.Quaternion.Identity };
		internal static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad) };
		internal static Quaternion AngleAxis(float angle, Vector3 axis) => new() { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * Rad) };
		internal Quaternion inverse => new() { q = N.Quaternion.Inverse(q) };

		/// <summary>Degrees, applied z, then x, then y, as in Unity.</summary>
		public Vector3 eulerAngles {
			get {
				float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3((x / Rad + 360) % 360, (y / Rad + 360) % 360, (z / Rad + 360) % 360);
			}
			set => q = Euler(value.x, value.y, value.z).q;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };
		public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new(1, 1, 1);
		Transform parent_transform;

		public new Transform transform => this;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get => parent_transform;
			set {
				var (p, r) = (position, rotation);
				parent_transform = value;
				(position, rotation) = (p, r);
			}
		}

		public Vector3 position {
			// Only the parent's rotation and position place the child, and localScale is applied
			// nowhere in this stub; in Unity a parent's scale also stretches its children's local
			// positions.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}

		/// <summary>
		/// This is internal here, as are the Quaternion factories and inverse above; in Unity,
		/// Transform.rotation and Quaternion.identity, Euler, AngleAxis and inverse are public.
		/// </summary>
		internal Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		/// <summary>Turns forward toward the target, up kept up; no target, no turn.</summary>
		public void LookAt(Transform target) {
			if (target == null) return;
			var d = target.position - position;
			rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / Quaternion.Rad, MathF.Atan2(d.x, d.z) / Quaternion.Rad, 0);
		}
	}
}
