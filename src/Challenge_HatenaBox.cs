/*
 * Each player collision with the box moves the next pre-placed item in mObject above mItemBox and
 * launches it with a random diagonal velocity. Collisions release at most one item every
 * DROP_INTERVAL seconds. mDropCnt both indexes the next item and counts released ones. Update
 * marks a once-failure whenever the item box has dropped before all items were released.
 */
using UnityEngine;

/// <summary>
/// はてなが埋め込まれた箱。接触するとアイテムが順に出現する処理。
/// 全てのアイテムを出す前に箱が落ちると失敗
/// </summary>
public class Challenge_HatenaBox : MonoBehaviour 
{
		//定数宣言
		private const float CREATE_HEIGHT_OFFSET = 0.7f;
		private const float ITEM_SPEED = 1.5f;
		private const float INITIAL_VELOCITY_Y = 4.0f;

		//プライベート変数
		private int mDropCnt;						//消しゴムを落とした数

		//クエリコンポーネントにて取得する変数
		[SerializeField]
		private GameObject[] mObject;				//オブジェクト
		[SerializeField]
		private Challenge_Object mItemBox;			//アイテムボックス

		/// <summary>
		/// Cooldown in seconds that Update counts down every frame and lets go negative; a release
		/// requires it to be at most 0.
		/// </summary>
		private float mDropInterval;
		private float DROP_INTERVAL = 0.5f;

		void Start()
		{
				//落とした数を初期化
				mDropCnt = 0;
				mDropInterval = 0.0f;
		}
	
		void Update () 
		{
				Debug.Log("mDropCnt = " + mDropCnt);

				//優先的に失敗条件のチェックを行うことにした
				//避けて箱を壊せないケースが思いついてしまった
				if(mDropCnt < mObject.Length && mItemBox.IsDrop())
				{
						//ゲーム失敗
						SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
						// Checked every frame, so the once-failure is requested repeatedly while
						// the condition holds.
						Debug.Log("Challenge_StageManager.Instance.SetGameOnceFailed(true);");
				}

				if(mItemBox.IsDrop())
				{
						Debug.Log("mItemBox.IsDrop()");
				}

				mDropInterval -= Time.deltaTime;
		}
		
		//衝突判定
		void OnCollisionEnter( Collision col )
		{
				//プレイヤーと衝突
				if(col.gameObject.tag == Challenge_Data.TAG_PLAYER && 
				   mDropCnt < mObject.Length && mDropInterval <= 0.0f)
				{
						//生成ポイント設定
						CalcManager.mCalcVector3.x = mItemBox.transform.position.x;
						// The spawn point is directly above the box centre, raised by
						// CREATE_HEIGHT_OFFSET (0.7).
						CalcManager.mCalcVector3.y = mItemBox.transform.position.y + CREATE_HEIGHT_OFFSET;
						CalcManager.mCalcVector3.z = mItemBox.transform.position.z;
						//生成
						mObject[mDropCnt].transform.position = CalcManager.mCalcVector3;
						
						//初期化
						CalcManager.mCalcVector3.x = ((Random.Range(0, 2) * 2) - 1) * ITEM_SPEED;
						// The integer Random.Range(0, 2) returns 0 or 1, so (n * 2) - 1 is -1 or
						// +1. This gives x and z speeds of ±1.5 each, with 4 upward.
						CalcManager.mCalcVector3.y = INITIAL_VELOCITY_Y;
						CalcManager.mCalcVector3.z = ((Random.Range(0, 2) * 2) - 1) * ITEM_SPEED;
						//速度設定
						mObject[mDropCnt].rigidbody.velocity = CalcManager.mCalcVector3;
						// Gravity is enabled only at launch, so unreleased items stay where they
						// are placed.
						mObject[mDropCnt].rigidbody.useGravity = true;
						
						//アイテムを生成した数を増やしている		
						mDropCnt++;

						//時間をDROP_INTERVALでセット
						mDropInterval = DROP_INTERVAL;						
				}
		}
}
