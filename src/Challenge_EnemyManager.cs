/*
 * Shoots the enemy erasers at the player's eraser in turn, one enemy per enemy turn. After the
 * game-state checks, each frame waits until the player's eraser and every enemy are stopped or
 * dropped. It then launches the current enemy with a speed taken from its shoot power and a random
 * yaw error, and starts its stop check. When that enemy stops or drops, it sets the stage
 * manager's enemy-stop flag and moves on to the next enemy that has not dropped. While that flag
 * is clear, a drop by the player's eraser marks a once-failure.
 */
using UnityEngine;

public class Challenge_EnemyManager : SingletonCustom<Challenge_EnemyManager> {
	
	[SerializeField]
	private Challenge_Enemy[] mEnemy;		// 敵情報

	private int mEnemyMoveNo;				// 現在動かしているエネミーの番号
	/// <summary>
	/// Radians computed in Awake from the ENEMY_ERROR degrees: 5 gives about 0.0873.
	/// </summary>
	private float ENEMY_DIR_TILT;			// 方向誤差補正

	[SerializeField]
	private float ENEMY_ERROR = 5f;			// 敵方向誤差

	/// <summary>
	/// Set once this turn's shot has been handled, fired or skipped, and cleared when the turn
	/// ends.
	/// </summary>
	private bool mShotFlg;					// ショットフラグ
	private bool mFreezeFlg;				// 共通化フリーズフラグ

	[SerializeField]
	[HeaderAttribute("回転威力調整")]
	private bool ROT_ADJUST;				// 回転威力調整

	[SerializeField]
	[HeaderAttribute("条件付き移動開始")]
	private bool MOVE_CONDITIONS;			// 条件つき移動開始

	/// <summary>
	/// With MOVE_CONDITIONS set, shots are skipped until a collider with the player tag enters this
	/// object's trigger.
	/// </summary>
	private bool isMoveConditions = true;	// プレイヤーが触れるまでtrue

	void Awake()
	{
		ENEMY_DIR_TILT = ( Mathf.PI / 180 ) * ENEMY_ERROR;

		// 各エネミー停止か否かチェック開始
		for( int i = 0 ; i < mEnemy.Length ; ++i )
		{
			// Every enemy starts in stop checking, so IsAllEnemyStop holds only after each one has
			// settled or dropped.
			mEnemy[i].STATE_STOP_CHECK();
		}

		// エネミー初期番号
		mEnemyMoveNo = 0;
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

		// フリーズ中か否か
		if( mFreezeFlg )
		{
			// Freezing ends the enemy turn at once and drops any pending shot.
			SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );
			mShotFlg = false;
		}
		// 敵のターンかチェック
		else if( SingletonCustom<Challenge_StageManager>.Instance.IsEnemy() )
		{
			// プレイヤーのエレイサーがある場合で、プレイヤーのターンか調べる
			if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStop() && IsAllEnemyStop() && !SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() )
			{
				// ショット処理してない時に入る
				if( !mShotFlg )
				{
					// While the conditional start blocks shooting, the velocity is left unchanged,
					// but the stop check and the shot flag below still run, so the turn passes
					// without a shot.
					if( !MOVE_CONDITIONS || !isMoveConditions )
					{
						//--- シュート
						Debug.Log( "弾く" );

						// プレイヤーに向かってシュートする（座標設定）
						CalcManager.mCalcFloat = mEnemy[mEnemyMoveNo].GetShootPower() / 17;
						// The speed toward the player is shoot power / 17: 150 gives about 8.82.
						CalcManager.mCalcVector3 = Vector3.Normalize( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).transform.position - mEnemy[mEnemyMoveNo].transform.position ) * ( CalcManager.mCalcFloat );

						Vector3 vecTilt = CalcManager.mCalcVector3;
						CalcManager.mCalcFloat = Random.Range( -ENEMY_DIR_TILT, ENEMY_DIR_TILT );
						// Rotates the direction in the XZ plane by a random angle within plus or
						// minus ENEMY_DIR_TILT; y is then zeroed so the shot stays flat.
						vecTilt.x = CalcManager.mCalcVector3.x * Mathf.Cos( CalcManager.mCalcFloat ) - CalcManager.mCalcVector3.z * Mathf.Sin( CalcManager.mCalcFloat );
						vecTilt.z = CalcManager.mCalcVector3.x * Mathf.Sin( CalcManager.mCalcFloat ) + CalcManager.mCalcVector3.z * Mathf.Cos( CalcManager.mCalcFloat );
						vecTilt.y = 0;
						mEnemy[mEnemyMoveNo].rigidbody.velocity = vecTilt;

						// 角速度指定にあわせて値代入(角速度に入れる値は、速度を入れた値を元に計算)
						CalcManager.mCalcVector3.y = CalcManager.Length( CalcManager.mVector3Zero, vecTilt );
						CalcManager.mCalcVector3.x = 0;
						CalcManager.mCalcVector3.z = 0;

						// 回転指定している場合は、回転補正値を反映
						if( ROT_ADJUST )
						{
							CalcManager.mCalcVector3.y *= mEnemy[mEnemyMoveNo].GetRotPower();
						}

						mEnemy[mEnemyMoveNo].rigidbody.angularVelocity = ( ( CalcManager.mCalcVector3 ) * ( -4 ) );
					}

					// After this, the shot enemy is stop checking, so IsAllEnemyStop fails and the
					// block is skipped until the enemy settles; the branch below then ends the
					// turn.
					mEnemy[mEnemyMoveNo].STATE_STOP_CHECK();
					mShotFlg = true;
				}

				// 停止状態の場合
				if( mEnemy[mEnemyMoveNo].IsStop() || mEnemy[mEnemyMoveNo].IsDrop() )
				{
					Debug.Log( "ターン切り替え" );

					SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );
					mShotFlg = false;

					// もし敵がまだ残っている場合は
					if( !IsAllEnemyDestroy() )
					{
						// The loop terminates because at least one enemy has not dropped, and the
						// index wraps modulo the enemy count.
						do
						{
							// 次の順番に行くが、ドロップ中の場合(動かないレベルではなく、もう使ってない場合)
							mEnemyMoveNo = ( mEnemyMoveNo + 1 ) % mEnemy.Length;
						}while( mEnemy[mEnemyMoveNo].IsDrop() );
					}
				}
			}
		}

		// プレイヤーがドロップを始めたらゲームオーバー判定
		if( SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false )
		{
			if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsDrop() )
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed( true );
			}
		}
	}

	// エネミーがすべて落下したか取得
	public bool IsAllEnemyDestroy()
	{
		// An empty array also returns true.
		for( int i = 0 ; i < mEnemy.Length ; ++i )
		{
			if( !mEnemy[i].IsDrop() )
			{
				return false;			// 消滅してないので、すべて消滅はしてない
			}
		}

		return true;					// すべて消滅している
	}

	// エネミーがすべて停止しているか
	public bool IsAllEnemyStop()
	{
		for( int i = 0 ; i < mEnemy.Length ; ++i )
		{
			if( !mEnemy[i].IsStop() && !mEnemy[i].IsDrop() )
			{
				return false;			// 動いているエネミーがいる
			}
		}

		return true;					// すべて停止か落下している
	}

	// フリーズフラグ設定
	public void SetFreezeFlg( bool _flg )
	{
		mFreezeFlg = _flg;
	}

	// プレイヤーが触れたことを検出
	public void OnTriggerEnter( Collider _col )
	{
		// プレイヤーが先にあたったら、条件付き停止解除
		if( _col.tag == Challenge_Data.TAG_PLAYER )
		{
			Debug.Log( "isMoveConditions = false;" );

			isMoveConditions = false;
		}
	}
}
