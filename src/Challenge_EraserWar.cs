/*
 * Runs enemy groups that attack the player's eraser on timers instead of by turn. Each group keeps
 * a current attacker index, and each idle eraser has its own countdown. When a countdown runs out,
 * the group's current attacker is launched at the player, the index moves on, and the whole group
 * restarts stop checking. Moving and dropped erasers skip their countdown, so a group pauses until
 * its undropped erasers settle again.
 */
using UnityEngine;

public class Challenge_EraserWar : MonoBehaviour {

	// 相手の攻め内容
	[System.Serializable]
	public struct BATTLE_ERASER
	{
		public	Challenge_Enemy[] mEraser;	// エレイサー

		// 停止チェック開始
		public void STATE_STOP_CHECK()
		{
			// Dropped erasers are skipped so that they stay in the drop state.
			for( int i = 0 ; i < mEraser.Length ; ++i )
			{
				if( !mEraser[i].IsDrop() )
				{
					mEraser[i].STATE_STOP_CHECK();
				}
			}
		}
	}
	[SerializeField]
	private BATTLE_ERASER[]	mBattleEraserList;		// 攻め、エネミーの情報

	/// <summary>
	/// Per group, the index of the eraser that shoots next.
	/// </summary>
	private int[] mAtaackEraserNo;					// 攻撃する消しゴムの情報
	/// <summary>
	/// Indexed [group, eraser] in Update, with two slots per group.
	/// </summary>
	private float[,] mAtaackInterval;				// 攻め間隔
	private float ATTACK_INTERVAL = 3;				// 攻撃間隔
	private float ENEMY_DIR_TILT;					// 方向誤差補正値

	[SerializeField]
	private float ENEMY_ERROR = 5f;					// 敵方向誤差

	void Start()
	{
		// 方向の誤差角度調整
		ENEMY_DIR_TILT = ( Mathf.PI / 180 ) * ENEMY_ERROR;

		// 攻め対象を決める。今回は50%のランダム
		mAtaackEraserNo = new int[mBattleEraserList.Length];
		mAtaackInterval = new float[mBattleEraserList.Length,2];	// 0:カウント実行値 1:設定値
		for( int i = 0 ; i < mAtaackEraserNo.Length ; ++i )
		{
			// Random.Range with int bounds excludes the upper bound, so each group starts with
			// eraser 0 or 1.
			mAtaackEraserNo[i] = Random.Range( 0, 2 );
		}
		for( int i = 0 ; i < mAtaackEraserNo.Length ; ++i )
		{
			for( int j = 0 ; j < 2 ;++j )
			{
				// Staggered first delays of 0.5 + i + j: group 0 gets 0.5 and 1.5 seconds, and
				// group 1 gets 1.5 and 2.5.
				mAtaackInterval[i,j] =  0.5f + ( i + j );
			}
		}

		// 各エネミー停止か否かチェック開始
		for( int i = 0 ; i < mBattleEraserList.Length ; ++i )
		{
			for( int j = 0 ; j < mBattleEraserList[i].mEraser.Length ; ++j )
			{
				mBattleEraserList[i].mEraser[j].STATE_STOP_CHECK();
			}
		}
	}

	void Update()
	{
		// 各処理終了か、ゲーム開始してなかったら処理なし
		if( !Challenge_PlayerManager.Instance.GetGameStartFlg()					||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()		||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()		||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
		{
			return;
		}

		for( int i = 0 ; i < mBattleEraserList.Length ; ++i )
		{
			for( int j = 0 ; j < mBattleEraserList[i].mEraser.Length ; ++j )
			{
				// 移動していたり、ドロップしたら動作無しに
				if( mBattleEraserList[i].mEraser[j].IsDrop() || mBattleEraserList[i].mEraser[j].IsStopCheck() )
				{
					continue;
				}

				// 初めは片方にアタック、次にもう一つをアタック
				mAtaackInterval[i,j] -= Time.deltaTime;
				// The timer belongs to eraser j, but the shot goes to the group's current
				// attacker; if that attacker has dropped, j takes its place.
				if( mAtaackInterval[i,j] <= 0)
				{
					if( mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].IsDrop() )
					{
						mAtaackEraserNo[i] = j;
					}
					//--- シュート
					// プレイヤーに向かってシュートする（座標設定）
					CalcManager.mCalcFloat = mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].GetShootPower() / 17;
					CalcManager.mCalcVector3 = Vector3.Normalize( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).transform.position - mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].transform.position ) * ( CalcManager.mCalcFloat );

					Vector3 vecTilt = CalcManager.mCalcVector3;
					CalcManager.mCalcFloat = Random.Range( -ENEMY_DIR_TILT, ENEMY_DIR_TILT );
					vecTilt.x = CalcManager.mCalcVector3.x * Mathf.Cos( CalcManager.mCalcFloat ) - CalcManager.mCalcVector3.z * Mathf.Sin( CalcManager.mCalcFloat );
					vecTilt.z = CalcManager.mCalcVector3.x * Mathf.Sin( CalcManager.mCalcFloat ) + CalcManager.mCalcVector3.z * Mathf.Cos( CalcManager.mCalcFloat );
					vecTilt.y = 0;
					mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].rigidbody.velocity = vecTilt;

					// 速度を入れた値を元に、角速度の値代入を決める
					CalcManager.mCalcVector3.y = CalcManager.Length( CalcManager.mVector3Zero, vecTilt ) * mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].GetRotPower();
					CalcManager.mCalcVector3.x = 0;
					CalcManager.mCalcVector3.z = 0;
					mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].rigidbody.angularVelocity = ( ( CalcManager.mCalcVector3 ) * ( -4 ) );

					// エネミー停止か否か
					mBattleEraserList[i].mEraser[mAtaackEraserNo[i]].STATE_STOP_CHECK();

					// 次のエネミーのショット
					mAtaackEraserNo[i] = ( mAtaackEraserNo[i] + 1 ) % ( mBattleEraserList[i].mEraser.Length );

					// 全てのエネミーの停止判定をチェック
					mBattleEraserList[i].STATE_STOP_CHECK();

					// Only eraser j's timer resets, to 3 seconds, and it counts down again only
					// after j leaves stop checking.
					mAtaackInterval[i,j] = ATTACK_INTERVAL;
				}
			}
		}
	}
}
