/*
 * After the game starts, accumulates time and, once SHOT_DELAY seconds have passed, activates
 * mObject and sets its velocity to MOVE_POWER. The launch happens only once.
 */
using UnityEngine;

/// <summary>
/// 発射台
/// 
/// 2013/06/11
/// created
/// </summary>
public class Challenge_LaunchingPad : MonoBehaviour 
{
		//射出するオブジェト
		[SerializeField]
		private GameObject mObject;
		//射出までの時間
		[SerializeField]
		private float SHOT_DELAY;
		//射出力
		[SerializeField]
		private Vector3 MOVE_POWER;

		//射出検査フラグ
		private bool mShotFlg;
		//射出時間
		private float mTime;

		void Awake () 
		{
				mTime = 0;
				mShotFlg = false;
		}

		/// <summary>
		/// Time accumulates only while the start flag is set; a SHOT_DELAY of 0 fires on the first
		/// started frame.
		/// </summary>
		void Update () 
		{
				//射出検査フラグが偽の時だけ以下の処理を行う
				if(!mShotFlg && SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
				{
						//時間経過
						mTime += Time.deltaTime;

						//経過時間と射出までの時間を比較
						if(mTime >= SHOT_DELAY)
						{
								//射出対象オブジェクトを有効にする
								mObject.SetActive(true);
								//射出対象オブジェクトを移動する
								mObject.rigidbody.velocity = MOVE_POWER;

								//射出検査フラグを真とする
								mShotFlg = true;
						}
				}
		}
}
