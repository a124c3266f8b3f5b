/*
 * Runs a sun clock. Once level generation has finished, shovel_obtained is set and in_under_world
 * is not, cur_sun_value falls one unit per second and a smoothed copy follows it. The ratio of the
 * smoothed value to max_sun_value sets both the blend sent to every MaterialHelper found at Start
 * and the sun's z angle. AddSunValue raises the clock with no upper cap.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	//public vars-------------
	public Transform TheSun;
	public float sun_min_angle = 35;
	public float sun_max_angle = 135;
	public float cur_sun_value = 120;
	public float max_sun_value = 60;


	private MaterialHelper[] blend_helpers;
	private float smoothed_cur_sun_value;
	private float smoothing_velocity;

	//public vars----------
	public LevelGenerator sce_level_gen;

	public bool shovel_obtained;
	public bool in_under_world;

	//initializing functions-----
	//--------------------
	void Start () {
		if ( sce_level_gen == null ) {
			sce_level_gen = FindObjectOfType<LevelGenerator>();
		}
		// Start replaces any inspector value, so the clock always begins full.
		cur_sun_value = max_sun_value;
		smoothed_cur_sun_value = max_sun_value;
		blend_helpers = FindObjectsOfType<MaterialHelper>();
		UnityEngine.Random.seed = 61;
	}//-------------------

	//public functions ----
	void Update () {
		if ( sce_level_gen.finished_generating && shovel_obtained && !in_under_world) {
			cur_sun_value -= Time.deltaTime;
			smoothed_cur_sun_value = Mathf.SmoothDamp(smoothed_cur_sun_value,cur_sun_value,ref smoothing_velocity,0.1f);
		}

		//update cube blends
		foreach (MaterialHelper m in blend_helpers) {
			m.UpdateMaterial(1-smoothed_cur_sun_value/max_sun_value);
		}

		//rotate the sun
		Quaternion sun_angle = TheSun.transform.localRotation;
		// For example, with min 35 and max 135, a ratio of 0.5 gives 85 degrees and a blend of
		// 0.5, while a ratio of 0 gives 35 degrees and a blend of 1.
		sun_angle.eulerAngles = new Vector3(0,0,sun_min_angle + (sun_max_angle - sun_min_angle) * (smoothed_cur_sun_value/max_sun_value));
		TheSun.transform.localRotation = sun_angle;
	}//----------------

	public void AddSunValue(float added_value) {
		cur_sun_value += added_value;
		return;
	}//------------------

}
