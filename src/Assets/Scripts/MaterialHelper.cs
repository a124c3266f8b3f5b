/*
 * Caches this renderer's material in Start, then sets its _BlendValue shader float whenever asked.
 */
using UnityEngine;

public class MaterialHelper : MonoBehaviour {

	//references
	private Material att_material;



	void Start () {
		att_material = GetComponent<Renderer> ().material;
	}

	public void UpdateMaterial (float current_blend) {
		att_material.SetFloat ("_BlendValue",current_blend);
	}
}
