using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and holds a player's input through the host, frame by frame.</summary>
static class Game
{
	public static void Load(string scene) {
		Scenes.Register();
		Input.held_keys.Clear();
		Input.held_mouse = false;
		Host.quit = false;
		Host.Load(scene);
	}

	/// <summary>Main, run until the world is generated.</summary>
	public static LevelGenerator Generate() {
		Load("Main");
		var generator = Object.FindObjectOfType<LevelGenerator>();
		while (!generator.finished_generating) Host.Frame();
		return generator;
	}

	public static void Run(int frames, params KeyCode[] keys) {
		foreach (var key in keys) Input.held_keys.Add(key);
		for (int i = 0; i < frames; i++) Host.Frame();
		Input.held_keys.Clear();
	}
}
