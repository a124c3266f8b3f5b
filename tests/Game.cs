using UnityEngine;
using Xunit;
using N = System.Numerics;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and holds a player's keys and mouse through the host, frame by frame.</summary>
static class Game
{
	/// <summary>What the game wrote: sounds played, logs and errors.</summary>
	public static StringWriter Output;

	public static Player Player => Object.FindObjectOfType<Player>();
	public static GameManager Manager => Object.FindObjectOfType<GameManager>();

	public static void Load(string scene) {
		// A fresh writer per load, so a test's Contains checks see only what its own scenes wrote.
		Console.SetOut(Output = new StringWriter());
		Scenes.Register();
		// Input and Host state is static and outlives a test; keys or a quit left from the
		// previous test would leak in.
		Input.held_keys.Clear();
		Input.held_mouse = false;
		Host.quit = false;
		Host.Load(scene);
	}

	/// <summary>Main, run until the world is generated and the player has landed at its start.</summary>
	public static LevelGenerator Generate() {
		Load("Main");
		var generator = Object.FindObjectOfType<LevelGenerator>();
		while (!generator.finished_generating) Host.Frame();
		Run(40);
		return generator;
	}

	/// <summary>Generates the world and walks the player into the shovel a few steps ahead.</summary>
	public static Player TakeShovel() {
		Generate();
		Run(70, KeyCode.W);
		Run(20);
		return Player;
	}

	public static void Run(int frames, params KeyCode[] keys) {
		foreach (var key in keys) Input.held_keys.Add(key);
		for (int i = 0; i < frames; i++) Host.Frame();
		// Keys are released afterwards, so the next Run starts with nothing held.
		Input.held_keys.Clear();
	}

	/// <summary>Puts the player at a spot, as a scene's editor would, and lets it settle.</summary>
	public static void Place(Vector3 position) {
		Player.transform.position = position;
		Run(40);
	}

	/// <summary>One frame with the left button held at the pixel; the mouse's cool-down is left to the caller.</summary>
	public static void Click(Vector3 pixel) {
		Input.mousePosition = pixel;
		Input.held_mouse = true;
		Host.Frame();
		Input.held_mouse = false;
	}

	public static void Scroll(float delta) {
		Input.mouseScrollDelta = new Vector2(0, delta);
		Run(3);
	}

	/// <summary>The pixel at which the main camera sees a point.</summary>
	public static Vector3 PixelOf(Vector3 point) {
		var camera = Camera.main.transform;
		N.Vector3 forward = camera.forward, offset = (N.Vector3)point - (N.Vector3)camera.position;
		// Right is forward turned a quarter turn about y and flattened, so a camera with roll or
		// looking straight up or down does not fit.
		var right = N.Vector3.Normalize(new N.Vector3(forward.Z, 0, -forward.X));
		var up = N.Vector3.Cross(forward, right);
		// Pixels per world unit at the point's depth for a 60-degree vertical view. With a
		// 1080-pixel screen and the point 10 units ahead, 540 / 0.577 / 10 ≈ 93.5. The point must
		// be in front of the camera.
		float scale = Screen.height / 2f / MathF.Tan(MathF.PI / 6) / N.Vector3.Dot(offset, forward);
		return new Vector3(Screen.width / 2f + N.Vector3.Dot(offset, right) * scale, Screen.height / 2f + N.Vector3.Dot(offset, up) * scale, 0);
	}

	/// <summary>The pixel just below the top of the cube at these coordinates.</summary>
	public static Vector3 PixelOfCube(Cube cube) => PixelOf(cube.coordinates + Vector3.up * 0.4f);

	public static Cube CubeAt(LevelGenerator generator, float x, float y, float z) =>
		generator.cube_values.Cast<Cube>().First(c => c != null && c.coordinates.Equals(new Vector3(x, y, z)));
}
