/*
 * Turns the object each frame to face the way it moved since the previous frame; a still object
 * keeps its heading.
 */
using UnityEngine;

/// <summary>
/// 方向を制御するスクリプト
/// 進行方向へ向くとこれるように修正する
/// e.g 車など
/// </summary>
public class Challenge_DirControl : MonoBehaviour
{
	[SerializeField, Header("進行方向へ向く")]
	private bool FACING_DIR_TRAVEL = false;
	[SerializeField, Header("向き固定")]
	private bool ROT_FIXING = false;

	private Vector3 posPrev = new Vector3 ();
	private Vector3 posNow = new Vector3 ();


	void Start () 
	{
		posPrev = posNow = transform.position;
	}
	
	void Update () 
	{
		if(FACING_DIR_TRAVEL)
		{
			posPrev = posNow;
			posNow = transform.position;
			if(posPrev != posNow)
			{
				CalcManager.mCalcVector3.x = 0.0f;
				CalcManager.mCalcVector3.z = 0.0f;
				// Atan2 measures from +X toward +Z; negating it and adding 90 degrees gives yaw
				// from +Z, so moving +Z gives 0 and +X gives 90.
				CalcManager.mCalcVector3.y = Mathf.Atan2(posNow.z - posPrev.z , posNow.x - posPrev.x);
				transform.SetEulerAnglesY(-CalcManager.mCalcVector3.y * 57.29578f + 90 );
			}
		}
	}
}
