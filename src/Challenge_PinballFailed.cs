/*
 * Fails the game when the player's eraser enters this trigger after having left it, or stops while
 * inside it. Instances with RESET_PROCESS set instead disarm mResetProcess when anything enters
 * them. The disarmed area is armed again when the eraser next exits it.
 */
using UnityEngine;

public class Challenge_PinballFailed : MonoBehaviour
{

	#region リセット判定があるかどうか
	//===================================================
	// リセット判定があるかどうか
	//===================================================
	[SerializeField] private bool RESET_PROCESS;
	/// <summary>
	/// The judging area whose entry check a reset instance disarms; only used when RESET_PROCESS is
	/// set.
	/// </summary>
	[SerializeField] private  Challenge_PinballFailed mResetProcess;
	#endregion

	#region 判定有効フラグ
	//===================================================
	// 判定有効フラグ
	//===================================================
	private bool mEffectFlg;
	#endregion

	void OnTriggerEnter( Collider other )
	{
		Debug.Log( "OnTriggerEnter" );

		if( RESET_PROCESS == true )
		{
			// Any collider entering a reset area disarms the entry check, not only player pieces.
			mResetProcess.mEffectFlg = false;
		}
		else
		{
			#region 消しゴムが入った場合
			//===================================================
			// 消しゴムが入った場合
			//===================================================
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
				mEffectFlg == true )
			{
				// Entry fails only while armed, meaning the eraser has left this area at least
				// once since the last reset.
				Challenge_StageManager.Instance.SetGameFailed( true );
			}
			#endregion
		}
	}

	void OnTriggerStay( Collider other )
	{
		#region リセット判定があるかどうか
		//===================================================
		// リセット判定があるかどうか
		//===================================================
		if( RESET_PROCESS == true )
		{
			return;
		}
		#endregion

		#region 消しゴムが入った場合
		//===================================================
		// 消しゴムが入った場合
		//===================================================
		if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
		{

			#region 消しゴムが静止しているか確認
			//===================================================
			// 消しゴムが静止しているか確認
			//===================================================
			if( other.transform.parent.GetComponent<Challenge_Player>().IsStop() == true )
			{
				// Stopping inside fails regardless of the armed state.
				Challenge_StageManager.Instance.SetGameFailed( true );
			}
			#endregion
		}
		#endregion
	}

	void OnTriggerExit( Collider other )
	{
		#region 消しゴムが出た場合
		//===================================================
		// 消しゴムが出た場合
		//===================================================
		if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
		{
			// Arms the entry check; mEffectFlg starts false, so the eraser has to leave once
			// first.
			mEffectFlg = true;
		}
		#endregion
	}
}
