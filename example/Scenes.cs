/*
 * Builds each scene in code: Register stores one builder per name in Host.scenes, and Host.Load
 * clears the old objects before running it, so everything made during the call belongs to the new
 * scene. BuildMain creates the Main scene's objects and then links them by assigning fields, using
 * small helpers for collider boxes, inactive prefabs, sound sources, clip sets and marker points.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>The game's two scenes, built in code as Unity would load them; art and sound are blank placeholders.</summary>
public static class Scenes
{
	public static void Register() {
		Host.scenes["Title"] = () => new GameObject("Title").AddComponent<LoadSceneOnAnyButton>().scene_to_load = "Main";
		// Only the method is stored, so each Load of Main runs it again and builds a fresh set of
		// objects.
		Host.scenes["Main"] = BuildMain;
	}

	/// <summary>
	/// The stub collider is an axis-aligned box centred on position and as large as localScale, so
	/// size is also the collision size.
	/// </summary>
	static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool trigger = false) {
		var box = new GameObject(name) { tag = tag };
		box.transform.position = position;
		box.transform.localScale = size;
		box.AddComponent<BoxCollider>().isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Prefabs start inactive, which keeps them out of frames, physics, raycasts and
	/// FindObjectOfType; Instantiate copies that flag, so clones start inactive too.
	/// </summary>
	static GameObject Cube(string name) {
		var cube = Box(name, "cube_piece", Vector3.zero, new Vector3(1, 1, 1));
		cube.SetActive(false);
		return cube;
	}

	static AudioSource Sound(string name) {
		var source = new GameObject(name).AddComponent<AudioSource>();
		source.clip = new AudioClip { name = name };
		return source;
	}

	/// <summary>
	/// Clips("dirt_step") gives dirt_step_1, dirt_step_2 and dirt_step_3.
	/// </summary>
	static AudioClip[] Clips(string kind) =>
		Enumerable.Range(1, 3).Select(i => new AudioClip { name = kind + "_" + i }).ToArray();

	static Transform Point(string name, Vector3 position) {
		var point = new GameObject(name).transform;
		point.position = position;
		return point;
	}

	static void BuildMain() {
		var sun = new GameObject("Sun");
		sun.AddComponent<Light>();
		var fader = sun.AddComponent<light_fader>();
		(fader.start_light, fader.middle_light, fader.end_light) = (new Color(1, 0.95f, 0.8f, 1), new Color(1, 0.5f, 0.3f, 1), new Color(0.1f, 0.1f, 0.3f, 1));
		new GameObject("GameManager").AddComponent<GameManager>().TheSun = sun.transform;

		var generator = new GameObject("LevelGenerator").AddComponent<LevelGenerator>();
		var stones = Enumerable.Range(1, 7).Select(i => Cube("stone_cube_" + i)).ToArray();
		(generator.stone_cube_prefab_1, generator.stone_cube_prefab_2, generator.stone_cube_prefab_3, generator.stone_cube_prefab_4) = (stones[0], stones[1], stones[2], stones[3]);
		(generator.stone_cube_prefab_5, generator.stone_cube_prefab_6, generator.stone_cube_prefab_7) = (stones[4], stones[5], stones[6]);
		generator.dirt_cube_prefab = Cube("dirt_cube");
		generator.grass_cube_prefab = Cube("grass_cube");
		// Unlike the cube prefabs, the relics stay active: seven unit boxes all at the origin.
		generator.relics = Enumerable.Range(1, 7).Select(i => Box("relic_" + i, "cube_piece", Vector3.zero, new Vector3(1, 1, 1))).ToArray();

		// The player's box spans y 10.9 to 13.1, and with a Rigidbody it falls under gravity from
		// the first frame; a collider with a body never counts as a solid.
		var player = Box("Player", "Player", new Vector3(4.2f, 12, 1.2f), new Vector3(0.8f, 2.2f, 0.8f)).AddComponent<Player>();
		player.gameObject.AddComponent<Rigidbody>();
		(player.stone_steps, player.dirt_steps, player.grass_steps) = (Clips("stone_step"), Clips("dirt_step"), Clips("grass_step"));
		(player.step_sfx, player.dig_sfx, player.landing_sfx, player.shovel_pickup) = (Sound("step_sfx"), Sound("dig_sfx"), Sound("landing_sfx"), Sound("shovel_pickup"));
		player.highlight_cube = new GameObject("highlight_cube");
		player.empty_inventory = new GameObject("empty_inventory");
		(player.min_distance_to_mine, player.jump_added_velocity, player.y_respawn_level) = (2.5f, 300, -70);

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = player.transform.position + new Vector3(0, 5, -8);
		camera.AddComponent<Camera>();
		camera.AddComponent<CenteredCamera>().centre_object = player.transform;

		// Being kinematic, the shovel is not moved by gravity, but having a body it is not a solid
		// either, and its overlaps with the player raise OnCollisionEnter.
		Box("Shovel", "shovel", new Vector3(4.2f, 9, 3.7f), new Vector3(0.3f, 1, 0.3f)).AddComponent<Rigidbody>().isKinematic = true;

		// The trigger column spans x 3.2 to 5.2, y -2 to 18 and z 7.2 to 9.2; the player starts at
		// z 1.2, outside it.
		var shrine = Box("Shrine", "shrine", new Vector3(4.2f, 8, 8.2f), new Vector3(2, 20, 2), true).AddComponent<Shrine>();
		shrine.sacrifice_position = Point("sacrifice_position", new Vector3(4.2f, 11, 8.2f));
		shrine.siphhon_sfx = Sound("siphhon_sfx");

		var island_portal = Box("Portal", "Untagged", new Vector3(5.2f, 9, -0.8f), new Vector3(1, 3, 1), true).AddComponent<Portal>();
		// Each spawn point lies outside its own portal's box: the island one at z 0.7 against an
		// edge at -0.3, the underworld one at x 39 against an edge at 41.5.
		island_portal.Spawn_position = Point("Portal spawn", new Vector3(5.2f, 10, 0.7f));
		var under_portal = Box("Underworld portal", "Untagged", new Vector3(42, -18, 40), new Vector3(1, 6, 1), true).AddComponent<Portal>();
		under_portal.Spawn_position = Point("Underworld portal spawn", new Vector3(39, -19, 40));
		(island_portal.Adjoining_Portal, under_portal.Adjoining_Portal) = (under_portal, island_portal);
		Box("Underworld floor", "Untagged", new Vector3(40, -21, 40), new Vector3(12, 1, 12));

		var loading = new GameObject("LoadingScreen").AddComponent<LoadingScreenUI>();
		var image = new GameObject("Loading image").AddComponent<Image>();
		image.color = new Color(0, 0, 0, 1);
		loading.fading_images = new[] { image };
		loading.Get_rid_these_thing_like_now = new[] { new GameObject("Loading text") };

		var music = new GameObject("Music").AddComponent<MainSceneMusicManager>();
		(music.att_track_1, music.att_track_2, music.att_track_3) = (Sound("track_start_morn"), Sound("track_start_night"), Sound("track_underworld"));
		// A new mixer holds no values, so Status shows "-" for each track until something sets it.
		music.jukebox = new AudioMixer();

		new GameObject("Sky").AddComponent<Renderer>().gameObject.AddComponent<MaterialHelper>();
	}
}
