// A plain stand-in for the Unity engine: objects, components, behaviours and the host's frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original) {
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
			clone.components.Clear();
			foreach (var c in original.components) {
				// MemberwiseClone is shallow, so arrays, lists and references in a clone's scripts
				// are shared with the original, unlike Unity, which copies serialized fields.
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is MonoBehaviour m) m.started = false;
				if (copy is Transform t) clone.transform = t;
				clone.components.Add(copy);
			}
			return clone;
		}

		public static void Destroy(Object o) {
			// Only a component is removed, and at once; a GameObject passed here is left as it is,
			// unlike Unity, which destroys it after the frame.
			if (o is Component c) c.gameObject.components.Remove(c);
		}

		public static T[] FindObjectsOfType<T>() =>
			Host.objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf => active;
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(string methodName) {
			var routine = (IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null);
			// Each later step runs once per frame whatever it yields, unlike Unity, which waits on
			// the yielded instruction.
			if (routine.MoveNext()) Host.coroutines.Add(routine);
		}
	}

	public class WaitForFixedUpdate { }

	/// <summary>The host's side: the scenes it can build, the loaded scene and its frames.</summary>
	public static class Host
	{
		public static readonly Dictionary<string, Action> scenes = new();
		public static string scene;
		public static int frame;
		public static bool quit;
		internal static string level_to_load;
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<IEnumerator> coroutines = new();

		public static void Load(string name) {
			objects.Clear();
			coroutines.Clear();
			Physics.contacts.Clear();
			scene = name;
			scenes[name]();
		}

		public static void Frame() {
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in Behaviours().Where(b => b.started && b.gameObject.active)) Send(b, "Update");
			foreach (var routine in coroutines.ToArray()) {
				bool more = false;
				try { more = routine.MoveNext(); } catch (Exception e) { Console.WriteLine(e); }
				if (!more) coroutines.Remove(routine);
			}
			Physics.Step();
			Input.mouseScrollDelta = new Vector2();
			frame++;
			if (level_to_load != null) {
				Load(level_to_load);
				level_to_load = null;
			}
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		internal static MethodInfo Method(Type type, string name) =>
			type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		/// <summary>Calls a script's message by name, as Unity does; an exception is written out and the frame goes on.</summary>
		internal static void Send(Component target, string message, params object[] args) {
			try { Method(target.GetType(), message)?.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}
	}
}
