/*
 * Fixes objects that stay in this trigger for a second onto this object. OnTriggerEnter registers
 * a newly entering collider whose parent is not player-tagged and starts its timer in the parallel
 * list mHitTime. Update adds the frame time to each timer and, from one second on, removes the
 * rigidbody on the parent transform and makes the collider's object a child of this transform.
 * OnTriggerExit drops the entry. mObj and mHitTime must stay the same length and order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_ObjectFix : MonoBehaviour
{

	#region 衝突しているオブジェクト
	//===================================================
	// 衝突しているオブジェクト
	//===================================================
	private List<GameObject>	mObj = new List<GameObject>();
	/// <summary>
	/// Seconds each entry of mObj has been registered, kept at the same index as its object.
	/// </summary>
	private List<float>			mHitTime = new List<float>();
	#endregion


	void Update()
	{
		for( int i = 0; i < mObj.Count; ++i )
		{
			Debug.Log( "mObj : " + i );

			#region 衝突しているオブジェクトをプレイヤーの子にしてる
			//===================================================
			// 衝突しているオブジェクトをプレイヤーの子にしてる
			//===================================================
			mHitTime[i] += Time.deltaTime;
			
			// Once past one second, the removal and reparenting are repeated every later frame
			// while the entry remains.
			if( mHitTime[i] >= 1.0f )
			{
				// Removing the rigidbody stops physics moving that object on its own.
				if( mObj[i].transform.parent.rigidbody )
				{
					Destroy( mObj[i].transform.parent.rigidbody );
				}
				mObj[i].transform.parent = transform;
			}
			#endregion
		}
	}

	/// <summary>
	/// CheckHitObj returns true when the object is not yet registered. The parent-tag check
	/// dereferences other.transform.parent, so the entering collider is expected to have a parent.
	/// </summary>
	void OnTriggerEnter( Collider other )
	{
		Debug.Log( "Challenge_ObjectFix : Enter : " + other.gameObject );

		#region 衝突したオブジェクトの登録
		//===================================================
		// 衝突したオブジェクトの登録
		//===================================================
		if( CheckHitObj( other.gameObject ) == true &&
			other.transform.parent.tag != Challenge_Data.TAG_PLAYER )
		{
			Debug.Log( "Fix" );

			mObj.Add( other.gameObject );
			mHitTime.Add( 0 );
		}
		#endregion
	}

	void OnTriggerStay( Collider other )
	{
	}

	void OnTriggerExit( Collider other )
	{
		Debug.Log( "Challenge_ObjectFix : Exit : " + other.gameObject );

		#region 衝突したオブジェクトをプレイヤーから外す
		//===================================================
		// 衝突したオブジェクトをプレイヤーから外す
		//===================================================
		for( int i = 0; i < mObj.Count; ++i )
		{
			if( mObj[i] == other.gameObject )
			{
				mObj.RemoveAt( i );
				// Removed at the same index as mObj so the two lists stay aligned.
				mHitTime.RemoveAt( i );
			}
		}
		#endregion
	}


	/// <summary>
	/// Returns false when the object is already in mObj and true otherwise.
	/// </summary>
	private bool CheckHitObj( GameObject _inObj )
	{
		for( int i = 0; i < mObj.Count; ++i )
		{
			if( mObj[i] == _inObj )
			{
				return false;
			}
		}
		return true;
	}
}
