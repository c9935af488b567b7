/*
 * In Awake, moves this object by a random offset on x and z within plus or minus RANDOM_RANGE,
 * leaving its height unchanged.
 */
using UnityEngine;

public class Challenge_PosRandom : MonoBehaviour
{
	#region ランダムな範囲
	//===================================================
	// ランダムな範囲
	//===================================================
	[SerializeField]
		private Vector2		RANDOM_RANGE;
	#endregion

	// Use this for initialization
	void Awake ()
	{
		#region ランダムに座標を設定
		//===================================================
		// ランダムに座標を設定
		//===================================================
		CalcManager.mCalcVector3.x = Random.Range( -RANDOM_RANGE.x, RANDOM_RANGE.x );
		// RANDOM_RANGE.y sets the z spread. Example: a range of (2, 1) gives an x offset in [-2,
		// 2] and a z offset in [-1, 1]. All three components of the shared CalcManager vector are
		// set before it is added.
		CalcManager.mCalcVector3.z = Random.Range( -RANDOM_RANGE.y, RANDOM_RANGE.y );
		CalcManager.mCalcVector3.y = 0;

		transform.position += CalcManager.mCalcVector3;
		#endregion
	}
}
