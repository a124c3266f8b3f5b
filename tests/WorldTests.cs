/*
 * These tests check the island that Main generates: its tiers of cubes, the grass and dirt top,
 * the relics and the loading screen's fade. They also check the pooled pieces shown near the
 * player, and the generator's lookup and removal of cubes by position.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
	[Fact]
	public void Main_generates_narrowing_stone_tiers_a_grass_top_and_seven_relics_then_fades_the_loading_screen() {
		var cubes = Game.Generate().cube_values;
		var all = cubes.Cast<Cube>().Where(c => c != null).ToList();
		for (int y = 11; y < 60; y++) {
			var layer = all.Where(c => c.y_index == y).ToList();
			// Integer division makes the width step down every ten layers: y indices 11 to 19 hold
			// 10 by 10 cubes, 20 to 29 hold 8 by 8, and so on down to 2 by 2 at 50 to 59.
			int width = 12 - 2 * (y / 10);
			Assert.Equal(width * width, layer.Count);
			Assert.All(layer, c => Assert.True(c.type == CUBE_TYPE.CUBE_STONE || c.type == CUBE_TYPE.CUBE_RELIC));
		}
		for (int z = 2; z < 14; z++) {
			for (int x = 2; x < 14; x++) {
				// In y indices 0 to 10 of each column over x and z 2 to 13, the first non-relic
				// cube is grass and every one below it is dirt.
				var column = Enumerable.Range(0, 11).Select(y => cubes[y, z, x]).Where(c => c != null && c.type != CUBE_TYPE.CUBE_RELIC).ToList();
				Assert.Equal(CUBE_TYPE.CUBE_GRASS, column[0].type);
				Assert.All(column.Skip(1), c => Assert.Equal(CUBE_TYPE.CUBE_DIRT, c.type));
			}
		}
		var relics = all.Where(c => c.type == CUBE_TYPE.CUBE_RELIC).ToList();
		Assert.Equal(Enumerable.Range(0, 7), relics.Select(c => c.varient).OrderBy(v => v));
		// Each of the seven variants appears once, and every relic is worth 120, which is what the
		// shrine pays.
		Assert.All(relics, c => Assert.Equal(120, c.value));

		var loading = Object.FindObjectOfType<LoadingScreenUI>();
		// Two frames past the fade time leave the loading screen and the first listed object
		// inactive.
		Game.Run((int)(loading.time_to_fade / Time.deltaTime) + 2);
		Assert.False(loading.gameObject.activeSelf);
		Assert.False(loading.Get_rid_these_thing_like_now[0].activeSelf);
		Assert.True(loading.fading_images[0].color.a < 0.05f);
	}

	[Fact]
	public void Pooled_pieces_stand_at_the_cubes_near_the_player_and_point_at_them() {
		var generator = Game.Generate();
		var centre = Game.Player.transform.position;
		var pieces = Object.FindObjectsOfType<Cube_Piece>();
		Assert.All(pieces, p => Assert.Equal(p.attached_cube.coordinates, p.transform.position));
		Assert.All(pieces, p => Assert.True(Vector3.Distance(centre, p.transform.position) < 20));
		// The island has more dirt near the player than the dirt pool's 500 pieces, so deeper dirt takes the first pieces again.
		var shown = generator.cube_values.Cast<Cube>().Where(c => c != null && c.type != CUBE_TYPE.CUBE_DIRT && Vector3.Distance(centre, c.coordinates) < 20);
		Assert.All(shown, c => Assert.Contains(pieces, p => p.attached_cube == c));
		Assert.Contains(pieces, p => p.attached_cube.type == CUBE_TYPE.CUBE_RELIC);
	}

	[Fact]
	public void Cubes_are_found_only_once_generated_and_inside_the_island_and_taken_out_by_position() {
		Game.Load("Main");
		Host.Frame();
		var generator = Object.FindObjectOfType<LevelGenerator>();
		var on_grass = new Vector3(3.2f, 8.2f, 3.2f);
		// After one frame nothing has been generated yet, so no cube is found.
		Assert.Null(generator.GetNearestCube(on_grass));

		while (!generator.finished_generating) Host.Frame();
		var grass = generator.cube_values[2, 7, 7];
		Assert.Equal(new Vector3(3, 8, 3), grass.coordinates);
		Assert.Same(grass, generator.GetNearestCube(on_grass));
		Assert.Null(generator.GetNearestCube(new Vector3(12, 8.2f, 3.2f)));
		Assert.Null(generator.GetNearestCube(new Vector3(3.2f, 8.2f, -3)));
		// The two cubes checked fit world y = 10 - y index and x = x index - 4; points beyond the
		// island in x or z, or above it, give null.
		Assert.Same(generator.cube_values[30, 7, 7], generator.GetNearestCube(new Vector3(3.2f, -20.2f, 3.2f)));
		Assert.Equal(new Vector3(3, -20, 3), generator.cube_values[30, 7, 7].coordinates);
		Assert.Null(generator.GetNearestCube(new Vector3(3.2f, 30, 3.2f)));

		Assert.Same(grass, generator.TakeOutCube(on_grass));
		Assert.Null(generator.cube_values[2, 7, 7]);
		int count = generator.cube_values.Cast<Cube>().Count(c => c != null);
		// A null cube removes nothing.
		generator.TakeOutCube((Cube)null);
		Assert.Equal(count, generator.cube_values.Cast<Cube>().Count(c => c != null));
	}
}
