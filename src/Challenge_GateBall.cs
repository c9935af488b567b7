/*
 * One component plays two roles, chosen in the inspector. On a gate instance, OnTriggerStay sets
 * mPassFlg when a player-tagged collider, or its parent, touches it; with STOP_FLG, the player
 * must also be stopped. On the main instance, Update walks mGate and requires the gates to be
 * passed in index order, failing the stage when a later gate is passed first. When mTarget's
 * rotation leaves its allowed band, the stage clears if every gate was passed and fails otherwise.
 * Nothing in this class resets mPassFlg.
 */
using UnityEngine;

/// <summary>
/// 障害物スロットのチャレンジ用スクリプト
/// 
/// 2013/06/06 created
/// </summary>
public class Challenge_GateBall : MonoBehaviour 
{
		// 変数宣言
		[SerializeField]
		private bool MAIN_PROCESS;

		//ゲート以外の部分の処理を行うかどうか		
		[SerializeField]
		private bool GATE_PROCESS;
		
		//ゲート
		public Challenge_GateBall[] mGate;

		//ターゲット
		public GameObject mTarget;

		/// <summary>
		/// Index of the next gate expected, which equals the number of gates passed in order so
		/// far.
		/// </summary>
		private int mGateNo;

		[SerializeField]
		private bool STOP_FLG;

		//判定フラグ
		private bool mPassFlg;

		//通過用の関数
		public bool IsPass()
		{
				return mPassFlg;
		}
		
		//初期化
		void Awake () 
		{

		}

		//更新
		void Update () 
		{
				//通過判定をし失敗させるための処理を行うか
				if(MAIN_PROCESS)
				{
						//配列を吸うする値
						for(int i = 0; i < mGate.Length; i++)
						{
								//通過したかどうか判定する
								if(mGate[i].IsPass())
								{		
										
										//通過した数値がすでに通過した数値より大きい場合は否
										if(i > mGateNo) 
										{
												// Example: with mGateNo at 0, if gate 1 reports
												// passed first, then 1 > 0 and the stage fails.
												SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
										}

										//通過した配列番号が登録されている配列と一緒だったら数値を++;
										if (i == mGateNo)
										{
												// The loop continues in the same frame, so if gate
												// i+1 is already passed it is compared against the
												// new value and counted too; gates below mGateNo are
												// ignored afterwards even though IsPass stays true.
												mGateNo++;						
										}
								}
						}
						
						//ターゲットのx軸が65~295の範囲内で、z軸が65~295以外だったら判定
						if(TransformExtension.GetNegativeNumberRotation(mTarget.transform).x >= 65.0f && 
						   TransformExtension.GetNegativeNumberRotation(mTarget.transform).x <= 295.0f &&
						   (TransformExtension.GetNegativeNumberRotation(mTarget.transform).z < 65.0f || 
						    TransformExtension.GetNegativeNumberRotation(mTarget.transform).z > 295.0f))
						{
								Debug.Log("mGateNo = " + mGateNo);
								// Reached whenever the target's x angle is between 65 and 295
								// while its z angle is outside that band. Example: with three
								// gates, mGateNo 3 clears and mGateNo 2 fails.
								if(mGateNo >= mGate.Length) 
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);			
								}
								else
								{
										SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);				
								}
						}

				}
		}
		
		//当たったら反応する関数
		void OnTriggerStay(Collider other)
		{
				//STOP_FLGがtrueだったら
				if(STOP_FLG)
				{
						//もし、触れたのが消しゴムでかつ、動きが停止していたら
						if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER &&
						   other.transform.parent.GetComponent<Challenge_Player>().IsStop())
						{
								// With STOP_FLG set, the touching player must report stopped
								// before the gate counts as passed.
								mPassFlg = true;
						}
				}
				else 
				{
						//もし、触れたのが消しゴムだったら
						if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
						{
								mPassFlg = true;
						}
				}

				//STOP_FLGがtrueだったら
				if(STOP_FLG)
				{
						//もし、触れたのが消しゴムでかつ、動きが停止していたら
						if(other.transform.tag == Challenge_Data.TAG_PLAYER &&
						   other.transform.GetComponent<Challenge_Player>().IsStop())
						{
								// This second pair checks the collider's own transform rather than
								// its parent, so both child colliders and the player root can mark
								// the pass.
								mPassFlg = true;
						}
				}
				else 
				{
						//もし、触れたのが消しゴムだったら
						if(other.transform.tag == Challenge_Data.TAG_PLAYER)
						{
								mPassFlg = true;
						}
				}
		}
}
