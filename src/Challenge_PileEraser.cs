/*
 * Judges a stacking shot. A dropped eraser always fails. Once the current eraser has stopped, a
 * contact with a player-tagged object during its first stopped physics step fails the shot, except
 * on the first shot. The shot clears when the eraser has stopped, GetStockNum(0) is below zero and
 * no failure was recorded. mCheclFlg marks that the current shot's contact check has started and
 * is cleared on standby. mCheckTime keeps the physics time of that first step.
 */
using UnityEngine;

public class Challenge_PileEraser : MonoBehaviour
{

	private GameObject				mPlayerEraser;
	private bool 					mCheclFlg;
	private bool 					mFailedFlg;

	private bool					mFirstShotFlg = true;
	/// <summary>
	/// Physics time of the first stopped contact step; -1 before any check.
	/// </summary>
	private float					mCheckTime = -1f;


	// Update is called once per frame
	void Update () 
	{
		// The first stopped contact step of the game is never judged, so the initial placement
		// does not count as a failure.
		if( mCheclFlg )
		{
			mFirstShotFlg = false;
		}

		if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStandby() )
		{
			// Standby re-arms the contact check for the next shot.
			mCheclFlg = false;
		}

		#region 失敗判定
		//===================================================
		// 失敗判定
		//===================================================
		if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsDrop() )
		{
			Debug.Log( "プレイヤー落下" );
			Challenge_StageManager.Instance.SetGameFailed(true);
			// Clear is forced off alongside the failure so both flags do not end up set.
			Challenge_StageManager.Instance.SetGameClear(false);
		}
		#endregion

		#region クリア判定
		//===================================================
		// クリア判定
		//===================================================
		if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() )
		{
			Debug.Log( "クリアチェック" );

			// mFailedFlg keeps an earlier contact failure from being followed by a clear.
			if( Challenge_PlayerManager.Instance.GetStockNum( 0 ) < 0 &&
				mFailedFlg == false )
			{
				Debug.Log( "if (Challenge_PlayerManager.Instance.GetStockNum() < 0)" );
				Challenge_StageManager.Instance.SetGameClear(true);
			}
		}
		#endregion
	}

	void OnCollisionStay( Collision _collision )
	{
		if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() )
		{
			// OnCollisionStay runs once per contact, so several contacts can arrive in one step.
			// Comparing with mCheckTime lets all of them be judged. Example: contacts at fixedTime
			// 3.00 are all checked, and those at 3.02 are skipped.
			if( mCheclFlg == false || mCheckTime == Time.fixedTime )
			{
				Debug.Log( "失敗チェック" );

				#region 失敗判定
				//===================================================
				// 失敗判定
				//===================================================
				if( mFirstShotFlg == false &&
					_collision.transform.tag == Challenge_Data.TAG_PLAYER )
				{
					Debug.Log( "失敗" );
					mFailedFlg = true;
					Challenge_StageManager.Instance.SetGameFailed(true);
					Challenge_StageManager.Instance.SetGameClear(false);
				}
				#endregion
			}

			if( mCheclFlg == false )
			{
				// Recorded only for the first call, before mCheclFlg is set below.
				mCheckTime = Time.fixedTime;
			}
			mCheclFlg = true;
		}
	}
}
