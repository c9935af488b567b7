/*
 * Judges the outcome of a shot from where the player's eraser comes to rest. One instance with
 * MAIN_PROCESSING set is the judge, and the other instances are child areas that write flags onto
 * the shared mMain instance from their trigger and collision callbacks. A clear area writes
 * mClearFlg, a miss area writes mMissFlg, and any other area writes mFailedFlg. Each physics step
 * the children first reset their flag on mMain in FixedUpdate, and the callbacks then set it again
 * while contact lasts. The main instance's Update reads those flags once the current eraser has
 * stopped and reports clear or failure to the stage manager, counting clears in the static
 * mPluralNum.
 */
using UnityEngine;

public class Challenge_LimitationArea : MonoBehaviour
{

	#region オブジェクトを複数存在しなければならない。ユーザーから見えない場所に一緒に置いてください。
	//===================================================
	// 複数数字
	//===================================================
	[SerializeField] private int				PLURAL_NUIM;
						 /// <summary>
						 /// Static, so a single counter is shared by every instance of this class.
						 /// Each Awake sets it to zero, so it starts at zero once all areas have
						 /// woken.
						 /// </summary>
						 private static int		mPluralNum;
	#endregion


	#region メイン処理
	//===================================================
	// メイン処理
	//===================================================
	public bool MAIN_PROCESSING;
	/// <summary>
	/// Picks a child area's role. CLEAR_AREA wins over MISS_AREA, and an area with neither set
	/// counts as a failed area, both in the callbacks and in FixedUpdate.
	/// </summary>
	public bool CLEAR_AREA;

	/// <summary>
	/// Read only by the main instance. It blocks a clear even when mClearFlg is also set during the
	/// same step.
	/// </summary>
	public bool 					mFailedFlg;
	public bool 					mClearFlg;
	/// <summary>
	/// Instance that receives all flags and the player reference. FixedUpdate dereferences it on
	/// every non-main instance, and every callback dereferences it whatever the role.
	/// </summary>
	public Challenge_LimitationArea mMain;

	/// <summary>
	/// Set by areas through SetPlayer on the main instance; this class only returns it through
	/// GetPlayer.
	/// </summary>
	private Challenge_Player		mPlayer;
	#endregion


	#region プレイヤーの角度確認
	//===================================================
	// プレイヤーの角度
	//===================================================
	public Vector3	CHECK_ROT_STANDARD;
	/// <summary>
	/// Allowed deviation per axis, passed with CHECK_ROT_STANDARD to CalcManager.ChackRange. Only
	/// the axes whose CHECK_ROT_X/Y/Z flag is true are compared.
	/// </summary>
	public Vector3	CHECK_ROT_RANGE;
	public bool		CHECK_ROT_X;
	public bool		CHECK_ROT_Y;
	public bool		CHECK_ROT_Z;
	#endregion


	/// <summary>
	/// Keeps one main instance from adding to mPluralNum more than once. Nothing in this class sets
	/// it back to false, so each main instance counts at most one clear.
	/// </summary>
	private bool 	mClearAddFlg;


	#region 爆散した消しゴムの処理
	//===================================================
	// 爆散処理
	//===================================================
	[SerializeField] private bool NO_MISS;
	#endregion


	#region 爆散した消しゴムの処理
	//===================================================
	// 爆散処理
	//===================================================
	[SerializeField] private bool	NO_MISS_MULTI;
	#endregion


	#region ミスエリア
	//===================================================
	// ミスエリア
	//===================================================
	[SerializeField] private bool MISS_AREA;
	public bool mMissFlg;
	#endregion


	#region オブジェクト単品
	//===================================================
	// オブジェクト単品
	//===================================================
	[SerializeField] private bool 	ONLY_OBJECT;
	/// <summary>
	/// Becomes true once the piece recorded in mInObject leaves this trigger. After that, with
	/// ONLY_OBJECT set, any further player piece staying inside fails the game.
	/// </summary>
	private bool 					mOnlyCheck;
	private GameObject 				mInObject;
	#endregion


	private void Awake()
	{
		mPluralNum = 0;
	}

	public void SetPlayer( Challenge_Player _player )
	{
		mPlayer = _player;
	}

	public Challenge_Player GetPlayer()
	{
		return mPlayer;
	}

	/// <summary>
	/// Only the main instance judges. The clear and miss branches wait for the current eraser to
	/// stop, while the two drop checks below run every frame.
	/// </summary>
	public void Update()
	{
		if( MAIN_PROCESSING == true )
		{
			#region クリア判定
			//===================================================
			// クリア判定
			//===================================================
			if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() == true )
			{
				// A clear needs a clear area touched in the latest physics step and no failed area
				// touched. The miss branch is checked only when that clear condition does not
				// hold.
				if( mClearFlg == true &&
					mFailedFlg == false )
				{
					#region クリアフラグ
					//===================================================
					// クリアフラグ
					//===================================================
					if( mClearAddFlg == false )
					{
						// Example: with PLURAL_NUIM = 2, the first main instance to clear raises
						// mPluralNum to 1 and nothing happens. A second main instance raises it to
						// 2, which reports the clear. A PLURAL_NUIM of 0 or 1 clears on the first
						// counted clear.
						mPluralNum += 1;
						mClearAddFlg = true;
					}
					#endregion

					#region 複数オブジェクトクリア判定
					//===================================================
					// 複数オブジェクトクリア判定
					//===================================================
					if( mPluralNum >= PLURAL_NUIM )
					{
						Challenge_StageManager.Instance.SetGameClear( true );
					}
					#endregion
				}
				else if( mMissFlg == true )
				{
					// Reached only while stopped, touching a miss area, and not meeting the clear
					// condition.
					Challenge_StageManager.Instance.SetGameFailed( true );
				}
			}
			#endregion

			#region 失敗判定（消しゴムが爆散したとき）
			//===================================================
			// 失敗判定（消しゴムが爆散したとき）
			//===================================================
			if( NO_MISS == true )
			{
				// With NO_MISS, a dropped current eraser fails the game at once, whether or not it
				// has stopped.
				if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsDrop() == true )
				{
					Challenge_StageManager.Instance.SetGameFailed( true );
				}
			}
			#endregion

			#region 失敗判定（複数オブジェクトのとき）
			//===================================================
			// 失敗判定（複数オブジェクトのとき）
			//===================================================
			if( NO_MISS_MULTI == true )
			{
				// Checked both when the eraser drops and when it has stopped.
				if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsDrop() == true ||
					Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStopAfter() == true )
				{
					// Fails only when the remaining shots cannot reach the target. Example:
					// PLURAL_NUIM 3, mPluralNum 1, stock 0 gives 1 + 0 + 1 = 2 < 3, so it fails;
					// with stock 1 it gives 3, which is not below 3, so play continues. Infinite
					// stock never fails here.
					if( Challenge_PlayerManager.Instance.IsStockInfinity() == false &&
						mPluralNum + Challenge_PlayerManager.Instance.GetStockNum( 0 ) + 1 < PLURAL_NUIM )
					{
						Challenge_StageManager.Instance.SetGameFailed( true );
					}
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Child areas clear their flag on mMain every physics step, and the trigger callbacks set it
	/// again while the piece stays inside.
	/// </summary>
	void FixedUpdate()
	{
		// The main instance resets nothing. Each child resets only the one flag that matches its
		// role, so several children of the same role all clear the same flag on mMain.
		if( MAIN_PROCESSING == false )
		{

			#region クリアフラグの初期化
			//===================================================
			// クリアフラグの初期化
			//===================================================
			if( CLEAR_AREA == true )
			{
				mMain.mClearFlg = false;
			}
			#endregion

			#region ミスフラグの初期化
			//===================================================
			// ミスフラグの初期化
			//===================================================
			else if( MISS_AREA == true )
			{
				mMain.mMissFlg = false;
			}
			#endregion

			#region 失敗フラグの初期化
			//===================================================
			// 失敗フラグの初期化
			//===================================================
			else
			{
				mMain.mFailedFlg = false;
			}
			#endregion
		}
	}

	/// <summary>
	/// Handles two layouts: a player piece whose collider sits on a child of the tagged object, and
	/// a collider that is itself on the tagged object. The same collider can match both blocks.
	/// </summary>
	void OnTriggerStay( Collider other )
	{

		#region オブジェクト単品
		//===================================================
		// オブジェクト単品
		//===================================================
		if( other.transform.parent != null &&
			other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
		{
			// mInObject is non-null after the first stay. Once mOnlyCheck is set, any player piece
			// staying here fails the game, including the first piece coming back.
			if( ONLY_OBJECT == true )
			{
				if( mOnlyCheck == true &&
					mInObject != null )
				{
					Challenge_StageManager.Instance.SetGameFailed( true );
				}
			}

			// Overwritten on every stay with the latest piece, so OnTriggerExit only arms
			// mOnlyCheck when that latest piece leaves.
			mInObject = other.transform.parent.gameObject;

			// Passes whatever GetComponent finds on the tagged parent, which may be null if it has
			// no Challenge_Player.
			mMain.SetPlayer( other.transform.parent.GetComponent<Challenge_Player>() );
			
			// A failed angle check returns early, so mClearFlg stays false for this step after the
			// FixedUpdate reset and the piece does not count. The return also skips the second
			// block below for this collider.
			if( CLEAR_AREA == true )
			{
				#region 角度判定（Ｘ座標）
				//===================================================
				// 角度判定（Ｘ座標）
				//===================================================
				if( CHECK_ROT_X == true )
				{
					// Compares one rotation component of the tagged parent with the configured
					// standard and range.
					if( CalcManager.ChackRange( other.transform.parent.GetNegativeNumberRotation().x, CHECK_ROT_STANDARD.x, CHECK_ROT_RANGE.x ) == false )
					{
						return;
					}
				}
				#endregion

				#region 角度判定（Ｙ座標）
				//===================================================
				// 角度判定（Ｙ座標）
				//===================================================
				if( CHECK_ROT_Y == true )
				{
					if( CalcManager.ChackRange( other.transform.parent.GetNegativeNumberRotation().y, 
												CHECK_ROT_STANDARD.y, CHECK_ROT_RANGE.y ) == false )
					{
						return;
					}
				}
				#endregion

				#region 角度判定（Ｚ座標）
				//===================================================
				// 角度判定（Ｚ座標）
				//===================================================
				if( CHECK_ROT_Z == true )
				{
					if( CalcManager.ChackRange( 
									other.transform.parent.GetNegativeNumberRotation().z, 
									CHECK_ROT_STANDARD.z, CHECK_ROT_RANGE.z ) == false )
					{
						return;
					}
				}
				#endregion

				#region クリアフラグの代入
				//===================================================
				// クリアフラグの代入
				//===================================================
				mMain.mClearFlg = true;
				#endregion
			}
			else if( MISS_AREA == true )
			{

				#region ミスフラグ
				//===================================================
				// ミスフラグ
				//===================================================
				mMain.mMissFlg = true;
				#endregion
			}
			else
			{

				#region 失敗フラグの代入
				//===================================================
				// 失敗フラグの代入
				//===================================================
				mMain.mFailedFlg = true;
				#endregion
			}
		}
		#endregion


		#region オブジェクト単品
		//===================================================
		// オブジェクト単品
		//===================================================
		if( other.transform.tag == Challenge_Data.TAG_PLAYER )
		{
			// Same rule as the first block, applied when the collider's own object carries the
			// player tag.
			if( ONLY_OBJECT == true )
			{
				if( mOnlyCheck == true &&
					mInObject != null )
				{
					Challenge_StageManager.Instance.SetGameFailed( true );
				}
			}

			// Records the collider's own object, which is the object OnTriggerExit compares in its
			// second check.
			mInObject = other.gameObject;

			mMain.SetPlayer( other.transform.GetComponent<Challenge_Player>() );
			
			// Same angle gate as above, read from the collider's own transform instead of its
			// parent.
			if( CLEAR_AREA == true )
			{
				#region 角度判定（Ｘ座標）
				//===================================================
				// 角度判定（Ｘ座標）
				//===================================================
				if( CHECK_ROT_X == true )
				{
					if( CalcManager.ChackRange( other.transform.GetNegativeNumberRotation().x, CHECK_ROT_STANDARD.x, CHECK_ROT_RANGE.x ) == false )
					{
						return;
					}
				}
				#endregion

				#region 角度判定（Ｙ座標）
				//===================================================
				// 角度判定（Ｙ座標）
				//===================================================
				if( CHECK_ROT_Y == true )
				{
					if( CalcManager.ChackRange( 
											other.transform.GetNegativeNumberRotation().y, 
											CHECK_ROT_STANDARD.y, CHECK_ROT_RANGE.y ) == false )
					{
						return;
					}
				}
				#endregion

				#region 角度判定（Ｚ座標）
				//===================================================
				// 角度判定（Ｚ座標）
				//===================================================
				if( CHECK_ROT_Z == true )
				{
					if( CalcManager.ChackRange( 
									other.transform.GetNegativeNumberRotation().z, 
									CHECK_ROT_STANDARD.z, CHECK_ROT_RANGE.z ) == false )
					{
						return;
					}
				}
				#endregion

				#region クリアフラグの代入
				//===================================================
				// クリアフラグの代入
				//===================================================
				mMain.mClearFlg = true;
				#endregion
			}
			else if( MISS_AREA == true )
			{

				#region ミスフラグ
				//===================================================
				// ミスフラグ
				//===================================================
				mMain.mMissFlg = true;
				#endregion
			}
			else
			{

				#region 失敗フラグの代入
				//===================================================
				// 失敗フラグの代入
				//===================================================
				mMain.mFailedFlg = true;
				#endregion
			}
		}
		#endregion
	}



	void OnTriggerExit( Collider other )
	{
		// Reads the tag of the collider's parent when it has one; a collider with no parent
		// transform is handled by the check below.
		if( other.transform.parent != null &&
			other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
			mInObject == other.transform.parent.gameObject )
		{
			// Set only when the object leaving is the one last recorded; other pieces leaving do
			// not arm the check.
			mOnlyCheck = true;
		}


		if( other.transform.tag == Challenge_Data.TAG_PLAYER &&
			mInObject == other.transform.gameObject )
		{
			mOnlyCheck = true;
		}
	}

	/// <summary>
	/// Solid-contact version: it looks only at the colliding object's own tag and sets the role
	/// flag with no angle check and no ONLY_OBJECT handling.
	/// </summary>
	private void OnCollisionStay( Collision _col )
	{
		
		#region オブジェクト単品
		//===================================================
		// オブジェクト単品
		//===================================================
		if( _col.transform.tag == Challenge_Data.TAG_PLAYER )
		{
			mMain.SetPlayer( _col.transform.GetComponent<Challenge_Player>() );

			if( CLEAR_AREA == true )
			{

				#region クリアフラグ
				//===================================================
				// クリアフラグ
				//===================================================
				mMain.mClearFlg = true;
				#endregion
			}
			else if( MISS_AREA == true )
			{

				#region ミスフラグ
				//===================================================
				// ミスフラグ
				//===================================================
				mMain.mMissFlg = true;
				#endregion
			}
			else
			{

				#region 失敗フラグ
				//===================================================
				// 失敗フラグ
				//===================================================
				mMain.mFailedFlg = true;
				#endregion
			}
		}
		#endregion
	}
}
