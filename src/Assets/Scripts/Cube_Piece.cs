/*
 * Links a scene object to the Cube grid entry it currently displays.
 */
using UnityEngine;

public class Cube_Piece : MonoBehaviour {

	//public vars---------------
	public Cube attached_cube;
}
