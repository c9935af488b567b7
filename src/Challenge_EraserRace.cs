/*
 * Acts as either the clear zone or the middle checkpoint of the eraser race, chosen by the
 * CLEAR_AREA and MIDDLE_AREA flags. When something crosses the middle zone in its set direction,
 * that zone activates the linked clear zone, marks the player as having passed if the crosser is
 * the player, and registers the crossing object there. The clear zone grants the clear only to a
 * player that has passed the middle. It fails the game when a registered non-player object reaches
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_EraserRace : MonoBehaviour {

	[SerializeField]
	private bool CLEAR_AREA;		// クリアを判定するための場所

	[SerializeField]
	private bool MIDDLE_AREA;		// エネミーを判定する中間地点

	[SerializeField]
	private Challenge_EraserRace mClearArea;	// クリアエリアへのコンポーネント

	private bool mPlayerMiddleFlg;	// 中間地点を通った判定

	[SerializeField]
	private bool mMiddleAreaTop;	// 中間地点の方向タイプ（上段か、下段か）

	[SerializeField]
	private bool mClearAreaTop = true;		// クリアエリアの方向タイプ（上段か、下段か）[初期値で上段設定]

	private List<GameObject> mEnemy = new List<GameObject>();	// エネミーリスト

	// 入った時
	void OnTriggerEnter( Collider other )
	{
		if( CLEAR_AREA )
		{
			// Objects are judged by their parent. Except for a kinematic enemy, a crossing counts
			// only when its z velocity matches the zone's direction: top means positive z,
			// otherwise negative z.
			if( other.transform.parent.tag != Challenge_Data.TAG_ENEMY || !other.transform.parent.rigidbody.isKinematic )
			{
	 			if( !( mClearAreaTop && other.transform.parent.rigidbody.velocity.z > 0 ||
					!mClearAreaTop && other.transform.parent.rigidbody.velocity.z < 0 ) )
				{
					return;
				}
			}

			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
			{
				if( mPlayerMiddleFlg )
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetGameClear( true );
				}
			}
			else
			{
				if( CheckGoalEnemy( other.transform.parent.gameObject ) )
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed( true );
				}
			}
		}
		else if( MIDDLE_AREA )
		{
			if( other.transform.parent.tag != Challenge_Data.TAG_ENEMY || !other.transform.parent.rigidbody.isKinematic )
			{
	 			if( !( mMiddleAreaTop && other.transform.parent.rigidbody.velocity.z > 0 ||
					!mMiddleAreaTop && other.transform.parent.rigidbody.velocity.z < 0 ) )
				{
					return;
				}
			}
			
			//最初はオフ
			mClearArea.gameObject.SetActive(true);

			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER )
			{
				mClearArea.SetPlayerMiddleFlg( true );
			}

			// Every crossing that counts is registered, the player included, and repeated
			// crossings add duplicates.
			mClearArea.AddEnemyObj( other.transform.parent.gameObject );
		}
	}

	// プレイヤーが中間地点を越えたら
	public void SetPlayerMiddleFlg( bool _flg )
	{
		mPlayerMiddleFlg = _flg;
	}

	// エネミーオブジェクトを登録
	public void AddEnemyObj( GameObject _obj )
	{
		mEnemy.Add( _obj );
	}

	// ゴールした時の処理
	private bool CheckGoalEnemy( GameObject _obj )
	{
		// Linear search that compares by reference.
		for( int i = 0 ; i < mEnemy.Count ; ++i )
		{
			// ゴールした場合の判定
			if( mEnemy[i] == _obj )
			{
				return true;
			}
		}

		return false;
	}
}
