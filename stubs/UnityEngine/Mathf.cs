// A plain stand-in for the Unity engine: Mathf, Random, Time, Color, Debug, Application and Input.
namespace UnityEngine
{
	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);

		/// <summary>Critically damped smoothing toward the target over about smoothTime seconds.</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			float omega = 2 / smoothTime, x = omega * Time.deltaTime;
			float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if (target > current == output > target) {
				currentVelocity = 0;
				return target;
			}
			return output;
		}

		/// <summary>2D gradient noise in [0, 1]: a hashed unit gradient at each lattice point, smoothly blended.</summary>
		public static float PerlinNoise(float x, float y) {
			int ix = (int)MathF.Floor(x), iy = (int)MathF.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = fx * fx * fx * (fx * (fx * 6 - 15) + 10), v = fy * fy * fy * (fy * (fy * 6 - 15) + 10);
			float bottom = Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1, fy), u);
			float top = Lerp(Gradient(ix, iy + 1, fx, fy - 1), Gradient(ix + 1, iy + 1, fx - 1, fy - 1), u);
			return Math.Clamp(0.5f + Lerp(bottom, top, v), 0, 1);
		}

		static float Gradient(int ix, int iy, float dx, float dy) {
			uint h = (uint)(ix * 374761393 + iy * 668265263);
			h = (h ^ (h >> 13)) * 1274126177;
			float angle = (h ^ (h >> 16)) / 4294967296f * 2 * MathF.PI;
			return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
		}
	}

	public static class Random
	{
		static System.Random generator = new();
		public static int seed { set => generator = new System.Random(value); }
		public static float value => (float)generator.NextDouble();
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * (float)generator.NextDouble();
	}

	public static class Time
	{
		/// <summary>The host's fixed step.</summary>
		public static float deltaTime = 0.02f;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new(1, 0, 0, 1);
		public static Color white => new(1, 1, 1, 1);
		public static Color Lerp(Color x, Color y, float t) {
			t = Math.Clamp(t, 0, 1);
			return new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>Draws nothing: there is no renderer.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		/// <summary>The host builds the named scene in place of this one after the frame.</summary>
		public static void LoadLevel(string name) => Host.level_to_load = name;
		public static void Quit() => Host.quit = true;
	}

	public enum KeyCode { A, D, E, Q, S, W, Space, Escape }

	/// <summary>What the host holds for the frame; the scroll delta lasts one frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> held_keys = new();
		public static bool held_mouse;
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;

		public static bool anyKey => held_keys.Count > 0 || held_mouse;
		public static bool GetKey(KeyCode key) => held_keys.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && held_mouse;
	}
}
