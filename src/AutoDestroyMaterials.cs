/*
 * When the object is destroyed, destroys each material instance of its Renderer, if it has a
 * Renderer.
 */
using UnityEngine;

public class AutoDestroyMaterials : MonoBehaviour {
	[System.NonSerialized]
	public bool IsRoot = true;

	void OnDestroy () {
		var targetRenderer = GetComponent<Renderer> ();
		if (targetRenderer != null && targetRenderer.materials != null) {
			foreach (var material in targetRenderer.materials) {
				DestroyImmediate (material);
			}
		}
	}
}
