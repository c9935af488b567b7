/*
 * Launches this object once per turn at the player's current eraser. The launch happens when the
 * stage is in its enemy phase, the eraser has stopped and the enemy stop flag is not yet set. It
 * then watches the launched enemy to decide the result. The stage is cleared when the enemy stops
 * with stock below zero, or when it drops or dies. If the enemy stops while stock remains, the
 * enemy stop flag is set and the shot is rearmed. A player touching this object fails the stage.
 */
using UnityEngine;

/// <summary>
/// 鬼ごっこ
/// </summary>
public class Challenge_GameOfTag : MonoBehaviour 
{
		// 変数宣言
		private bool mShotFlg;
		[SerializeField]
		private Challenge_Enemy mEnemy;
		/// <summary>
		/// 2π/60 radians, i.e. 6 degrees, so the shot direction is randomly turned by up to ±6
		/// degrees.
		/// </summary>
		private float TARGET_DIR_TILT = Mathf.PI * 2.0f/60.0f;
		
		//更新
		void Update () 
		{
				//プレイヤーが定位置に動いてきたら敵が動き出す
				if(SingletonCustom<Challenge_StageManager>.Instance.IsEnemy() &&
				   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop()  &&
				   !SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop())
				{
						//鬼をプレイヤーに向けて撃つ
						if(!mShotFlg)
						{
								// CalcManager's fields serve as shared scratch values, so each
								// assignment here overwrites the previous one; 8.823529 is the
								// launch speed applied to the normalized direction to the eraser.
								CalcManager.mCalcFloat = 8.823529f;
								CalcManager.mCalcVector3 = 
										Vector3.Normalize(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position - 
										                  transform.position)*CalcManager.mCalcFloat;
								Vector3 lVelocity = CalcManager.mCalcVector3;
								CalcManager.mCalcFloat = Random.Range(-TARGET_DIR_TILT, TARGET_DIR_TILT);
								// Standard 2D rotation of (x, z) about the y axis by the random
								// angle; for example, an angle of 0 leaves the aim unchanged, and
								// +6 degrees turns it counter-clockwise seen from above.
								lVelocity.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
								lVelocity.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
								// y is dropped after the rotation, so the shot is horizontal and
								// its speed is below 8.82 when the eraser is higher or lower than
								// this object.
								lVelocity.y = 0.0f;
								rigidbody.velocity = lVelocity;
								// The spin is set only about y, at -4 times the horizontal launch
								// speed (for a full-speed shot, about -35.3).
								CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, lVelocity);
								CalcManager.mCalcVector3.x = 0.0f;
								CalcManager.mCalcVector3.z = 0.0f;
								rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
								mEnemy.STATE_STOP_CHECK();
								mShotFlg = true;
						}

						// Checked every frame, including the launch frame, so the result depends
						// on when mEnemy reports a stop after being launched.
						if(mEnemy.IsStop())
						{
								//鬼が止まったときに判定
								if(SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) < 0)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
								else
								{
										// Setting the enemy stop flag makes the outer condition
										// false from the next frame, so nothing here runs until
										// that flag is cleared; resetting mShotFlg lets the next
										// turn launch again.
										SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
										mShotFlg = false;
								}
						}
						//敵が穴に落ちたかステージから落ちたらクリア
						if(mEnemy.IsDropDecision() || mEnemy.IsDeath())
						{
								// Evaluated independently of the stop check, so a drop or death
								// clears the stage even while the enemy is still moving.
								SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
						}
				}
		}

		//プレイヤーが敵にぶつかったら失敗
		void OnCollisionEnter (Collision col) 
		{
				// Any collision with a player-tagged object fails the stage, whether or not the
				// enemy has been launched.
				if(col.gameObject.tag == Challenge_Data.TAG_PLAYER)
				{
						SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
				}
		}

}
