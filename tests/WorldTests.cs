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
			int width = 12 - 2 * (y / 10);
			Assert.Equal(width * width, layer.Count);
			Assert.All(layer, c => Assert.True(c.type == CUBE_TYPE.CUBE_STONE || c.type == CUBE_TYPE.CUBE_RELIC));
		}
		for (int z = 2; z < 14; z++) {
			for (int x = 2; x < 14; x++) {
				var column = Enumerable.Range(0, 11).Select(y => cubes[y, z, x]).Where(c => c != null && c.type != CUBE_TYPE.CUBE_RELIC).ToList();
				Assert.Equal(CUBE_TYPE.CUBE_GRASS, column[0].type);
				Assert.All(column.Skip(1), c => Assert.Equal(CUBE_TYPE.CUBE_DIRT, c.type));
			}
		}
		var relics = all.Where(c => c.type == CUBE_TYPE.CUBE_RELIC).ToList();
		Assert.Equal(Enumerable.Range(0, 7), relics.Select(c => c.varient).OrderBy(v => v));
		Assert.All(relics, c => Assert.Equal(120, c.value));

		var loading = Object.FindObjectOfType<LoadingScreenUI>();
		Game.Run((int)(loading.time_to_fade / Time.deltaTime) + 2);
		Assert.False(loading.gameObject.activeSelf);
		Assert.False(loading.Get_rid_these_thing_like_now[0].activeSelf);
		Assert.True(loading.fading_images[0].color.a < 0.05f);
	}
}
