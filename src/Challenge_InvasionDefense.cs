/*
 * One instance (MAIN_PROCESSING) watches the others in mObject. It clears the stage once the
 * player's eraser is stopped or in standby and every watched instance reports incapacitated. Each
 * other instance drives itself toward MOVE_ANCHOR at MOVE_SEED after the game starts. It turns
 * toward the anchor while resting near its start height. It becomes incapacitated when it drops or
 * when CalcManager.ChackRange accepts its z angle against 180 with CHECK_ROT_RANGE. All instances
 * stop updating once the stage is failed, cleared or once-failed.
 */
using UnityEngine;

/// <summary>
/// 侵入防止チャレンジ。スターが進入する方向を向いて向かってくるだけ
/// </summary>
public class Challenge_InvasionDefense : MonoBehaviour 
{
		[SerializeField]
		private bool MAIN_PROCESSING;

		public Challenge_InvasionDefense[] mObject;

		[SerializeField]
		private Transform MOVE_ANCHOR;

		[SerializeField]
		private float MOVE_SEED;

		[SerializeField]
		private Challenge_Object mChallengeObject;

		//false: 侵入阻止できていない
		//true:　阻止成功
		private bool mIncapacitated;
		[SerializeField]
		private float CHECK_ROT_RANGE;

		[SerializeField]
		private bool START_WAIT;

		//初期位置
		[SerializeField]
		private Vector3 posDef;
		
		//初期化
		void Start () 
		{
				//型優位性の移動するスターの処理しないなら
				if(!MAIN_PROCESSING)
				{
						//消しゴムへ飛ぶ重心と高さ
						rigidbody.centerOfMass = Vector3.down * 0.05f;
						//現在位置を初期位置として保持
						posDef = transform.position;
				}

		}
		
		//更新
		void Update () 
		{
				//側がいいたくて待機に入ってたらすぐに終了
				//ゲームスタートしたか
				//失敗しているかゲームクリアしているか
				//プレイヤーを可能しているか
				//ならばすぐに終了
				if(START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()||
				   SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()     ||
				   SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()      ||
				   SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()   )
				{
						// && binds tighter than ||, so START_WAIT only gates the game-start
						// condition; the three result checks apply regardless.
						return;
				}		


				//終点を設置する進入かどうかの判定
				if(MAIN_PROCESSING)
				{
						if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop() ||
						   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
						{
								// If mObject is empty, the loop finds no blocker and the stage
								// clears as soon as the eraser stops.
								for(int i = 0; i < mObject.Length; i++)
								{
										//一個でも進入回避出来なかったら確定する処理はいらない
										if(!mObject[i].IsIncapacitated())
										{
												return;
										}
								}

								//クリア
								SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
						}
				}else
				{
						//無効化できていない場合
						if(!mIncapacitated && SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
						{
								//進む方向を求める
								CalcManager.mCalcVector3 = Vector3.Normalize(MOVE_ANCHOR.position - transform.position);
								// y is zeroed after normalizing, so the push is slower than
								// MOVE_SEED when the anchor sits at a different height.
								CalcManager.mCalcVector3.y = 0.0f;

								// Distance to the zero vector equals the speed. Velocity is reset
								// only when speed falls below MOVE_SEED, so a faster push from a
								// collision is left alone.
								if(Vector3.Distance(rigidbody.velocity, CalcManager.mVector3Zero) < MOVE_SEED)
								{
										rigidbody.velocity = CalcManager.mCalcVector3 * MOVE_SEED;
								}

								//落ちていたら無効
								if(mChallengeObject.IsDrop())
								{
										mIncapacitated = true;
								}
								else
								{
										Vector3 pos = transform.position;
										// Tilt and turning are evaluated only when the object is
										// no more than 0.05 above its recorded start height.
										if(pos.y <= posDef.y + 0.05f)
										{
												//相手の向いている方向に向かないように傾いた場合も無効
												if(CalcManager.ChackRange(
														TransformExtension.GetNegativeNumberRotation(transform).z, 
														180.0f, 
														CHECK_ROT_RANGE))
												{
														// Once set, mIncapacitated is never cleared here, so
														// the object stops moving for good.
														mIncapacitated = true;
												}else
												{
														//変数lEulerAngles.yに計算を行う前に登録する
														Vector3 lEulerAngles = transform.rotation.eulerAngles;
														
														// Only the yaw from a 10% slerp toward the anchor is
														// applied each frame, keeping x and z tilt, so the
														// turn speed depends on frame rate.
														lEulerAngles.y = Quaternion.Slerp(transform.rotation, 
														                                  Quaternion.LookRotation(
														                                  		MOVE_ANCHOR.position - 
														                                  		transform.position),
														                                  0.1f).eulerAngles.y;
														
														transform.rotation = Quaternion.Euler(lEulerAngles);
												}
										}
								}
						}
				}
		}

		//無効化出来てるかどうかを返す
		public bool IsIncapacitated()
		{
				return mIncapacitated;
		}

		void OnDrawGizmos()
		{
				if(!MAIN_PROCESSING)
				{
						Gizmos.color = Color.red;
						// Draws the rigidbody's centre of mass in world space, rotated with the
						// object, as a red sphere of radius 0.1.
						Gizmos.DrawSphere(transform.position + 
						                  (transform.rotation * 
						 gameObject.rigidbody.centerOfMass), 
						                  0.1f);
				}
		}
}
