/*
 * Drives computer-controlled erasers that flick themselves at the player or at each other on
 * staggered random timers. Each frame while the round runs, every enemy that is neither dropped
 * nor still settling counts down its own timer. At zero it picks a target and gets a velocity
 * toward it, turned by a small random angle, plus spin about Y and a new timer of one to two
 * seconds. Intermediate values pass through the shared CalcManager scratch fields, so the order of
 * writes inside Update matters.
 */
using UnityEngine;

public class Challenge_Brawl : MonoBehaviour
{
	[SerializeField]
	Challenge_Enemy[] mBattleEraserList ;
	/// <summary>
	/// One countdown per entry of mBattleEraserList, at the same indices.
	/// </summary>
	float[] mAtaackInterval;
	Vector3 attackTargetPos ;

	float ATTACK_INTERVAL = 2.0f;

	[SerializeField]
	private float ENEMY_ERROR = 5f;

	private float ENEMY_DIR_TILT;

	void Start () 
	{
		// Degrees to radians: the default 5 allows about 0.087 rad of random aim error either
		// side.
		ENEMY_DIR_TILT = 0.017453292f * ENEMY_ERROR;
		
		
		mAtaackInterval = new float[mBattleEraserList.Length];
		
		for(int i = 0; i < mBattleEraserList.Length; i++)
		{
			// Staggers the first shots: enemy 0 fires after 0.5 s, enemy 1 after 1.5 s, and so on.
			mAtaackInterval[i] = 0.5f + i;
		}
		for(int i = 0; i < mBattleEraserList.Length; i++)
		{
			mBattleEraserList[i].STATE_STOP_CHECK(); // 止まったら止まる確認開始
		}
	}

	void Update () 
	{
		if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
           SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{
			return ;
		}

		for(int i = 0; i < mBattleEraserList.Length; i++)
		{
			// Enemies that are out, still moving from their last shot, or have nobody left to hit
			// are skipped, and their timer is frozen meanwhile.
			if(mBattleEraserList[i].IsDrop() || mBattleEraserList[i].IsStopCheck() || IsAllDestroyOtherThanMyOwn(i))
			{
				continue ;
			}
			
			mAtaackInterval[i] -= Time.deltaTime;
			if(mAtaackInterval[i] <= 0.0f)
			{
				while(true)
				{
					CalcManager.mCalcFloat = mBattleEraserList[i].GetShootPower() / 17.0f; // 打ち出す方向を設定
					// The player is the target when no other enemy remains, or on a coin flip
					// while the player's eraser is still on the table; otherwise a random enemy is
					// drawn.
					if(IsAllDestroyOtherThanMyOwn(i, false) || (Random.Range(0,2) == 0 && !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop()) )
					{
						attackTargetPos = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.position;
						break ;
					}
					else
					{
						bool retarget = false;
						// Draws indices until one is neither this enemy nor dropped; the guard
						// leaves the loop and retries the outer choice when nothing valid remains
						// to draw.
						do
						{
							if(IsAllDestroyOtherThanMyOwn(i, false) || IsAllDestroyOtherThanMyOwn(i)) // 対象が自分以外いない場合を想定して埋め込み
							{
								Debug.Log ("[" + i + "] : " + "無限ループのため対象を再照合する");
								retarget = true; // 無限ループ抜け出し
								break ;
							}
							
							CalcManager.mCalcInt = Random.Range(0, mBattleEraserList.Length); // 発射対象をランダムで選出
						}while(CalcManager.mCalcInt == i || mBattleEraserList[CalcManager.mCalcInt].IsDrop());
						if(retarget)
						{
							continue ;
						}
						attackTargetPos = mBattleEraserList[CalcManager.mCalcInt].transform.position;
					}
					break ;
				}
				// Speed is shoot power / 17, so power 34 gives 2 units/s toward the target.
				CalcManager.mCalcVector3 = Vector3.Normalize(attackTargetPos - mBattleEraserList[i].transform.position) * CalcManager.mCalcFloat;
				
				// 2次元ベクトル同士の回転
				Vector3 eneVec = CalcManager.mCalcVector3;
				CalcManager.mCalcFloat = Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
				// Rotates in the XZ plane by angle a: (0,0,2) with a = 0.05 becomes about (-0.1,
				// 0, 2.0).
				eneVec.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
				eneVec.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
				eneVec.y = 0.0f;
				mBattleEraserList[i].rigidbody.velocity = eneVec;
				
				// Spin about Y equals speed times rotation power, then reversed and multiplied by
				// four.
				CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, eneVec) * mBattleEraserList[i].GetRotPower();
				CalcManager.mCalcVector3.x = 0.0f;
				CalcManager.mCalcVector3.z = 0.0f;
				mBattleEraserList[i].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4;
				mBattleEraserList[i].STATE_STOP_CHECK(); // 止まったら止まる確認開始
				mBattleEraserList[i].STATE_STOP_CHECK(); // 止まったら止まる確認開始
				mAtaackInterval[i] = Random.Range(1.0f, ATTACK_INTERVAL);
			}
		}
	}

	/// <summary>
	/// True when every other enemy is dropped and, unless _includingPlayer is false, the player's
	/// eraser is dropped too.
	/// </summary>
	public bool IsAllDestroyOtherThanMyOwn(int _no, bool _includingPlayer = true)
	{
		// プレイヤーも含めて対戦家存在しないか確認
		if(_includingPlayer && !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop())
		{
			return false ;
		}
		
		for(int i = 0; i < mBattleEraserList.Length; i++)
		{
			if(i != _no && !mBattleEraserList[i].IsDrop())
			{
				return false ;
			}
		}
		return true ;
	}
}
