/*
 * Spins this object's rigidbody at ROT_SPEED once START_DERAY seconds have built up. It holds the
 * spin at zero while waiting for game start when START_WAIT is set, and after the stage is cleared
 * or failed. The timer only advances on frames that are not held.
 */
using UnityEngine;

public class Challenge_Rot : MonoBehaviour
{

	#region 回転速度
	//===================================================
	// 回転速度
	//===================================================
	public Vector3 		ROT_SPEED;
	#endregion

	#region 動き始めの開始時間
	//===================================================
	// 動き始めの開始時間
	//===================================================
	[SerializeField] private float 		START_DERAY;
				private float 			mTime;
	#endregion


	#region 開始処理があるかどうか
	//===================================================
	// 開始処理があるかどうか
	//===================================================
	[SerializeField] private bool		START_WAIT;
				private bool			isStart;
	#endregion

#region 重心
	/// <summary>
	/// Zero in local space, so Start places the centre of mass at the object's own origin.
	/// </summary>
	private Vector3 mCenterOfMass = Vector3.zero;
#endregion

	void Start()
	{
		rigidbody.centerOfMass = mCenterOfMass;
		}

	void Update()
	{

		#region 回転処理
		//===================================================
		// 回転処理
		//===================================================
		if( START_WAIT == true && 
			Challenge_PlayerManager.Instance.GetGameStartFlg() == false ||
			Challenge_StageManager.Instance.IsGameFailed() == true ||
			Challenge_StageManager.Instance.IsGameClear() == true )
		{
			// && binds tighter than ||, so START_WAIT only gates the game-start test, while a
			// cleared or failed stage stops rotation in every case.
			rigidbody.angularVelocity = CalcManager.mVector3Zero;
			return;
		}


		#region タイマー処理
		//===================================================
		// タイマー処理
		//===================================================
		mTime += Time.deltaTime;
		#endregion


		#region 開始判定
		//===================================================
		// 開始判定
		//===================================================
		if( mTime >= START_DERAY )
		{
			if( isStart == false )
			{
				isStart = true;
				// The torque is applied once; from this frame on the angular velocity is also set
				// directly to ROT_SPEED every frame.
				rigidbody.AddTorque( ROT_SPEED.x, ROT_SPEED.y, ROT_SPEED.z );
			}



			rigidbody.angularVelocity = ROT_SPEED;
		}
		#endregion
		#endregion
	}

}
