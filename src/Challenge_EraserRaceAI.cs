/*
 * Steers one race enemy from anchor to anchor. Once the game has started and any retry wait has
 * passed, it launches this object's rigidbody toward the anchor after the one it currently rests
 * in. It then waits for the paired Challenge_Enemy to stop before the next shot. Every frame it
 * keeps the stage's enemy-stop flag set and copies its rigidbody constraints onto the player's
 * eraser.
 */
using UnityEngine;

public class Challenge_EraserRaceAI : MonoBehaviour {

	[SerializeField]
	private Challenge_Enemy mEnemy;		// 敵鉛筆情報

	private bool mShotFlg;				// ショットフラグ

	// 移動目印を次へとすすめる判定付け
	public Challenge_EraserRaceAnchor[]	mRouteAnchor;
	private Vector3 mRoutePos;

	[SerializeField]
	private float START_WAIT_TIME;		// スタート待ち時間
	private float mStartWaitTime;		// スタート時間

	[SerializeField]
	private float WAIT_TIME;			// ショット待ち時間
	private float mWaitTime;	// 待ち時間

	// 待ち時間があるか、ないかの判定
	private bool mWaitFlg;

	/// <summary>
	/// 9 degrees in radians, about 0.157.
	/// </summary>
	private float TARGET_DIR_TILT = (Mathf.PI/180)*9;	// 方向誤差

	// 初期化
	void Awake()
	{
		//リトライしたら待機
		if( Scene_Challenge.gsChallengeRetry )
		{
			// On a retry, the AI waits until the player first moves, then 0.5 seconds more.
			START_WAIT_TIME = 0.5f;
			mWaitFlg = true;
		}
		else
		{
			mWaitFlg = false;
		}
	}

	void Update()
	{
		// ゲーム開始してなかったら処理なし
		if( !Challenge_PlayerManager.Instance.GetGameStartFlg()				||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()	||
			SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()	)
		{
			return;
		}

		// エネミーは常に停止扱いにしておく
		SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );

		// プレイヤーの情報を見て、制約状態を合わせる
		Challenge_PlayerManager.Instance.GetMyEraser( -1 ).rigidbody.constraints = rigidbody.constraints;

		// プレイヤーが動き出したら待機解除
		if( Challenge_PlayerManager.Instance.GetMyEraser( -1 ).IsStopCheck() )
		{
			// The player's eraser entering stop checking counts as its first move.
			mWaitFlg = false;
		}

		// 待ち時間だったら
		if( mWaitFlg )
		{
			return;
		}

		// スタート待ち時間
		mStartWaitTime += Time.deltaTime;
		if( mStartWaitTime < START_WAIT_TIME )
		{
			return;
		}

		// 流れ始めたしても、次のアンカーにいたるまで一定時間操作ができないように
		// 一定時間待つ
		mWaitTime -= Time.deltaTime;
		//--- シュート
		if( !mShotFlg && mWaitTime <= 0 )
		{
			// ターゲットに向かってシュートする（座標設定）
			CalcManager.mCalcFloat = 300f / 34;
			// mWaitTime starts at zero, so the first shot fires as soon as the start wait ends.
			// Later shots need both WAIT_TIME to pass and the enemy to have stopped. The speed is
			// fixed at 300 / 34, about 8.82.
			CalcManager.mCalcVector3 = Vector3.Normalize( GetRoutePos() - transform.position ) * CalcManager.mCalcFloat;

			Vector3 vecTilt = CalcManager.mCalcVector3;
			CalcManager.mCalcFloat = Random.Range( -TARGET_DIR_TILT, TARGET_DIR_TILT );
			vecTilt.x = CalcManager.mCalcVector3.x * Mathf.Cos( CalcManager.mCalcFloat ) - CalcManager.mCalcVector3.z * Mathf.Sin( CalcManager.mCalcFloat );
			vecTilt.z = CalcManager.mCalcVector3.x * Mathf.Sin( CalcManager.mCalcFloat ) + CalcManager.mCalcVector3.z * Mathf.Cos( CalcManager.mCalcFloat );
			vecTilt.y = 0;
			rigidbody.velocity = vecTilt;

			// 角速度指定にあわせて値代入(角速度に入れる値は、速度を入れた値を元に計算)
			CalcManager.mCalcVector3.y = CalcManager.Length( CalcManager.mVector3Zero, vecTilt );
			CalcManager.mCalcVector3.x = 0;
			CalcManager.mCalcVector3.z = 0;
			// The spin about Y is the speed times -4, about -35.3, with no rot power applied.
			rigidbody.angularVelocity = ( ( CalcManager.mCalcVector3 ) * ( -4 ) );

			mEnemy.STATE_STOP_CHECK();
			mShotFlg = true;
			mWaitTime = WAIT_TIME;
		}

		// 停止状態の場合
		if( mEnemy.IsStop() )
		{
			// Clearing the flag allows the next shot once mWaitTime has also run out.
			mShotFlg = false;
		}
	}

	// 次に向かうポジションを検出
	private Vector3 GetRoutePos()
	{
		// Scans from the last anchor down and takes the first one reporting this object as
		// staying, then targets the next anchor with wraparound: with 4 anchors, a stay at index 3
		// targets index 0. If no anchor reports a stay, the previous target is reused, and it
		// starts as the zero vector.
		for( int i = mRouteAnchor.Length - 1 ; i >= 0 ; --i )
		{
			if( mRouteAnchor[i].IsStay() && mRouteAnchor[i].GetStayObj() == gameObject )
			{
				mRoutePos = mRouteAnchor[ ( ( i + 1 ) % mRouteAnchor.Length ) ].transform.position;
				Debug.Log( "Name = " + gameObject.name + " : No = " +( ( i + 1 ) % mRouteAnchor.Length ) );
				break;
			}
		}

		return mRoutePos;
	}
}
