/*
 * Each frame, sets three exposed AudioMixer volumes in decibels from GameManager state. In the
 * underworld, only the underworld track is at 0 dB. Otherwise that track sits at -80 dB and the
 * morning and night tracks crossfade by cur_sun_value/max_sun_value, pulled further toward -80 dB
 * during the warm-up after Start.
 */
using UnityEngine;
using UnityEngine.Audio;


public class MainSceneMusicManager : MonoBehaviour {

	//references
	public AudioSource att_track_1;
	public AudioSource att_track_2;
	public AudioSource att_track_3;
	public AudioMixer jukebox;
	GameManager sce_gm;

	//timers
	public float audio_warm_up_time = 2.0f;
	float cur_audio_warm_up_time = 2.0f;



	void Start () {
		sce_gm = FindObjectOfType<GameManager> ();
		cur_audio_warm_up_time = audio_warm_up_time;
		UpdateLevels ();
	}


	private void UpdateLevels () {
		if ( sce_gm.in_under_world ) {
			jukebox.SetFloat ("track_underworld", 0.0f);
			jukebox.SetFloat ("track_start_morn", -80.0f);
			jukebox.SetFloat ("track_start_night", -80.0f);
		} else {
			jukebox.SetFloat ("track_underworld", -80.0f);
			float time_of_day = sce_gm.cur_sun_value / sce_gm.max_sun_value;
			if ( cur_audio_warm_up_time > 0 ) {
				// For example, a ratio of 0.5 gives -40 dB for each track; with half the warm-up
				// left, this becomes Lerp(-40, -80, 0.5) = -60 dB.
				jukebox.SetFloat ("track_start_morn",Mathf.Lerp (Mathf.Lerp (0.0f,-80.0f,1-time_of_day),-80,cur_audio_warm_up_time / audio_warm_up_time));
				jukebox.SetFloat ("track_start_night",Mathf.Lerp (Mathf.Lerp (0.0f,-80.0f,time_of_day),-80, cur_audio_warm_up_time / audio_warm_up_time));
				cur_audio_warm_up_time -= Time.deltaTime;
			}else {
				jukebox.SetFloat ("track_start_morn",Mathf.Lerp (0.0f,-80.0f,1-time_of_day));
				jukebox.SetFloat ("track_start_night",Mathf.Lerp (0.0f,-80.0f,time_of_day));
			}
		}
	}

	void SyncTime () {
	}

	void Update () {
		UpdateLevels ();
	}
}
