/*
 * These tests cover the title screen's key handling, the orbiting camera, the sun and what follows
 * it, the music mix and the portals. Each test starts its scene through Game and reads engine
 * state afterwards. Host.scene and Host.quit show what the title asked the host to do.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SceneTests
{
	[Fact]
	public void The_title_ignores_keys_during_its_cool_down_then_loads_Main_on_a_key_or_quits_on_Escape() {
		Game.Load("Title");
		Game.Run(45, KeyCode.W);
		Game.Run(10);
		// The cool-down lasts through at least these 55 frames, 1.1 seconds at 0.02 each: W held
		// through 45 of them loads nothing, and W on the next frame loads Main.
		Assert.Equal("Title", Host.scene);
		Game.Run(1, KeyCode.W);
		Assert.Equal("Main", Host.scene);
		Assert.NotNull(Object.FindObjectOfType<LevelGenerator>());

		Game.Load("Title");
		Game.Run(55);
		Game.Run(1, KeyCode.Escape);
		Assert.True(Host.quit);
		Assert.Equal("Title", Host.scene);
	}

	[Fact]
	public void Q_and_E_turn_the_camera_about_the_player_at_the_same_distance() {
		Game.Generate();
		var camera = Camera.main.transform;
		var player = Game.Player.transform;
		var before = camera.position - player.position;
		Game.Run(20, KeyCode.Q);
		var after = camera.position - player.position;
		Assert.Equal(before.magnitude, after.magnitude, 2);
		// Twenty frames of Q turn the camera 18 degrees about the player; x becoming before.z
		// times sin 18° holds with the camera directly behind the player along z.
		Assert.Equal(before.z * MathF.Sin(18 * MathF.PI / 180), after.x, 2);
		Assert.Equal(before.y, after.y, 2);
		var towards_player = (player.position - camera.position) * (1 / after.magnitude);
		Assert.Equal(towards_player.x, camera.forward.x, 2);
		Assert.Equal(towards_player.y, camera.forward.y, 2);
		Game.Run(20, KeyCode.E);
		Assert.Equal(before.x, (camera.position - player.position).x, 2);

		// With no centre object the camera keeps its distance from the origin and logs no
		// exception.
		Object.FindObjectOfType<CenteredCamera>().centre_object = null;
		float from_origin = camera.position.magnitude;
		Game.Run(20, KeyCode.Q);
		Assert.Equal(from_origin, camera.position.magnitude, 2);
		Assert.DoesNotContain("Exception", Game.Output.ToString());
	}

	[Fact]
	public void Once_the_shovel_is_taken_the_sun_sinks_and_the_light_and_blend_follow_it() {
		Game.Generate();
		var manager = Game.Manager;
		Game.Run(50);
		// The sun holds at its maximum until the shovel is taken; the 150 frames afterwards must
		// sink it by more than 2.5.
		Assert.Equal(manager.max_sun_value, manager.cur_sun_value);
		Game.Run(70, KeyCode.W);
		Game.Run(150);
		float sun = manager.cur_sun_value, day = sun / manager.max_sun_value;
		Assert.True(sun < manager.max_sun_value - 2.5f);

		var fader = Object.FindObjectOfType<light_fader>();
		// The expected light blends start to middle and middle to end, then blends those two, all
		// by 1 - day, the share of the sun used up; only g and b are compared.
		var light = Color.Lerp(Color.Lerp(fader.start_light, fader.middle_light, 1 - day), Color.Lerp(fader.middle_light, fader.end_light, 1 - day), 1 - day);
		Assert.Equal(light.g, fader.att_light.color.g, 2);
		Assert.Equal(light.b, fader.att_light.color.b, 2);
		Assert.Equal(1 - day, Object.FindObjectOfType<Renderer>().material.GetFloat("_BlendValue"), 2);
		// The sun's z angle runs linearly from sun_min_angle at day 0 to sun_max_angle at day 1,
		// checked to the degree.
		Assert.Equal(manager.sun_min_angle + (manager.sun_max_angle - manager.sun_min_angle) * day, manager.TheSun.localRotation.eulerAngles.z, 0);
	}

	[Fact]
	public void The_music_follows_the_time_of_day_and_only_the_underworld_track_plays_there() {
		Game.TakeShovel();
		var mixer = Object.FindObjectOfType<MainSceneMusicManager>().jukebox;
		Game.Run(100);
		float day = Game.Manager.cur_sun_value / Game.Manager.max_sun_value;
		// A name the mixer never received gives NaN, so a missing SetFloat fails the check instead
		// of reading 0.
		float Level(string track) => mixer.GetFloat(track, out float level) ? level : float.NaN;
		Assert.Equal(-80 * (1 - day), Level("track_start_morn"), 1);
		Assert.Equal(-80 * day, Level("track_start_night"), 1);
		Assert.Equal(-80, Level("track_underworld"));

		// At this spot only the underworld track plays, at 0, and both day tracks are at -80.
		Game.Place(new Vector3(5.2f, 9.5f, -0.8f));
		Assert.Equal(0, Level("track_underworld"));
		Assert.Equal(-80, Level("track_start_morn"));
		Assert.Equal(-80, Level("track_start_night"));
	}

	[Fact]
	public void A_portal_puts_the_player_at_the_other_portals_spawn_where_the_sun_stands_still() {
		Game.TakeShovel();
		var player = Game.Player;
		var portals = Object.FindObjectsOfType<Portal>();
		player.transform.position = portals[0].transform.position;
		Game.Run(1);
		Assert.Equal(portals[1].Spawn_position.position, player.transform.position);
		// The portal also stops the player dead.
		Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
		Assert.True(Game.Manager.in_under_world);
		float sun = Game.Manager.cur_sun_value;
		Game.Run(50);
		Assert.Equal(sun, Game.Manager.cur_sun_value);

		Game.Place(portals[1].transform.position);
		Assert.False(Game.Manager.in_under_world);
		Assert.Equal(portals[0].Spawn_position.position.x, player.transform.position.x, 3);
		Assert.True(Game.Manager.cur_sun_value < sun);
	}
}
