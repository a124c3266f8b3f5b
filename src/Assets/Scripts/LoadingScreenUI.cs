using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// this scripts handles the loading screen. It also opens up all the UI
/// </summary>

public class LoadingScreenUI : MonoBehaviour {

	LevelGenerator sce_lg;

	//public vars---
	public Image[] fading_images;
	Color[] orig_fading_image_color;
	public GameObject[] Get_rid_these_thing_like_now;
	public float time_to_fade = 2.0F;
	public float cur_time_to_fade = 2.0F; //remaining time until fade completion

	//initializing functions
	void Start () {
		cur_time_to_fade = time_to_fade;
		sce_lg = FindObjectOfType<LevelGenerator>();
		// Original colours are cached so the fade only changes alpha.
		orig_fading_image_color = new Color[fading_images.Length];
		for ( int i = 0; i < fading_images.Length; i++ ) {
			orig_fading_image_color[i] = fading_images[i].color;
		}
	}//-----------------------

	//public functions -------
	void Update () {
		//fading out section when level has been generated
		if (sce_lg.finished_generating) {
			for ( int i = 0; i < Get_rid_these_thing_like_now.Length; i++ ) {
				Get_rid_these_thing_like_now[i].SetActive(false);
			}
			for (int i = 0; i < fading_images.Length; i++ ) {
				// Alpha is remaining over total time: with 2 s it is 1 at first and 0.5 after one
				// second.
				Color curr_color = new Color (orig_fading_image_color[i].r,orig_fading_image_color[i].g,orig_fading_image_color[i].b, cur_time_to_fade / time_to_fade);
				fading_images[i].color = curr_color;
			}

			// Alpha is set before this check, so the last frame drawn uses a value at or below
			// zero.
			if ( cur_time_to_fade <= 0 ) {
				gameObject.SetActive(false);
				return;
			} else {
				cur_time_to_fade -= Time.deltaTime;
			}
		}
	}//--------------------
}
