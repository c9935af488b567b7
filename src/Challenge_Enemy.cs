/*
 * Runs one enemy eraser as a small state machine built on StateBaseClass. STATE_STOP_CHECK watches
 * the rigidbody until it comes to rest, StateStop holds it there and goes back to checking if it
 * moves again, and a goal trigger or STATE_DROP puts it into the drop state. Other classes in this
 * document launch it by setting its velocity, call STATE_STOP_CHECK, and then poll IsStop,
 * IsStopDecision, IsDrop and IsDropDecision to decide turns. Physics callbacks add the collision
 * wave, the death particle and the sounds, and can wake a standby enemy on contact.
 */
using UnityEngine;

public class Challenge_Enemy : StateBaseClass {

	// コンポーネント
	private Vector3 mDefPos;		// 初期位置
	private Quaternion mDefRot;		// 初期回転
	/// <summary>
	/// Respawn points injected by SetCreateAnchor; ResetPuck steps mCreateNum through them in a
	/// cycle.
	/// </summary>
	private GameObject[] mCreateAnchor;	// 初期位置のアンカー
	private int mCreateNum;			// ステージ生成数

	/// <summary>
	/// Applied to both the linear and the angular velocity magnitude; the eraser counts as at rest
	/// only when both are at or below it.
	/// </summary>
	private float STOP_SPEED = 0.05f;	// 停止時の最終スピード

	/// <summary>
	/// One shared instance: Init reparents it under the player manager, and OnCollisionEnter moves
	/// it to each new contact point.
	/// </summary>
	public ParticleSystem mCrashWaveEffect;		// 衝突波エフェクト
	/// <summary>
	/// Created by PlayDeathEffect on its first call and reused after that.
	/// </summary>
	private ParticleSystem mDeathEffect;		// 消滅エフェクト
	
	[HeaderAttribute("消滅エフェクト色")]
	[SerializeField]
	private Color mDeathEffectColor = Color.white;

	private bool mDeathFlg;			// 消滅フラグ
	private bool mStopFlg;			// 静止フラグ
	private bool mChangeTurnFlg;	// ターンチェンジフラグ

	/// <summary>
	/// Trail that plays while stop checking sees motion; its emission rate follows the current
	/// speed.
	/// </summary>
	public ParticleSystem mAfterEffect;	// 動いた後のエフェクト

	public ParticleSystem mBossEffect;	// ボスキャラのオーラエフェクト

	private float APPER_TIME = 0.3f;	// 出現アニメーションの時間

	[HeaderAttribute("待機フラグ")]
	[SerializeField]
	private bool mIsStandby;		// 待機フラグ

	private Vector3 mDefScale;		// 初期のスケール
	private Color[] mPlayerColor = new Color[4];
	private float STOP_POS_Y = 3;		// 衝突判定の高さ位置

	private int mPlayerNo;			// プレイヤーナンバー

	private bool mEraserResetFlg;	// 消しゴムリセットフラグ

	private bool SE_FLG;
	private float DROP_INTERVAL = 2f;
	private float STANDBY_DERAY = 1f;

	private float mStopTime;	// 停止時間
	private float mDropTime;	// 落下時間

	[SerializeField]
	[HeaderAttribute("接触すると動き出す")]
	private bool IS_CONTACT_WAKE_UP;	// 接触すると待機を解除する

	[SerializeField]
	private float SHOOT_POWER = 150f;		// 弾く威力補正

	[SerializeField]
	private float ROT_POWER = 50f;	// 回転威力補正

	/// <summary>
	/// Once set, StateStopCheck treats the eraser as stopped whatever its speed, and StateStop no
	/// longer returns it to checking.
	/// </summary>
	private bool mDirectStopFlg;	// 停止タイム超えた時の強制停止フラグ
	private float mDirectStopTime;	// 停止タイム
	/// <summary>
	/// Fixed cap in seconds. A positive stage limit can force the stop earlier, but never later
	/// than this.
	/// </summary>
	private float STOP_TIME_LIMIT = 6f;		// 停止タイムのリミット

	// Init
	public override void Init()
	{
		mDefPos = transform.position;	// 初期位置
		mDefRot = transform.rotation;	// 初期回転

		mDeathFlg = false;		// 消滅フラグFALSE
		mStopFlg = false;		// 静止フラグFALSE
		mChangeTurnFlg = false;	// ターンチェンジフラグFALSE

		mEraserResetFlg= false;	// 消しゴムリセットフラグFALSE

		// エフェクトの親を取得
		mCrashWaveEffect.transform.parent = Challenge_PlayerManager.Instance.transform;
	
		mDefScale = gameObject.transform.localScale;
		
		// Clears the linear velocity so the eraser starts this round at rest.
		gameObject.rigidbody.velocity = Vector3.zero;
		
		//自分と味方で色合いを変える。
		mPlayerColor[0] = new Color( 0, 255, 0);
		mPlayerColor[1] = new Color(255,   0, 0);
		mPlayerColor[2] = new Color(0,    33, 255);
		mPlayerColor[3] = new Color(255, 227, 0);

		// A forced stop left over from an earlier round would otherwise end the next stop check at
		// once.
		mDirectStopFlg = false;
	}

	// 待機フラグ
	public bool IsStandby()
	{
		return mIsStandby;
	}

	// 停止チェック状態
	public void STATE_STOP_CHECK()
	{
		// Restarts the check clock and clears any forced stop, so each check gets its full time
		// budget, for example 6 seconds when the stage sets no limit.
		mDirectStopTime = 0;
		mDirectStopFlg = false;
		SetState( StateStopCheck );
	}

	// 停止チェック
	private void StateStopCheck()
	{
		mDirectStopTime += Time.deltaTime;
		if( mDirectStopTime >= STOP_TIME_LIMIT )
		{
			mDirectStopFlg = true;
		}

		// A stage limit of zero or less leaves only the 6-second cap. With a limit of 3, the stop
		// is forced after 3 seconds; with a limit of 10, the 6-second cap fires first.
		if( SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit() > 0 )
		{
			if( mDirectStopTime >= SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit() )
			{
				mDirectStopFlg = true;
			}
		}

		//--- 移動が停止している判定
		if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) <= STOP_SPEED && CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity ) <= STOP_SPEED || mDirectStopFlg )
		{
			// エフェクトを止める
			mAfterEffect.Stop();

			// Reached when both speeds are at or below STOP_SPEED, or when the forced flag is set.
			// Because && binds tighter than ||, a forced stop applies whatever the speeds are.
			if( !IsDrop() )
			{
				// 一度ここにきたら、次から処理スキップ
				mStopTime = 0;
				// mStopTime restarts here, so IsStopDecision measures time from this stop.
				SetState( StateStopInit, StateStop );
			}
		}
		else
		{
			// エフェクトを再生する
			if( mAfterEffect.isPlaying == false )
			{
				mAfterEffect.Play();
				mAfterEffect.loop = true;
			}
			// Emission is twice the speed: a body moving at 4 units per second emits at rate 8.
			mAfterEffect.emissionRate = CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) * 2f;
		}
	}

	// 停止チェック
	public bool IsStopCheck()
	{
		return IsState( StateStopCheck );
	}

	// 完全停止
	private void StateStopInit()
	{
		mStopFlg = true;
	}

	private void StateStop()
	{
		// Counts the time spent at rest. If either speed rises above STOP_SPEED, the eraser goes
		// back to stop checking, unless the stop was forced, in which case it stays stopped.
		mStopTime += Time.deltaTime;
		if( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) > STOP_SPEED || CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity ) > STOP_SPEED )
		{
			// すごくゆっくり動く時に連続で何度も停止してしまうのを防ぐため、フラグで判定
			if( !mDirectStopFlg )
			{
				SetState( StateStopCheck );
			}
		}
	}

	// 停止
	public bool IsStop()
	{
		return IsState( StateStop ); 
	}

	// 完全に停止したと判定ができるか(止まってからなんフレームか)
	public bool IsStopDecision()
	{
		// Requires a quarter second in StateStop, so a stop that lasts only a moment before motion
		// resumes does not count.
		return IsState( StateStop ) && mStopTime >= 0.25f;
	}

	// 消え
	private void StateDeathInit()
	{
		mDeathFlg = true;

		Debug.Log( "My Death" );
	}

	private void StateDeath()
	{

	}

	// 消え
	public bool IsDeath()
	{ 
		return mDeathFlg; 
	}

	// ターンチェンジ
	private void StateChangeTurnInit()
	{
		Debug.Log( "My ChangeTurn" );
	}

	private void StateChangeTurn()
	{

	}

	// ターンチェンジ
	public bool IsChangeTurn()
	{
		return mChangeTurnFlg; 
	}
	
	public void STATE_CHANGE_TURN()
	{
		SetState( StateChangeTurnInit, StateChangeTurn );
	}

	// 落下
	private void StateDropInit()
	{
		Debug.Log( "Drop : " + gameObject.name );
	}

	// 落下
	private void StateDrop()
	{
		mDropTime += Time.deltaTime;
	}

	// 完全に落下したと判定ができるか(落下してからなんフレームか)
	public bool IsDropDecision()
	{
		// Uses the same quarter-second rule, timed from STATE_DROP or the goal trigger, which both
		// reset mDropTime.
		return IsState( StateDrop ) && mDropTime >= 0.25f;
	}

	// 落下
	public bool IsDrop()
	{
		return IsState( StateDrop ); 
	}
	
	// 落下
	public void STATE_DROP()
	{
		// Sets the inherited interval to DROP_INTERVAL (2) and restarts the drop clock before
		// switching to the drop state.
		mIntervalTime = DROP_INTERVAL;
		mDropTime = 0;

		SetState( StateDropInit, StateDrop );
	}

	// リセットさせる
	private void ResetPuck()
	{
		mDirectStopFlg = false;
		// Moves to the next anchor with wraparound: with three anchors, index 2 goes to 0. The
		// anchors must already be set through SetCreateAnchor, and both velocities are zeroed so
		// the eraser respawns at rest.
		mCreateNum = ( mCreateNum + 1 ) % ( mCreateAnchor.Length );
		transform.position = mCreateAnchor[mCreateNum].transform.position;
		transform.rotation = mCreateAnchor[mCreateNum].transform.rotation;

		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;
	}
	
	// 当たり判定に入った場合
	void OnTriggerEnter( Collider col )
	{
		// フィールドの場合は終了
		if( col.gameObject.tag == "Field" )
		{
			// Contacts with the Field tag are ignored here and in every other physics callback
			// below.
			return;
		}
		
		// ゴールの場合
		if( col.gameObject.tag == "GoalCheck" )
		{
			// 止まっていたらゴールイン判定にする必要あり
			if( IsStopCheck() || IsStop() || IsStandby() )
			{
				// Reached only when the eraser is stop checking, stopped or on standby. The trail
				// stops, and the drop state, death effect and death sound all start together.
				mAfterEffect.Stop();

				mDropTime = 0;
				SetState( StateDropInit, StateDrop );

				// 消滅エフェクト
				PlayDeathEffect();

				// 死んだ時のSE
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH );
			}
		}
	}
	
	/// <summary>
	/// Repeats the goal test on every frame of contact, so an eraser that enters the goal in some
	/// other state still drops once it reaches one of the three states. The !IsDrop guard keeps the
	/// drop and the effects from restarting on every frame.
	/// </summary>
	void OnTriggerStay( Collider col )
	{
		// フィールドの場合は終了
		if( col.gameObject.tag == "Field" )
		{
			return;
		}
		
		// ゴールの場合
		if( col.gameObject.tag == "GoalCheck" )
		{
			// 止まっていたらゴールイン判定にする必要あり
			if( ( IsStopCheck() || IsStop() || IsStandby() ) && !IsDrop() )
			{
				// エフェクト停止
				mAfterEffect.Stop();

				Debug.Log( "OnTriggerStay : " + mPlayerNo );

				mDropTime = 0;
				SetState( StateDropInit, StateDrop );

				// 消滅エフェクト
				PlayDeathEffect();

				// 死んだ時のSE
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH );
			}

			return;
		}
	}

	void OnCollisionEnter( Collision col )
	{
		// フィールドの場合は終了
		if( col.gameObject.tag == "Field" )
		{
			return;
		}
		
		// パーティクルを生成
		if( !mCrashWaveEffect.isPlaying )
		{
			// The single wave plays only when it is idle, so a burst of contacts produces one wave
			// and one hit sound, placed at the first contact point.
			mCrashWaveEffect.transform.position = col.contacts[0].point;
			mCrashWaveEffect.Play();

			// 衝突時のSE
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_HIT );
		}

		// With this option set, any collision that is not with the Field ends standby.
		if( IS_CONTACT_WAKE_UP )
		{
			mIsStandby = false;
		}
	}
	
	void OnCollisionExit( Collision col )
	{
		// フィールドの場合は終了
		if( col.gameObject.tag == "Field" )
		{
			return;
		}
	}

	// 死亡エフェクト再生(共通化)
	public void PlayDeathEffect()
	{
		// The first call loads the prefab from Resources, instantiates it, parents the copy under
		// the player manager, and applies the color and a -90 degree X rotation. Every call then
		// moves that single instance to this eraser and plays it again.
		if( mDeathEffect == null )
		{
			mDeathEffect = ((GameObject)Resources.Load( "Challenge/Effect/DeathEffect" )).GetComponent<ParticleSystem>();
			mDeathEffect = Instantiate( mDeathEffect ) as ParticleSystem;
			
			mDeathEffect.transform.parent = Challenge_PlayerManager.Instance.transform;

			mDeathEffect.startColor = mDeathEffectColor;
			mDeathEffect.transform.rotation = Quaternion.Euler( new Vector3( -90, 0, 0 ) );
		}
		
		mDeathEffect.transform.position = transform.position;
		mDeathEffect.Play();
	}
	
	// 死亡
	public void Death()
	{
		// 消滅エフェクト
		PlayDeathEffect();
		
		// 死んだ時のSE
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_DEATH );

		// エフェクト停止
		mAfterEffect.Stop();

		// Unlike the goal path, this leaves the state unchanged. It only plays the effects, stops
		// the trail and sets the inherited interval.
		mIntervalTime = DROP_INTERVAL;
	}

	// ステートメソッド
	public StateBaseClass.StateMethod GetStateMethod()
	{
		return GetState();
	}

	// プレイヤーナンバー設定
	public void SetPlayerNo( int _no )
	{
		mPlayerNo = _no;
	}

	// エフェクトを破棄
	public void DestroyEffect()
	{
		// Both effects are parented under the player manager rather than under this eraser, so
		// destroying the eraser does not remove them.
		DestroyObject( mCrashWaveEffect.gameObject );
		DestroyObject( mDeathEffect.gameObject );
	}

	// 外部から生成位置のアンカーを差し込む
	public void SetCreateAnchor( GameObject[] _createAnchor )
	{
		mCreateAnchor = _createAnchor;
	}

	// 停止タイムが切れた時の強制フラグ設定
	public void SetDirectStopFlg( bool _flg )
	{
		// Lets a caller force or clear the stop, independently of the time limits.
		mDirectStopFlg = _flg;
	}

	// 威力補正値
	public float GetShootPower()
	{
		// The callers divide this by 17 to get the launch speed.
		return SHOOT_POWER;
	}

	// 回転力補正値
	public float GetRotPower()
	{
		// Multiplier that the callers apply to the launch spin.
		return ROT_POWER;
	}
}
