/*
 * Orbits the camera around centre_object, or the world origin when it is unset, at rotation_speed
 * degrees per second scaled by InputManager's rotation axis. Each frame it rotates about the
 * centre's position from the previous frame, then moves by however far the centre has moved since
 * then, and keeps facing the centre.
 */
using UnityEngine;

public class CenteredCamera : MonoBehaviour {

	public Transform centre_object;

	public float rotation_speed = 45.0f;
	private float distance_from_object;
	private Vector3 prev_position;

	void Start () {
		if ( centre_object == null ) {
			distance_from_object = transform.position.magnitude;
			prev_position = Vector3.zero;
		} else {
			distance_from_object = (transform.position - centre_object.position).magnitude;
			prev_position = centre_object.position;
		}
	}
	
	void Update () {
		float target_point_rotation = InputManager.GetRotationAxis ();
		Vector3 _centre;
		if ( centre_object == null ) {
			_centre = Vector3.zero;
			prev_position = Vector3.zero;
		} else {
			_centre = prev_position;
			prev_position = centre_object.position;
		}

		if (target_point_rotation != 0) {
			transform.RotateAround(_centre,Vector3.up,(target_point_rotation*rotation_speed)*Time.deltaTime);	
		}
		float curr_dist_from_target = (transform.position - prev_position).magnitude;
		// The follow shift is applied only when the current distance differs from the one measured
		// in Start.
		if (distance_from_object != curr_dist_from_target ) {
			transform.position += prev_position - _centre;
		}
		transform.LookAt (centre_object);

	}
}
