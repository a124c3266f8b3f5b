/*
 * Each test builds a fresh Main scene through Game's helpers and drives the player frame by frame
 * with held keys, placements, scrolls and clicks at screen pixels. Together they cover walking,
 * turning, jumping, the respawn after a fall, footsteps, the shovel, mining, the held item and the
 * shrine. Sounds are read from the console text that Game.Output captures, in the "object plays
 * clip" form that AudioSource.Play writes.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests
{
	[Fact]
	public void W_walks_along_the_facing_A_and_D_turn_Space_jumps_and_a_fall_respawns_at_the_start() {
		Game.Generate();
		var player = Game.Player.transform;
		var start = player.position;
		Game.Run(25, KeyCode.W);
		Assert.True(player.position.z > start.z + 0.1f);
		Assert.Equal(start.x, player.position.x, 3);
		Game.Run(50, KeyCode.D);
		// A forward.x of 0.5 is 30 degrees off +z, since sin 30° = 0.5; A held for twice the
		// frames ends 30 degrees the other side, so both keys turn at one rate.
		Assert.Equal(0.5f, player.forward.x, 2);
		Game.Run(100, KeyCode.A);
		Assert.Equal(-0.5f, player.forward.x, 2);

		float ground = player.position.y;
		// Space is held for one frame; ten frames later the player is over half a unit up, and
		// sixty more bring it back down to the same ground.
		Game.Run(1, KeyCode.Space);
		Game.Run(10);
		Assert.True(player.position.y > ground + 0.5f);
		Game.Run(60);
		Assert.Equal(ground, player.position.y, 2);

		Game.Place(new Vector3(20, 0, 20));
		while (player.position.y > Game.Player.y_respawn_level) Host.Frame();
		// One frame after crossing y_respawn_level the downward speed is under 1, so the fall's
		// speed is not carried into the respawn.
		Host.Frame();
		Assert.True(Game.Player.GetComponent<Rigidbody>().velocity.y > -1);
		Game.Run(200);
		Assert.Equal(start.x, player.position.x, 3);
		Assert.Equal(start.z, player.position.z, 3);
		Assert.Equal(start.y, player.position.y, 1);
	}

	[Fact]
	public void Walking_on_grass_plays_a_grass_step_before_and_after_a_jump() {
		Game.Generate();
		Game.Run(20, KeyCode.W);
		Assert.Contains("step_sfx plays grass_step", Game.Output.ToString());
		Assert.DoesNotContain("step_sfx plays stone_step", Game.Output.ToString());
		Game.Run(1, KeyCode.Space);
		Game.Run(60);
		Game.Output.GetStringBuilder().Clear();
		Game.Run(20, KeyCode.W);
		Assert.Contains("step_sfx plays grass_step", Game.Output.ToString());
	}

	[Fact]
	public void Touching_the_shovel_puts_it_in_hand_and_starts_the_day() {
		var player = Game.TakeShovel();
		Assert.Equal("shovel", player.shovel_object.tag);
		Assert.Same(player.transform, player.shovel_object.transform.parent);
		// The shovel sits 1.5 units above the player as its child; a held item of -1 stands for
		// the shovel, as the scrolling tests also show.
		Assert.Equal(player.transform.position + Vector3.up * 1.5f, player.shovel_object.transform.position);
		Assert.Equal(-1, player.currently_held_item);
		Assert.True(player.shovel_object.activeSelf);
		Assert.True(Game.Manager.shovel_obtained);
		Assert.Contains("shovel_pickup plays", Game.Output.ToString());
	}

	[Fact]
	public void A_click_takes_a_cube_in_reach_into_the_first_free_slot_and_relics_likewise() {
		var player = Game.TakeShovel();
		var generator = player.sce_level_gen;
		var grass = Game.CubeAt(generator, 3, 8, 3);
		Input.mousePosition = Game.PixelOfCube(grass);
		Game.Run(1);
		Assert.Equal(grass.coordinates, player.highlight_cube.transform.position);
		Game.Click(Input.mousePosition);
		Game.Run(1);
		// cube_values is indexed [y, z, x]; the mined cell is emptied and the cube is carried two
		// units above the player.
		Assert.Null(generator.cube_values[grass.y_index, grass.z_index, grass.x_index]);
		Assert.Same(grass, player.cube_inventory[0]);
		Assert.Equal(0, player.currently_held_item);
		Assert.Equal(player.transform.position + Vector3.up * 2, grass.coordinates);
		Assert.Contains(Object.FindObjectsOfType<Cube_Piece>(), p => p.transform.position.Equals(grass.coordinates));

		var relic = Game.CubeAt(generator, 7, 3, 3);
		Game.Place(new Vector3(8.2f, 5, 2.2f));
		// The relic is aimed at 0.4 units off its centre, from beside it rather than at its top;
		// it lands in slot 1, the first free one.
		Game.Click(Game.PixelOf(new Vector3(7.4f, 3, 3)));
		Assert.Null(generator.cube_values[relic.y_index, relic.z_index, relic.x_index]);
		Assert.Same(relic, player.cube_inventory[1]);
		Assert.Equal(2, player.cubes_in_inventory);
	}

	[Fact]
	public void Mining_takes_nothing_without_the_shovel_out_of_reach_or_with_a_full_inventory() {
		var generator = Game.Generate();
		var player = Game.Player;
		var near_start = Game.CubeAt(generator, 3, 9, 0);
		// Without the shovel this click takes nothing; the 15 frames after the far click let the
		// mouse cool-down pass before the next click.
		Game.Click(Game.PixelOfCube(near_start));

		Game.Run(70, KeyCode.W);
		Game.Run(20);
		var far = Game.CubeAt(generator, 2, 9, 6);
		Game.Click(Game.PixelOfCube(far));
		Game.Run(15);

		// A count at capacity refuses the near cube even though every slot is still empty, as the
		// last check shows.
		player.cubes_in_inventory = player.inventory_capacity;
		var near = Game.CubeAt(generator, 3, 8, 3);
		Game.Click(Game.PixelOfCube(near));

		Assert.All(new[] { near_start, far, near }, c => Assert.Same(c, generator.cube_values[c.y_index, c.z_index, c.x_index]));
		Assert.All(player.cube_inventory, Assert.Null);
	}

	[Fact]
	public void Scrolling_steps_the_held_item_through_empty_shovel_and_slots() {
		var player = Game.TakeShovel();
		// From -1, a step up selects slot 0, which is empty, so empty_inventory replaces the
		// shovel; a step down from -1 gives -2, where neither shows.
		Game.Scroll(1);
		Assert.Equal(0, player.currently_held_item);
		Assert.True(player.empty_inventory.activeSelf);
		Assert.False(player.shovel_object.activeSelf);
		Game.Scroll(-1);
		Assert.Equal(-1, player.currently_held_item);
		Assert.True(player.shovel_object.activeSelf);
		Assert.False(player.empty_inventory.activeSelf);
		Game.Scroll(-1);
		Assert.Equal(-2, player.currently_held_item);
		Assert.False(player.shovel_object.activeSelf);
		Assert.False(player.empty_inventory.activeSelf);
	}

	[Fact]
	public void The_held_item_wraps_at_both_ends_and_skips_the_shovel_until_it_is_taken() {
		Game.Generate();
		var player = Game.Player;
		Game.Scroll(-1);
		Assert.Equal(-2, player.currently_held_item);
		Game.Scroll(-1);
		// Without the shovel, a step down from -2 goes to 9, the last slot, and a step up from 9
		// wraps back to -2.
		Assert.Equal(9, player.currently_held_item);
		Game.Scroll(1);
		Assert.Equal(-2, player.currently_held_item);
	}

	[Fact]
	public void The_shrine_takes_the_held_relic_back_and_forth_and_a_click_offers_it_for_120() {
		var player = Game.TakeShovel();
		var shrine = Object.FindObjectOfType<Shrine>();
		Game.Place(new Vector3(8.2f, 5, 2.2f));
		Game.Click(Game.PixelOf(new Vector3(7.4f, 3, 3)));
		var relic = player.cube_inventory[0];

		// At z 7.9 the player is next to the shrine and the held relic rests at the sacrifice
		// position; at z 5.2 it is carried above the player again.
		Game.Place(new Vector3(4.2f, 10, 7.9f));
		Assert.True(player.next_to_a_shrine);
		Assert.Equal(shrine.sacrifice_position.position, relic.coordinates);
		Game.Place(new Vector3(4.2f, 10, 5.2f));
		Assert.False(player.next_to_a_shrine);
		Assert.Equal(player.transform.position + Vector3.up * 2, relic.coordinates);

		Game.Place(new Vector3(4.2f, 10, 7.9f));
		float sun = Game.Manager.cur_sun_value;
		Game.Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		// The sun gains the relic's 120 but also sinks by one Time.deltaTime, 0.02, in the click's
		// frame.
		Assert.Equal(sun + 120 - Time.deltaTime, Game.Manager.cur_sun_value, 2);
		Assert.Null(player.cube_inventory[0]);
		Assert.Equal(0, player.cubes_in_inventory);
		Assert.Contains("siphhon_sfx plays", Game.Output.ToString());
	}

	[Fact]
	public void A_click_on_the_shrine_with_nothing_in_hand_offers_nothing() {
		Game.TakeShovel();
		Game.Place(new Vector3(4.2f, 10, 7.9f));
		float sun = Game.Manager.cur_sun_value;
		Game.Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Assert.Equal(sun - Time.deltaTime, Game.Manager.cur_sun_value, 3);
		Assert.DoesNotContain("siphhon_sfx plays", Game.Output.ToString());
	}
}
