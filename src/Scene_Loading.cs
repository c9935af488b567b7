/*
 * Loads Scene_Main as soon as this object awakes.
 */
using UnityEngine;

public class Scene_Loading : MonoBehaviour {

	private void Awake () {
		Application.LoadLevel("Scene_Main");

		return;
	}
}
