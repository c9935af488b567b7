/*
 * Adds DEPTH to this object's material render queue on Awake and stores the resulting queue in
 * RENDER_QUEUE.
 */
using UnityEngine;

public class Material_Depth : MonoBehaviour
{
	[SerializeField]
	private int		DEPTH;
	[SerializeField]
	private int		RENDER_QUEUE;

	void Awake()
	{
		gameObject.renderer.material.renderQueue += DEPTH;
		RENDER_QUEUE = gameObject.renderer.material.renderQueue;
	}
}
