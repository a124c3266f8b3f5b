/*
 * Static helpers that turn held keys into -1, 0 or +1 axis values, where opposite keys cancel to
 * 0. They also pass through the mouse scroll delta and raycast from a camera through the cursor,
 * keeping no state between calls.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	public static float GetXAxis() {
		float output = 0;
		if ( Input.GetKey(KeyCode.A) ) {
			output -= 1.0f;
		}
		if ( Input.GetKey(KeyCode.D) ) {
			output += 1.0f;
		}
		return output;
	}

	public static float GetZAxis() {
		float output = 0;
		if ( Input.GetKey(KeyCode.W) ) {
			output += 1.0f;
		}
		if ( Input.GetKey(KeyCode.S) ) {
			output -= 1.0f;
		}
		return output;
	}

	public static float GetRotationAxis() {
		float output = 0;
		if ( Input.GetKey(KeyCode.Q) ) {
			output += 1.0f;
		}
		if ( Input.GetKey(KeyCode.E) ) {
			output -= 1.0f;
		}
		return output;
	}

	public static float GetJumpAxis() {
		return Input.GetKey (KeyCode.Space) ? 1 : 0;
	}

	public static float GetScrollWheel() {
		return Input.mouseScrollDelta.y;
	}

	public static GameObject GetObjectFromMouseRay( Camera check_camera ) {
		GameObject target_object = null;
		Ray ray = check_camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Returns the GameObject of the nearest collider hit, or null when the ray hits nothing.
		if ( Physics.Raycast( ray, out hit) ) {
			target_object = hit.collider.gameObject;
		}
		return target_object;
	}


}
