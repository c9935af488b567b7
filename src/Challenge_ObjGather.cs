/*
 * Decides a clear when every gather area holds at least one target-tagged object. Each instance
 * collects target objects staying in its trigger into mInObj, and removes them again on exit. An
 * instance with MAIN_PROCESS set polls GetGatherNum on every area in mObjGather each frame and
 * reports a clear when none of them is empty. ONLY_ONE_TIME makes an area stop collecting after
 * its first registration until something leaves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_ObjGather : MonoBehaviour
{

	#region メイン処理
	//===================================================
	// メイン処理
	//===================================================
	[Header("メイン処理")]
	[SerializeField] private bool MAIN_PROCESS;
	#endregion


	#region 各判定
	//===================================================
	// 各判定
	//===================================================
	[Header("各判定")]
	[SerializeField] private Challenge_ObjGather[] mObjGather;
	#endregion


	#region オブジェクトがメインの時一回のみ判定
	//===================================================
	// オブジェクトがメインの時一回のみ判定
	//===================================================
	[SerializeField][Header("１回のみ確認")]
		private bool	ONLY_ONE_TIME;
	
						/// <summary>
						/// Set on every registration and cleared whenever a registered object
						/// exits. It only blocks further registration when ONLY_ONE_TIME is also
						/// set.
						/// </summary>
						private bool mIsChecked;
	#endregion


	#region 範囲内のオブジェクト
	//===================================================
	// 範囲内のオブジェクト
	//===================================================
	private List<GameObject>	mInObj = new List<GameObject>();
	#endregion


	void Awake()
	{
		mInObj.Clear ();
	}

	
	/// <summary>
	/// With an empty mObjGather array, the loop finds no empty area and a clear is reported on the
	/// first frame.
	/// </summary>
	void Update()
	{
		if( MAIN_PROCESS == true )
		{
			#region クリア判定
			//===================================================
			// クリア判定
			//===================================================
			for( int i = 0; i < mObjGather.Length; ++i )
			{
				// One empty area is enough to delay the clear until a later frame.
				if( mObjGather[i].GetGatherNum() == 0 )
				{
					return;
				}
			}

			Challenge_StageManager.Instance.SetGameClear( true );
			#endregion
		}
	}

	void OnTriggerStay( Collider other )
	{

		#region 判定回数の制限
		//===================================================
		// 判定回数の制限
		//===================================================
		if( mIsChecked == true &&
			ONLY_ONE_TIME == true )
		{
			return;
		}
		#endregion


		// OnTriggerStay fires every physics step, so CheckSameObj keeps each object in the list
		// only once.
		if( other.tag == Challenge_Data.TAG_TARGET &&
			CheckSameObj( other.gameObject ) == false )
		{
			Debug.Log( "Gather" );
			mInObj.Add( other.gameObject );
			mIsChecked = true;

		}
	}

	void OnTriggerExit( Collider other )
	{
		if( other.tag == Challenge_Data.TAG_TARGET )
		{
			for( int i = 0; i < mInObj.Count; ++i )
			{
				if( mInObj[i] == other.gameObject )
				{
					// CheckSameObj prevents duplicates, so at most one entry matches.
					mInObj.RemoveAt( i );
					// Any removal re-enables collecting for an ONLY_ONE_TIME area, even if other
					// objects remain inside.
					mIsChecked = false;
				}
			}

		}
	}

	private bool CheckSameObj( GameObject _inObj )
	{
		for( int i = 0; i < mInObj.Count; ++i )
		{
			if( mInObj[i] == _inObj )
			{
				return true;
			}
		}
		return false;
	}


	public int GetGatherNum()
	{
		return mInObj.Count;
	}
}
