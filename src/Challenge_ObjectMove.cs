/*
 * Counts target pieces that come to rest in clear areas and judges the shot. One instance with
 * MAIN_PROCESSING set is the judge, and the other areas write into its shared state through main:
 * the inObject list, clearFlg, mMissFlg and failedFlg. A piece registers with the first area that
 * sees it, is kept in main.inObject once, and is removed when it leaves any area. The judge's
 * Update waits until the current eraser is stopped, in standby, or dropped during a position
 * reset, and optionally until everything has stopped. It then reports failure on a miss, or a
 * clear when enough pieces are registered and no failed area was touched. Nothing in this class
 * resets mMissFlg or failedFlg.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_ObjectMove : MonoBehaviour
{

	#region オブジェクトを複数存在しなければならない。ユーザーから見えない場所に一緒に置いてください。
	//===================================================
	// オブジェクトを複数存在しなければならない。ユーザーから見えない場所に一緒に置いてください。
	//===================================================
	[SerializeField] private int 				PLURAL_NUIM;
						private int				pluralNum;
	#endregion


	#region メイン評価
	//===================================================
	// メイン評価
	//===================================================
	public bool 						MAIN_PROCESSING;
	/// <summary>
	/// Chooses a child area's role. CLEAR_AREA wins over MISS_AREA, and an area with neither set
	/// marks failedFlg.
	/// </summary>
	public bool 						CLEAR_AREA;
	public bool 						failedFlg;
	/// <summary>
	/// Judge instance whose list and flags every area writes into; every callback dereferences it.
	/// </summary>
	public Challenge_ObjectMove 		main;
	#endregion


	#region プレイヤーの角度確認
	//===================================================
	// プレイヤーの角度
	//===================================================
	public Vector3	CHECK_ROT_STANDARD;
	public Vector3	CHECK_ROT_RANGE;
	public bool		CHECK_ROT_X;
	public bool		CHECK_ROT_Y;
	public bool		CHECK_ROT_Z;
	#endregion


	#region プレイヤーのすべて止まったか確認を行うかどうか
	//===================================================
	// プレイヤーのすべて止まったか確認を行うかどうか
	//===================================================
	[SerializeField] private bool	NO_MISS;
	#endregion


	#region 範囲外に出たか
	//===================================================
	// 範囲外に出たか
	//===================================================
	[SerializeField] private bool	MISS_AREA;
	#endregion

	#region 全体が静止している状態が失敗かどうか
	//===================================================
	// 全体が静止している状態が失敗かどうか
	//===================================================
	[SerializeField] private bool	IS_STOP;
	#endregion



	public bool											clearFlg;
	public bool											mMissFlg;

	private bool										isCheck;
	private bool										clearAddFlg;
	/// <summary>
	/// Only the judge's list is used; each area reads and writes main.inObject.
	/// </summary>
	private List<GameObject>							inObject = new List<GameObject>();


	private void Awake()
	{
		pluralNum = 0;
	}

	#region アップデート
	//===================================================
	// アップデート
	//===================================================
	public void Update()
	{
		if( MAIN_PROCESSING == true )
		{

			// The dropped case counts only while the stage manager reports a player position
			// reset.
			if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() == true ||
				Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStandby() == true ||
				( 
					Challenge_StageManager.Instance.IsPlayerResetPos() == true &&
					Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsDrop() == true 
				)
			  )
			{
				// With IS_STOP false the IsAllStop wait is skipped and the judgement happens as
				// soon as the eraser condition holds.
				if( Challenge_StageManager.Instance.IsAllStop( false ) == true ||
					IS_STOP == false )
				{
					#region 失敗判定
					//===================================================
					// 失敗判定
					//===================================================
					if( mMissFlg == true )
					{
						// A miss is checked before the clear, so a miss wins when both would apply
						// in the same frame.
						Challenge_StageManager.Instance.SetGameFailed( true );
					}
					#endregion


					#region クリア判定
					//===================================================
					// クリア判定
					//===================================================
					else if( failedFlg == false )
					{
						// Example: with PLURAL_NUIM 3, two registered pieces give no result, and a
						// third registration reports the clear. The count includes pieces
						// registered by areas of any role.
						if( inObject.Count >= PLURAL_NUIM )		
						{

							Challenge_StageManager.Instance.SetGameClear( true );
						}
					}
					#endregion
				}
			}
		}
	}
	#endregion


	#region 物体にヒットした場合
	//===================================================
	// 物体にヒットした場合
	//===================================================
	void OnTriggerStay( Collider other )
	{

		// The piece is identified by the collider's parent, which must exist. Because the list is
		// shared, a piece already registered by one area is ignored by every other area until it
		// leaves.
		if( other.transform.parent.tag == Challenge_Data.TAG_TARGET &&
			CheckSameObj( other.transform.parent.gameObject ) == false )
		{
			// Miss and other areas add to main's shared list here; a clear area adds the piece
			// only after the angle checks pass, so a piece at the wrong angle does not count.
			if( CLEAR_AREA == false )
			{
				main.inObject.Add( other.transform.parent.gameObject );
			}

			if( CLEAR_AREA == true )
			{

				#region 判定領域の確認
				//===================================================
				// 判定領域の確認
				//===================================================

				#region X軸が判定に使用するか
				//===================================================
				// X軸が判定に使用するか
				//===================================================
				if( CHECK_ROT_X == true )
				{

					#region X軸の判定
					//===================================================
					// X軸の判定
					//===================================================
					if( CalcManager.ChackRange( other.transform.parent.GetNegativeNumberRotation().x,
															   CHECK_ROT_STANDARD.x, CHECK_ROT_RANGE.x ) == false )
					{
						// Returning leaves the piece unregistered, so its angle is checked again
						// on the next physics step.
						return;
					}
					#endregion
				}
				#endregion

				#region Y軸が判定に使用するか
				//===================================================
				// Y軸が判定に使用するか
				//===================================================
				if( CHECK_ROT_Y == true )
				{

					#region Y軸の判定
					//===================================================
					// Y軸の判定
					//===================================================
					if( CalcManager.ChackRange( other.transform.parent.GetNegativeNumberRotation().y,
															   CHECK_ROT_STANDARD.y, CHECK_ROT_RANGE.y ) == false )
					{
						return;
					}
					#endregion
				}
				#endregion

				#region Z軸が判定に使用するか
				//===================================================
				// Z軸が判定に使用するか
				//===================================================
				if( CHECK_ROT_Z == true )
				{

					#region Z軸の判定
					//===================================================
					// Z軸の判定
					//===================================================
					if( CalcManager.ChackRange( other.transform.parent.GetNegativeNumberRotation().z,
															   CHECK_ROT_STANDARD.z, CHECK_ROT_RANGE.z ) == false )
					{
						return;
					}
					#endregion
				}
				#endregion
				#endregion
				
							
	

				#region 処理成功
				//===================================================
				// 処理成功
				//===================================================
				main.inObject.Add( other.transform.parent.gameObject );
				// Set only when a clear area registers a piece; the judge's clear test itself
				// reads inObject.Count.
				main.clearFlg = true;
				main.clearAddFlg = false;
				#endregion
			}
			else if( MISS_AREA == true )
			{
				// Set only on a piece's first registration, since later stays are filtered out by
				// CheckSameObj.
				main.mMissFlg = true;
			}
			else
			{
				

				#region 処理失敗
				//===================================================
				// 処理失敗
				//===================================================
				main.failedFlg = true;
				#endregion

			}
		}
	}
	#endregion

	/// <summary>
	/// Removes the piece from the shared list when it leaves any area, even if it is still inside
	/// another one.
	/// </summary>
	void OnTriggerExit( Collider other )
	{
		#region 複数オブジェクト数登録からオブジェクトを削除
		//===================================================
		// 複数オブジェクト数登録からオブジェクトを削除
		//===================================================
		if( other.transform.parent.tag == Challenge_Data.TAG_TARGET &&
			CheckSameObj( other.transform.parent.gameObject ) == true )
		{
			main.inObject.Remove( other.transform.parent.gameObject );
		}
		#endregion
	}

	#region 同じオブジェクトが存在するか
	//===================================================
	// 同じオブジェクトが存在するか
	//===================================================
	public bool CheckSameObj( GameObject _obj )
	{
		// Looks in the judge's list, not this area's own list.
		for( int j = 0; j < main.inObject.Count; ++j )
		{
			if( main.inObject[ j ] == _obj )
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
