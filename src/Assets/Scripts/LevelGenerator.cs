/*
 * Builds a voxel terrain as a Cube array indexed [y,z,x] and shows only the cubes near a point by
 * moving pooled GameObjects onto them. Start fills fixed-size pools, sizes the array and starts a
 * chain of coroutines: a tapering tiered body below altitude zero, then a noise-height dirt and
 * grass cap, then seven relic cubes, after which finished_generating is set. Position lookups
 * refuse to answer until that flag is set. TakeOutCube clears grid slots, and each RefreshCubes
 * call lays the pools out again, the player's inventory first, then nearby grid cubes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Record for one grid cell: its world position, its own array indices (so it can clear its slot
/// later), its kind, its variant and its value.
/// </summary>
public class Cube {
	public Vector3 coordinates;
	public int x_index;
	public int y_index;
	public int z_index;
	public CUBE_TYPE type;
	public float value = -1;
	public int varient = -1;

	/// <summary>
	/// a_value is never read; value comes from the type alone (dirt 0.1, grass 0.2, stone 0.4,
	/// relic 120), and any other type keeps the -1 default. a_varient selects a stone pool or a
	/// relic slot.
	/// </summary>
	public Cube(float a_value, Vector3 a_coordinates, int a_x_index,int a_y_index,int a_z_index, int a_varient = 0, CUBE_TYPE a_type = CUBE_TYPE.CUBE_STONE) {
		switch (a_type) {
		case CUBE_TYPE.CUBE_DIRT:
			value = 0.1f; break;
		case CUBE_TYPE.CUBE_GRASS:
			value = 0.2f; break;
		case CUBE_TYPE.CUBE_RELIC:
			value = 120.0f; break;
		case CUBE_TYPE.CUBE_STONE:
			value = 0.4f; break;
		default:
			break;
		}
		coordinates = a_coordinates;
		type = a_type;
		varient = a_varient;
		x_index = a_x_index;
		y_index = a_y_index;
		z_index = a_z_index;
	}
}

public class LevelGenerator : MonoBehaviour {

	//public vars----
	public int top_height_limit = 10;
	public int max_width = 10;
	public int jutt_allowance = 2;
	public int tier_height = 10;
	public float cube_dims = 1;
	public int tiers = 5;

	/// <summary>
	/// Only grid cubes strictly closer than this to the refresh centre are shown.
	/// </summary>
	private float distance_to_show_cube = 20.0f;
	/// <summary>
	/// Length of every pool array, stone, dirt and grass alike; it is also the point where
	/// RefreshCubes wraps its pool indices back to 0.
	/// </summary>
	private int stone_cube_pool_max = 500;

	//public objects
	public Cube[,,] cube_values;
	/// <summary>
	/// Set at the end of generate_flavor; GetIndexFromPosition returns false until then.
	/// </summary>
	public bool finished_generating;

	//references
	public GameObject base_prefab;
	public GameObject shrine_prefab;
	public GameObject stone_cube_prefab_1;
	public GameObject stone_cube_prefab_2;
	public GameObject stone_cube_prefab_3;
	public GameObject stone_cube_prefab_4;
	public GameObject stone_cube_prefab_5;
	public GameObject stone_cube_prefab_6;
	public GameObject stone_cube_prefab_7;
	public GameObject dirt_cube_prefab;
	public GameObject grass_cube_prefab;

	//pools
	private List<GameObject[]> stone_cube_pool;
	private GameObject[] dirt_cube_pool;
	private GameObject[] grass_cube_pool;

	//scene references
	public Player sce_player;
	public GameObject shrine;
	/// <summary>
	/// Start and generate_flavor index entries 0 to 6, one object per relic variant.
	/// </summary>
	public GameObject[] relics;


	void Start () {
		if ( sce_player == null ) {
			sce_player = FindObjectOfType<Player>();
		}

		//instantiating cube pool
		stone_cube_pool = new List<GameObject[]> ();
		// Relics start hidden and get a Cube_Piece so RefreshCubes can link each one to its grid
		// cube.
		for (int i = 0; i < 7; i++) {
			relics [i].SetActive (false);
			relics [i].AddComponent<Cube_Piece>();
		}
		// One array per stone variant 0 to 6, the range that RefreshCubes indexes by varient.
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		stone_cube_pool.Add (new GameObject[stone_cube_pool_max]);
		dirt_cube_pool = new GameObject[stone_cube_pool_max];
		grass_cube_pool = new GameObject[stone_cube_pool_max];
		// Only the stone copies are deactivated here; dirt and grass copies stay active until the
		// first RefreshCubes hides them.
		for ( int i = 0; i < stone_cube_pool_max; i++) {
			dirt_cube_pool[i] = Instantiate(dirt_cube_prefab);
			grass_cube_pool[i] = Instantiate(grass_cube_prefab);
			stone_cube_pool[0][i] = Instantiate(stone_cube_prefab_1);
			stone_cube_pool[1][i] = Instantiate(stone_cube_prefab_2);
			stone_cube_pool[2][i] = Instantiate(stone_cube_prefab_3);
			stone_cube_pool[3][i] = Instantiate(stone_cube_prefab_4);
			stone_cube_pool[4][i] = Instantiate(stone_cube_prefab_5);
			stone_cube_pool[5][i] = Instantiate(stone_cube_prefab_6);
			stone_cube_pool[6][i] = Instantiate(stone_cube_prefab_7);

			dirt_cube_pool[i].AddComponent<Cube_Piece>();
			grass_cube_pool[i].AddComponent<Cube_Piece>();
			stone_cube_pool[0][i].AddComponent<Cube_Piece>();
			stone_cube_pool[1][i].AddComponent<Cube_Piece>();
			stone_cube_pool[2][i].AddComponent<Cube_Piece>();
			stone_cube_pool[3][i].AddComponent<Cube_Piece>();
			stone_cube_pool[4][i].AddComponent<Cube_Piece>();
			stone_cube_pool[5][i].AddComponent<Cube_Piece>();
			stone_cube_pool[6][i].AddComponent<Cube_Piece>();

			stone_cube_pool[0][i].SetActive(false);
			stone_cube_pool[1][i].SetActive(false);
			stone_cube_pool[2][i].SetActive(false);
			stone_cube_pool[3][i].SetActive(false);
			stone_cube_pool[4][i].SetActive(false);
			stone_cube_pool[5][i].SetActive(false);
			stone_cube_pool[6][i].SetActive(false);
		}

		// Dimensions are [body rows plus cap rows, width plus a jutt margin on each side, the same
		// again]; with the defaults this is 60 by 14 by 14.
		cube_values = new Cube[tier_height*tiers+top_height_limit,max_width + jutt_allowance*2,max_width + jutt_allowance*2];
		StartCoroutine ("generate_tiers");
	}

	/// <summary>
	/// Body pass: index rows run from top_height_limit upward, each placed one cube lower in world
	/// y, starting at 0. Each tier of tier_height rows trims tier_taper cells from every side. With
	/// the defaults, y=10 gives taper 1 and z,x from 3 to 12, ten cells per side, while y=50 to 59
	/// give taper 5 and only indices 7 and 8.
	/// </summary>
	IEnumerator generate_tiers () {
		Debug.Log ("starting generation");
		float current_time = 0;
		float y_coord = 0; //altitude
		for ( int y = top_height_limit; y < tier_height*tiers+top_height_limit; y++ ) {
			int tier_taper = y / tier_height;
			// Index i is placed at world coordinate (i - 2*jutt_allowance)*cube_dims; for example,
			// the first index jutt+taper sits at (taper - jutt)*cube_dims.
			float z_coord = -cube_dims * jutt_allowance + tier_taper*cube_dims; //direction towards camera
			for ( int z = jutt_allowance + tier_taper; z < max_width + jutt_allowance*2 - tier_taper; z++ ) {
				float x_coord = -cube_dims * jutt_allowance + tier_taper*cube_dims; //left and right
				for ( int x = jutt_allowance + tier_taper; x < max_width + jutt_allowance*2 - tier_taper; x++ ) {
					Vector3 cube_position = new Vector3(x_coord,y_coord,z_coord);
					// The noise input scales with the row, so each row samples a different
					// stretch. Rounding noise*6 gives the variant; for example, noise 0.3 gives
					// 1.8, which rounds to 2.
					float noise_sample = Mathf.PerlinNoise(x*y*0.01F,z*y*0.01F);
					int variant = Mathf.RoundToInt(noise_sample*6);
					Cube new_cube = null;
					// Only rows with tier_taper 0 and variant 0 or 1 become dirt; every other cell
					// becomes stone carrying its variant.
					if ( tier_taper < 1 && variant < 2) {
						new_cube = new Cube(0,cube_position,x,y,z,0,CUBE_TYPE.CUBE_DIRT);
					} else {
						new_cube = new Cube(0,cube_position,x,y,z,variant);
					}

					cube_values[y,z,x] = new_cube;

					x_coord += cube_dims;
				}
				z_coord += cube_dims;

				//manual frame rate limiter
				//should prevent Unity from crashing during generation process
				current_time += Time.deltaTime;
				if ( current_time > 0.5f) {
					current_time = 0;
					Debug.Log ("loading...");
					yield return new WaitForFixedUpdate ();
				}
			}
			y_coord -= cube_dims;
		}
		Debug.Log ("finished generation");


		// Starts the next pass; this coroutine ends without waiting for it to finish.
		StartCoroutine ("generate_top_tier");

		yield return null;
	}

	/// <summary>
	/// Cap pass over the full width, including the jutt cells. Each column fills indices from
	/// top_height_limit down to height+1, with world y rising from 0 by one cube per step, so index
	/// y sits at (top_height_limit - y)*cube_dims. Wherever a column has cubes, this overwrites the
	/// body pass's cube in row top_height_limit.
	/// </summary>
	IEnumerator generate_top_tier() {
		Debug.Log ("Main Pass Done");
		float current_time = 0;
		float z_coord = -cube_dims * jutt_allowance;
		for ( int z = jutt_allowance; z < max_width + jutt_allowance*2; z++ ) {
			float x_coord = -cube_dims * jutt_allowance;
			for ( int x = jutt_allowance; x < max_width + jutt_allowance*2; x++ ) {
				float noise_sample = Mathf.PerlinNoise(x*0.1F+1.0F,z*0.1F);
				// Squaring biases heights low. For example, noise 0.6 gives 3.6, which rounds to
				// 4, so indices 10 down to 5 are filled: six cubes at world y 0 to 5. A height of
				// top_height_limit or more leaves the column empty.
				int height = Mathf.RoundToInt(noise_sample*noise_sample*top_height_limit);

				float y_coord = 0;
				for ( int y = top_height_limit; y > height; y-- ) {
					Vector3 cube_position = new Vector3(x_coord,y_coord,z_coord);
					Cube new_cube = null;
					// The last cube placed, which has the highest world y, is grass; the rest are
					// dirt.
					if ( y == height + 1) {
						new_cube = new Cube(0,cube_position,x,y,z,0,CUBE_TYPE.CUBE_GRASS);
					} else {
						new_cube = new Cube(0,cube_position,x,y,z,0,CUBE_TYPE.CUBE_DIRT);
					}
					cube_values[y,z,x] = new_cube;
					y_coord += cube_dims;
				}
				x_coord += cube_dims;
			}
			//manual frame rate limiter
			//should prevent Unity from crashing during generation process
			current_time += Time.deltaTime;
			if ( current_time > 0.5f) {
				current_time = 0;
				Debug.Log ("loading...");
				yield return new WaitForFixedUpdate ();
			}
			z_coord += cube_dims;
		}
		StartCoroutine ("generate_flavor");
		yield return null;
	}

	/// <summary>
	/// Seven times, draws random cells until it finds a non-null one, then replaces it with a relic
	/// cube that keeps the old cell's position and indices. relic_counter becomes the variant,
	/// tying the cube to relics[relic_counter]. The retry loop does not yield, and the draws depend
	/// on the UnityEngine.Random state when this runs.
	/// </summary>
	IEnumerator generate_flavor() {
		for ( int relic_counter = 0; relic_counter < 7; relic_counter++ ) {
			int random_y = (int)(UnityEngine.Random.value * cube_values.GetLength(0));
			int random_z = (int)(UnityEngine.Random.value * cube_values.GetLength(1));
			int random_x = (int)(UnityEngine.Random.value * cube_values.GetLength(2));
			while ( cube_values[random_y,random_z,random_x] == null ) {
				random_y = (int)(UnityEngine.Random.value * cube_values.GetLength(0));
				random_z = (int)(UnityEngine.Random.value * cube_values.GetLength(1));
				random_x = (int)(UnityEngine.Random.value * cube_values.GetLength(2));
			}
			Cube picked_cube = cube_values[random_y,random_z,random_x];
			cube_values[random_y,random_z,random_x] = new Cube(0,picked_cube.coordinates,picked_cube.x_index,picked_cube.y_index,picked_cube.z_index,relic_counter,CUBE_TYPE.CUBE_RELIC);
			
		}
		finished_generating = true;
		yield return null;
	}

	/// <summary>
	/// Maps a world position to grid indices. It returns false, with all three indices left at -1,
	/// before generation finishes or when the point lies outside x/z from -jutt to max_width cubes
	/// or outside y from just below the body floor up to top_height_limit cubes.
	/// </summary>
	public bool GetIndexFromPosition(Vector3 input_position, out int x_index, out int y_index, out int z_index) {
		x_index = y_index = z_index = -1;
		if ( !finished_generating ) {
			return false;
		}
		if ( input_position.x < -cube_dims * jutt_allowance || input_position.x > max_width*cube_dims ||
		    input_position.z < -cube_dims * jutt_allowance || input_position.z > max_width*cube_dims ||
		    input_position.y <= -tier_height*tiers*cube_dims || input_position.y > top_height_limit*cube_dims) {
			return false;
		}
		// Shifts by two jutt widths, divides by the cube size, subtracts one and rounds up; for
		// example, with cube_dims 1 and jutt 2, x = 0.4 gives ceil(3.4) = 4.
		x_index = Mathf.CeilToInt((input_position.x + cube_dims * jutt_allowance * 2)/cube_dims - 1);
		z_index = Mathf.CeilToInt((input_position.z + cube_dims * jutt_allowance * 2)/cube_dims - 1);
		// Truncates y and cube_dims to int first. With cube_dims 1 and top_height_limit 10, y = -3
		// gives |-3 - 10| = 13 and y = 4 gives 6, matching where the body and cap passes placed
		// those rows.
		y_index = Mathf.Abs((int)input_position.y/(int)cube_dims - top_height_limit);
		return true;
	}

	/// <summary>
	/// Returns null both for positions out of range and for in-range cells that are already empty.
	/// </summary>
	public Cube GetNearestCube(Vector3 input_position) {
		int x_index, y_index, z_index;
		if ( GetIndexFromPosition(input_position,out x_index, out y_index, out z_index) ) {
			return cube_values[y_index,z_index,x_index];
		}
		return null;
	}

	/// <summary>
	/// Clears the slot through the cube's stored indices, so the grid drops the cube while the
	/// caller keeps the returned object. When no cube is there, it returns null and changes
	/// nothing.
	/// </summary>
	public Cube TakeOutCube(Vector3 input_position) {
		Cube gotten_cube = GetNearestCube(input_position);
		if ( gotten_cube != null )  {
			cube_values[gotten_cube.y_index,gotten_cube.z_index,gotten_cube.x_index] = null;
		}
		return gotten_cube;
	}

	/// <summary>
	/// Removes a cube the caller already holds; a null argument only logs and returns.
	/// </summary>
	public void TakeOutCube(Cube input_cube) {
		if ( input_cube == null ) {
			Debug.Log ("insdiobjsdfsddfsbdgnfm");
			return;
		}
		cube_values[input_cube.y_index,input_cube.z_index,input_cube.x_index] = null;
	}

	/// <summary>
	/// Hides every pooled stone, dirt and grass object, then hands them out again from index 0 in
	/// each pool. The player's inventory cubes are placed first, then every grid cube closer than
	/// distance_to_show_cube to centered_position. The whole array, including null cells, is
	/// scanned on each call.
	/// </summary>
	public void RefreshCubes( Vector3 centered_position ) {
		//set all active objects to false
		foreach (GameObject[] stone_cubes in stone_cube_pool ) {
			foreach ( GameObject sp in stone_cubes ) {
				sp.SetActive(false);
			}
		}
		foreach ( GameObject dp in dirt_cube_pool ) {
			dp.SetActive(false);
		}
		foreach ( GameObject gp in grass_cube_pool ) {
			gp.SetActive(false);
		}

		// Next free slot per pool, shared by both passes so grid cubes take slots after the
		// inventory cubes.
		int[] stone_pool_index = new int[7];
		int dirt_pool_index = 0;
		int grass_pool_index = 0;

		//look through each cube inventory that the player has
		foreach( Cube inv_cube in sce_player.cube_inventory ) {
			// Inventory cubes are placed at their stored coordinates, but unlike grid cubes their
			// Cube_Piece link is not updated.
			if ( inv_cube == null ) {
				continue;
			}
			if ( inv_cube.type == CUBE_TYPE.CUBE_STONE ) {
				int varient = inv_cube.varient;
				stone_cube_pool[varient][stone_pool_index[varient]].SetActive(true);
				stone_cube_pool[varient][stone_pool_index[varient]].transform.position = inv_cube.coordinates;
				stone_pool_index[varient]++;
				// After 500 uses the index wraps to 0, so a 501st cube of one kind reuses the
				// first cube's object and only the later position is shown.
				if ( stone_pool_index[varient] >= stone_cube_pool_max ) {
					stone_pool_index[varient] = 0;
				}
			} else if ( inv_cube.type == CUBE_TYPE.CUBE_DIRT ) {
				dirt_cube_pool[dirt_pool_index].SetActive(true);
				dirt_cube_pool[dirt_pool_index].transform.position = inv_cube.coordinates;
				dirt_pool_index++;
				if ( dirt_pool_index >= stone_cube_pool_max ) {
					dirt_pool_index = 0;
				}
			} else if ( inv_cube.type == CUBE_TYPE.CUBE_GRASS ) {
				grass_cube_pool[grass_pool_index].SetActive(true);
				grass_cube_pool[grass_pool_index].transform.position = inv_cube.coordinates;
				grass_pool_index++;
				if ( grass_pool_index >= stone_cube_pool_max ) {
					grass_pool_index = 0;
				}
			} else if ( inv_cube.type == CUBE_TYPE.CUBE_RELIC ) {
				relics[inv_cube.varient].SetActive(true);
				relics[inv_cube.varient].transform.position = inv_cube.coordinates;
			}

		}


		foreach (Cube check_cube in cube_values) {
			if ( check_cube == null || Vector3.Distance(centered_position,check_cube.coordinates) >= distance_to_show_cube) {
				continue;
			}
			//stone cube
			if ( check_cube.type == CUBE_TYPE.CUBE_STONE ) {
				int varient = check_cube.varient;
				//activate est_pool cube
				check_cube.value = 0.5f;
				stone_cube_pool[varient][stone_pool_index[varient]].SetActive(true);
				stone_cube_pool[varient][stone_pool_index[varient]].transform.position = check_cube.coordinates;
				Cube_Piece current_stone_piece = stone_cube_pool[varient][stone_pool_index[varient]].GetComponent<Cube_Piece>();
				// The link lets code holding this pool object find the grid cube it now shows.
				current_stone_piece.attached_cube = check_cube;
				stone_pool_index[varient]++;
				if ( stone_pool_index[varient] >= stone_cube_pool_max ) {
					stone_pool_index[varient] = 0;
				}
			} else if ( check_cube.type == CUBE_TYPE.CUBE_DIRT ) {
				check_cube.value = 0.2f;
				dirt_cube_pool[dirt_pool_index].SetActive(true);
				dirt_cube_pool[dirt_pool_index].transform.position = check_cube.coordinates;
				Cube_Piece dirt_piece = dirt_cube_pool[dirt_pool_index].GetComponent<Cube_Piece>();
				dirt_piece.attached_cube = check_cube;
				dirt_pool_index++;
				if ( dirt_pool_index >= stone_cube_pool_max ) {
					dirt_pool_index = 0;
				}
			} else if ( check_cube.type == CUBE_TYPE.CUBE_GRASS ) {
				grass_cube_pool[grass_pool_index].SetActive(true);
				grass_cube_pool[grass_pool_index].transform.position = check_cube.coordinates;
				Cube_Piece grass_piece = grass_cube_pool[grass_pool_index].GetComponent<Cube_Piece>();
				grass_piece.attached_cube = check_cube;
				grass_pool_index++;
				if ( grass_pool_index >= stone_cube_pool_max ) {
					grass_pool_index = 0;
				}
			} else if ( check_cube.type == CUBE_TYPE.CUBE_RELIC ) {
				// Each relic variant has exactly one object, so relics use no pool index.
				relics[check_cube.varient].SetActive(true);
				relics[check_cube.varient].transform.position = check_cube.coordinates;
				relics[check_cube.varient].GetComponent<Cube_Piece>().attached_cube = check_cube;
			}
		}
	}
}
