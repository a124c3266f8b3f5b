using UnityEngine;

public class LoadSceneOnAnyButton : MonoBehaviour {

	//public vars-----
	public string scene_to_load;

	float cool_down = 1; //is just something to prevent accidental click/button presses

	/// <summary>
	/// Input is ignored for the first second. Escape is checked first because it also counts as
	/// anyKey.
	/// </summary>
	void Update () {
		if ( cool_down <= 0 ) {
			if ( Input.GetKey (KeyCode.Escape) ) {
				Application.Quit();
			}
			else if (Input.anyKey) {
				Application.LoadLevel (scene_to_load);
			}
		} else {
			cool_down -= Time.deltaTime;
		}
	}
}
