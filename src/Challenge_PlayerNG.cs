/*
 * Reports a failed attempt through SetGameOnceFailed when a player eraser touches this object.
 * IS_NOW_TURN_PLAYER ignores contacts from any eraser other than the one GetMyEraser(-1) returns.
 * STOP_CHECK_FLG limits failures to a stopped eraser, checked on entry and on every stay. Without
 * it, only the first contact fails. Trigger callbacks read the tag of the collider's parent, and
 * collision callbacks read the colliding object's own tag.
 */
using UnityEngine;

public class Challenge_PlayerNG : MonoBehaviour
{

	#region 消しゴムが停止しているか確認するかどうか
	//===================================================
	// 消しゴムが停止しているか確認するかどうか
	//===================================================
	public bool STOP_CHECK_FLG;
	#endregion


	#region 現在のプレイヤーのみ判定
	//===================================================
	// 現在のプレイヤーのみ判定
	//===================================================
	[Header("現在のプレイヤーのみ判定")]
		[SerializeField] private bool	IS_NOW_TURN_PLAYER = true;
	#endregion


	// Update is called once per frame
	public void Update ()
	{
	}
	

	#region
	//===================================================
	// 判定
	//===================================================
	void OnTriggerEnter( Collider other )
	{
		// Looks up the eraser for the contacting object and compares it with the current turn's
		// eraser.
		if( IS_NOW_TURN_PLAYER == true &&
			Challenge_PlayerManager.Instance.GetMyEraser( -1 ) != 
			Challenge_PlayerManager.Instance.GetMyEraser( other.gameObject ) )
		{
			return;
		}


		#region 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		// 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		if( STOP_CHECK_FLG == true )
		{
			// The stop test reads the current turn's eraser, not the contacting piece.
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
				Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() == true )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
		#endregion

		else
		{
			// Without the stop check only entry fails; OnTriggerStay does nothing in this case.
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
	}

	void OnTriggerStay( Collider other )
	{
		// Same turn filter as on entry, applied on every physics step of contact.
		if( IS_NOW_TURN_PLAYER == true &&
			Challenge_PlayerManager.Instance.GetMyEraser( -1 ) != 
			Challenge_PlayerManager.Instance.GetMyEraser( other.gameObject ) )
		{
			return;
		}

		#region 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		// 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		if( STOP_CHECK_FLG == true )
		{
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
				Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() == true )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
		#endregion
	}


	void OnTriggerExit( Collider other )
	{
	}

	void OnCollisionEnter( Collision _col )
	{

		if( IS_NOW_TURN_PLAYER == true &&
			Challenge_PlayerManager.Instance.GetMyEraser( -1 ) != 
			Challenge_PlayerManager.Instance.GetMyEraser( _col.gameObject ) )
		{
			return;
		}

		#region 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		// 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		if( STOP_CHECK_FLG == true )
		{
			// Unlike the trigger path, this reads IsStop from the colliding object's own
			// Challenge_Player.
			if( _col.transform.tag == Challenge_Data.TAG_PLAYER &&
				_col.transform.GetComponent<Challenge_Player>().IsStop() == true )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
		#endregion

		else
		{
			if( _col.transform.tag == Challenge_Data.TAG_PLAYER )
			{
				Debug.Log( "if(_col.transform.tag == Scene_Challenge.TAG_PLAYER) : " + _col.gameObject.name );
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
	}

	/// <summary>
	/// This callback has no IS_NOW_TURN_PLAYER filter, so any stopped player-tagged object in
	/// contact reports the failure.
	/// </summary>
	void OnCollisionStay( Collision _col )
	{
		#region 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		// 消しゴムが停止している間の判定かを確認する場合
		//===================================================
		if( STOP_CHECK_FLG == true )
		{
			if( _col.transform.tag == Challenge_Data.TAG_PLAYER &&
				_col.transform.GetComponent<Challenge_Player>().IsStop() == true )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
		#endregion
	}

	void OnCollisionExit( Collision _col )
	{

	}
	#endregion
}
