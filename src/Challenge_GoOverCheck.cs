/*
 * A configurable check for a target that the player's eraser must hit, stop on or stay near.
 * LENGTH_FLG clears the stage when a stopped or standby eraser is within HIT_LENGTH. STOP_FLG
 * counts stops, or with a positive CLEAR_TIME starts a hold timer that Update advances until it
 * reaches CLEAR_TIME. Otherwise each contact counts. Counts go into mClearNum at most once per
 * stock value via mSameCheck, and the stage clears when mClearNum reaches CLEAR_NEED_NUM. Update
 * also fails the stage when the remaining stock can no longer reach the needed count, or when
 * DROP_NG is set and the eraser drops.
 */
using UnityEngine;

public class Challenge_GoOverCheck : MonoBehaviour 
{
		public bool LENGTH_FLG;

		public float HIT_LENGTH;

		//動きを止める必要があるかどうか
		public bool STOP_FLG;

		/// <summary>
		/// Seconds the eraser has spent stopped or in standby while the hold timer runs; exits
		/// reset it to 0.
		/// </summary>
		private float mClearTime;
		private bool mClearFlg;

		/// <summary>
		/// A float compared against the integer mClearNum, so for example 3.5 would need 4 counts.
		/// </summary>
		[SerializeField]
		private float CLEAR_NEED_NUM;

		//１個クリアには一定時間動きを止める必要があるスイッチ
		[SerializeField]
		private float CLEAR_TIME = -1.0f;


		/// <summary>
		/// Counted contacts or stops toward CLEAR_NEED_NUM; nothing in this class decreases it.
		/// </summary>
		private int mClearNum;

		//落ちたらダメなスイッチ
		[SerializeField]
		private bool DROP_NG;

		//１回当たりでクリアするスイッチ
		[SerializeField]
		private bool AT_ONCE_CLEAR;

		//同じストックで二重にカウントしないための値
		private int mSameCheck = -99;

		
		void Update () 
		{
				//最後の消しゴムだったら
				if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop() || 
				   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopAfter())
				{
						//　出す消しゴムの数　＋　現在クリアした数　＋　最後の消しゴムの１をして
						//それが　クリアするための数より少なかったらゲームオーバー
						if(!SingletonCustom<Challenge_PlayerManager>.Instance.IsStockInfinity() 
						   && (mClearNum + SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) + 1) < CLEAR_NEED_NUM)
						{
								// Example: with finite stock, mClearNum 1, stock 0 and
								// CLEAR_NEED_NUM 3, the check is 1 + 0 + 1 = 2 < 3, so the stage
								// fails; the +1 accounts for the eraser now in play.
								SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);							
						}
				}


				//落ちたら失敗
				if(DROP_NG && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop())
				{
						Debug.Log("失敗");
						// DROP_NG fails the stage on a drop regardless of how many counts were
						// reached.
						SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
				}

				//時間制限があるとき
				if(mClearFlg)
				{
						//進む方向と逆方向に進んで止まるとき
						if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop() ||
						   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
						{
								// The timer advances only while the eraser is stopped or in
								// standby; frames spent moving add nothing but do not cancel
								// mClearFlg.
								mClearTime += Time.deltaTime;
								Debug.Log("mClearTime = " + mClearTime);
								// Once reached, the clear is requested again every frame while
								// mClearFlg stays set.
								if(mClearTime >= CLEAR_TIME)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
						}
						
				}
		
		}
		
		//当たったら反応する関数
		void OnTriggerEnter(Collider other)
		{
				// Trigger counting applies only in the plain count mode, and only when the current
				// stock value differs from the one last counted.
				if(!LENGTH_FLG && !STOP_FLG &&
				   mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
				{
						Debug.Log("other.transform.parent.tag = " + other.transform.parent.name);
						
						//触れたのが消しゴムだったら
						if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
						{
								//増やす配列がすでに増やしたら違う値だったら
								if(mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
								{
										mClearNum++;
										
										Debug.Log("mClearNum++;");
										//一定数に倒したら
										if(mClearNum >= CLEAR_NEED_NUM)
										{
												SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
										}
										
										// Recording the stock value blocks further counts from the
										// same eraser. Example: with stock 4, the first contact
										// counts and later ones are ignored until the stock
										// changes. The initial -99 ensures the very first contact
										// counts.
										mSameCheck = SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0);
								}
						}
				}

		}

		//そのオブジェクトに触れている間に呼ばれます。動いていない場合は呼ばれません。
		void OnTriggerStay(Collider other)
		{
				//消しゴム以外が触れてきた場合
				if(other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
				{
						//何もしない
						return;
				}

				//何かのタイミングで距離をとる必要があるのかどうか
				if(LENGTH_FLG)
				{
						// Length mode measures from this object to the parent's position, not to
						// the touching child collider.
						if(other.transform.parent.GetComponent<Challenge_Player>().IsStop() ||
						   other.transform.parent.GetComponent<Challenge_Player>().IsStandby())
						{
								//その対象がその位置から近いかどうか
								if(Vector3.Distance(transform.position, other.transform.parent.position)
								   <= HIT_LENGTH)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
						}
				}

				//消しゴムが止まっているかどうかの最にtrue
				else if(STOP_FLG)
				{
						if(other.transform.parent.GetComponent<Challenge_Player>().IsStop() ||
						   other.transform.parent.GetComponent<Challenge_Player>().IsStandby())
						{
								//クリアに時間が必要ない場合
								if(CLEAR_TIME <= 0.0f)
								{
										//増やす配列がすでに増やしたら違う値だったら
										if(mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
										{
												// Stop mode without a hold time counts one stop per
												// stock value instead of clearing at once.
												mClearNum++;
												Debug.Log("mClearNum++;");
							
												//一定数に倒したら
												if(mClearNum >= CLEAR_NEED_NUM)
												{
														SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
												}
						
												mSameCheck = SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0);
										}
								}
								else
								{
										// The timer starts only once; repeated stays while it runs
										// do not restart its progress.
										if(!mClearFlg)
										{
												mClearTime = 0.0f;
												mClearFlg = true;
										}
								}
						}
				}else
				{
						//触れたのが消しゴムだったら
						if(mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
						{
								// Default mode counts on every stay, subject to the same
								// once-per-stock rule as the other paths.
								mClearNum++;
								Debug.Log("mClearNum++;");

								//一定数に倒したら
								if(mClearNum >= CLEAR_NEED_NUM)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}

								mSameCheck = SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0);

						}
				}
		}		

		void OnTriggerExit(Collider other)
		{
				// The piece leaving the trigger cancels the hold timer.
				if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
				{
						// Only an exit by a player-parented collider cancels the timer; progress
						// is lost and must restart from 0.
						mClearFlg = false;
						mClearTime = 0.0f;
				}
		}

		//衝突時に反応する関数
		void OnCollisionEnter (Collision other) 
		{
				// The collision path tests the collider's own transform tag, unlike the trigger
				// paths, which test the parent.
				if(!LENGTH_FLG && !STOP_FLG)
				{
						//触れたのが消しゴムだったら
						//増やす配列がすでに増やしたら違う値だったら
						if(other.transform.tag == Challenge_Data.TAG_PLAYER &&
						   mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
						{
								mClearNum++;
								Debug.Log("mClearNum++;");
								
								//一定数に倒したら
								if(mClearNum >= CLEAR_NEED_NUM)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
								
								mSameCheck = SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0);
						}
				}
		}
			
		void OnCollisionStay(Collision other)
		{
				//消しゴム以外が触れてきた場合
				if(other.transform.tag != Challenge_Data.TAG_PLAYER)
				{
						//何もしない
						return;
				}
				
				//何かのタイミングで距離をとる必要があるのかどうか
				if(LENGTH_FLG)
				{
						//その対象がその位置から近いかどうか
						if(Vector3.Distance(transform.position, other.transform.position)
						   <= HIT_LENGTH)
						{
								if(other.transform.GetComponent<Challenge_Player>().IsStop() ||
								   other.transform.GetComponent<Challenge_Player>().IsStandby())
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
						}else
						{
								// Being out of range cancels any running hold timer.
								mClearFlg = false;
								mClearTime = 0.0f;								
						}
				}
				
				//消しゴムが止まっているかどうかの最にtrue
				else if(STOP_FLG)
				{
						if(other.transform.GetComponent<Challenge_Player>().IsStop() ||
						   other.transform.GetComponent<Challenge_Player>().IsStandby())
						{
								//クリアに時間が必要ない場合
								if(CLEAR_TIME <= 0.0f)
								{
										// Unlike the trigger version, a stop here with no hold
										// time clears the stage immediately without counting.
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
								else
								{
										if(!mClearFlg)
										{
												mClearTime = 0.0f;
												mClearFlg = true;
										}
								}
						}
				}else if(AT_ONCE_CLEAR)
				{
						// AT_ONCE_CLEAR is consulted only here, after the length and stop modes,
						// so it has no effect when either of those flags is set.
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
				}else
				{
						//触れたのが消しゴムだったら
						if(mSameCheck != SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0))
						{
								mClearNum++;
								Debug.Log("mClearNum++;");
								
								//一定数に倒したら
								if(mClearNum >= CLEAR_NEED_NUM)
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}
								
								mSameCheck = SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0);
								
						}
				}
		}

		void OnCollisionExit(Collision other)
		{
				// Any collision exit, player or not, resets the hold timer.
				mClearFlg = false;
				mClearTime = 0.0f;
		}
}
