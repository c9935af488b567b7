/*
 * Runs a physics object through standby, stop-check, stop and drop states using the base class's
 * SetState and IsState. Init starts stop check, which moves to stop once linear and angular speed
 * fall below thresholds, or forces stop after DIRECT_STOP_TIME. Stop goes back to stop check when
 * motion resumes. A "GoalCheck" trigger switches to drop, may report a failure and plays an
 * effect. "MyPack" collisions record which players hit it, and the fall player is taken from the
 * crash player while IsFall holds.
 */
using UnityEngine;

public class Challenge_Object : StateBaseClass {

	private bool mStopFlg;
	private bool mDropFlg;

	[SerializeField]
	private bool FALL_NG_FLG;

	private float mStopTime;
	private float mDropTime;

	public bool DROP_NG_FLG;

	public bool DEATH_EFFECT_FLG;
	private ParticleSystem mDeathEffect;
	[SerializeField]
	[Header("消滅エフェクト色")]
	private Color mDeathEffectColor = Color.white;

	[SerializeField]
	private Vector3 FALL_CHECK_ROT = new Vector3(45.0f, 360.0f, 45.0f);
	private float STOP_SPEED = 0.1f;

	private bool mDirectStopFlg;

	[Header("強制停止時間")]
	[SerializeField]
	private float DIRECT_STOP_TIME = 10.0f;

	[SerializeField]
	[Header("減衰する")]
	private bool IS_DECAY_VELOCITY;
	[Header("回転のみ減衰する")]
	[SerializeField]
	private bool IS_DECAY_ROT_ONLY;
	[SerializeField]
	[Header("減衰有効値(この値以下になった場合に減速開始)")]
	private float DECAY_EFFECTIVE_VELOCITY = -1.0f;
	[SerializeField]
	[Header("減衰値")]
	private float DECAY_VELOCITY = 1.0f;
	[Header("減衰インターバル")]
	[SerializeField]
	private float DECAY_INTERVAL = 0.1f;
	private float mDecayInterval;

	public override void Init()
	{
		base.Init ();

		STATE_STOP_CHECK ();

		// DECAY_VELOCITY is inverted in place, so the inspector value acts as a divisor: 2.0
		// becomes 0.5. A second Init call would invert it back.
		DECAY_VELOCITY = 1.0f / DECAY_VELOCITY;
		mDecayInterval = 0.0f;
	}

	void Update ()
	{
		base.Update ();

		if(IS_DECAY_VELOCITY && rigidbody.IsSleeping() == false)
		{
			// A threshold of -1 or lower damps at any speed. Otherwise damping starts only once
			// speed is at or below the threshold.
			if(DECAY_EFFECTIVE_VELOCITY <= -1.0f || rigidbody.velocity.magnitude <= DECAY_EFFECTIVE_VELOCITY)
			{
				// mDecayInterval starts at 0, so damping first applies on the first qualifying
				// frame and then every DECAY_INTERVAL seconds.
				mDecayInterval -= Time.deltaTime;
				if(mDecayInterval <= 0.0f)
				{
					if (IS_DECAY_ROT_ONLY == false) 
					{
						rigidbody.velocity *= DECAY_VELOCITY;
					}
					// Angular velocity uses half the factor: with an inspector value of 2,
					// velocity is scaled by 0.5 and angular velocity by 0.25.
					rigidbody.angularVelocity *= (DECAY_VELOCITY / 2.0f);

					mDecayInterval = DECAY_INTERVAL;

				}
			}

		}

	}

#region 待機

	//--------------------------------
	// 待機
	//--------------------------------

	public void STATE_STANDBY()
	{
		SetState(StateStandbyInit, StateStandby, false);
	}

	void StateStandbyInit()
	{
		Debug.Log("Standby");
	}

	void StateStandby()
	{
	}

	public bool IsStandby()
	{
		return IsState (StateStandby);
	}

#endregion

#region 停止チェック

	//--------------------------------
	// 停止チェック
	//--------------------------------

	public void STATE_STOP_CHECK()
	{
		SetState(StateStopCheck, true);
	}

	void StateStopCheck ()
	{
		// After DIRECT_STOP_TIME seconds in this state, the body is zeroed, put to sleep and sent
		// to stop. The rest of the method still runs this frame.
		if (mStateTime >= DIRECT_STOP_TIME) {
			if (IsFall () == false) {
				mFallPLayer = null;
			}
			if (IsDrop () == false) {
				mStopTime = 0.0f;
			}
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.Sleep ();
			SetState (StateStopInit, StateStop, false);
		}

		// Entering stop needs angular speed at or below half of STOP_SPEED (0.05). Leaving stop in
		// StateStop uses the full 0.1, so small wobbles don't flip between the two states.
		if (CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.velocity) <= STOP_SPEED &&
			CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) <= STOP_SPEED * 0.5f) {
			if (IsDrop () == false) {
				mStopTime = 0.0f;
			}
			if (IsFall () == false) {
				mFallPLayer = null;
			}
			SetState (StateStopInit, StateStop, false);
		}

		// mFallPLayer takes the current crash player the first time the object is seen fallen, and
		// is cleared whenever the object is upright.
		if (IsFall ()) {
			if (mFallPLayer == null) {
				mFallPLayer = mCrashPlayer;
			}

			// 転倒NG判定
			if (FALL_NG_FLG) {
				Debug.Log ("転倒NGオブジェクトが転倒 : " + gameObject.name);
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed (true);
			}
		} else {
			mFallPLayer = null;
		}
	}

	public bool IsStopCheck()
	{
		return IsState (StateStopCheck);
	}

#endregion

#region 停止状態

	//--------------------------------
	// 停止状態
	//--------------------------------

	void StateStopInit ()
	{
		mStopFlg = true;
		mStopTime = 0.0f;
	}

	void StateStop ()
	{
		mStopTime += Time.deltaTime;

		// && binds tighter than ||, so linear speed above STOP_SPEED always leaves stop. Angular
		// speed does so only when DirectStop has not been called.
		if (CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.velocity) > STOP_SPEED ||
			CalcManager.Length (CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) > STOP_SPEED &&
			mDirectStopFlg == false) {
			mStopTime = 0.0f;
			SetState (StateStopCheck, true);
		} 

		if (IsFall ()) {
			if (mFallPLayer == null) {
				mFallPLayer = mCrashPlayer;
			}
		} else {
			mFallPLayer = null;
		}

	}

	public bool IsStopAfter()
	{
		// mStopTime restarts at 0 on entering stop, so this needs 0.05 s of continuous stop, and
		// IsStopDecision needs 0.5 s.
		return IsState (StateStop) && mStopTime >= 0.05f;
	}

	public bool IsStopDecision()
	{
		return IsState (StateStop) && mStopTime >= 0.5f;
	}

	public bool IsStop()
	{
		return IsState (StateStop);
	}
#endregion

#region 排出落下

	//--------------------------------
	// 落下
	//--------------------------------

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Field") 
		{
			return;
		}

		// 落下
		if (col.gameObject.tag == "GoalCheck") {
			// The IsDrop guard keeps a later GoalCheck contact from restarting the drop state and
			// its failure report.
			if (IsStopCheck () || IsStop () || IsStandby ()) {
				if (IsDrop () == false) {
					SetState (StateDropInit, StateDrop, false);
					Drop ();

					// 落下NG判定
					if (DROP_NG_FLG) {
						Debug.Log ("if(DROP_NG_FLG) : " + gameObject.name);
						SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed (true);
					}

					// 消滅エフェクト専用
					if (DEATH_EFFECT_FLG) {
						// The effect is created on first use, parented to the player manager, and
						// reused on later drops by moving it to this object.
						if (mDeathEffect == null) {
							mDeathEffect = (Instantiate ((Resources.Load ("Challenge/Effect/DeathEffect") as GameObject).GetComponent<ParticleSystem> ())) as ParticleSystem;
							mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
							mDeathEffect.startColor = mDeathEffectColor;
							mDeathEffect.transform.rotation = Quaternion.Euler (new Vector3 (-90.0f, 0.0f, 0.0f));
						}
						mDeathEffect.transform.position = transform.position;
						mDeathEffect.Play ();
					}

				}
			}
		}
	}
#endregion
	/// <summary>
	/// Every MyPack hit updates mLastHitPLayer and only the first sets mFirstHitPLayer.
	/// mCrashPlayer is filtered by direction.
	/// </summary>
	private Challenge_Player mLastHitPLayer;
	private Challenge_Player mFallPLayer;
	private Challenge_Player mCrashPlayer;
	private Challenge_Player mFirstHitPLayer;

	void OnCollisionEnter(Collision _col)
	{
		if(_col.gameObject.tag == "Field")
		{
			return;
		}

		// 当たったプレイヤー保存
		if (_col.gameObject.tag == "MyPack") {
		
			mLastHitPLayer = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject);
		
			// 最初にぶつかったプレイヤーを保存
			if (mFirstHitPLayer == null) {
				mFirstHitPLayer = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser (_col.gameObject);
			}

			// すでに保存してある場合は、向きが一致せず回転も弱ければスルー
			if (mCrashPlayer != null) {
				// An existing crash player is kept when the hitter's x or z velocity sign differs
				// from the sign of (object − contact point) on that axis and its angular speed is
				// under 5. For example, a hitter moving +x that touches the object's +x side is
				// ignored unless it spins fast.
				if ((Mathf.Sign (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser (_col.gameObject).rigidbody.velocity.x) != Mathf.Sign (transform.position.x - _col.contacts [0].point.x) ||
			    	Mathf.Sign (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser (_col.gameObject).rigidbody.velocity.z) != Mathf.Sign (transform.position.z - _col.contacts [0].point.z)) &&
				    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser (_col.gameObject).rigidbody.angularVelocity.magnitude < 5.0f) {
					return;
				}
			}
			mCrashPlayer = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser (_col.gameObject);

		}
	}

	#region 排出落下
	//--------------------------------
	// 落下
	//--------------------------------
	public virtual void Drop()
	{
	}

	public void STATE_DROP()
	{
		SetState (StateDropInit, StateDrop, false);
	}

	void StateDropInit()
	{
		mDropTime = 0.0f;
	}

	void StateDrop()
	{
		mDropTime += Time.deltaTime;
	}

	public bool IsDropAfter()
	{
		return IsState (StateDrop) && mDropTime >= 0.05f;
	}

	public bool IsDropDecision()
	{
		return IsState (StateDrop) && mDropTime >= 0.5f;
	}

	public bool IsDrop()
	{
		return IsState (StateDrop);
	}
	#endregion

	/// <summary>
	/// Nothing in this class clears mDirectStopFlg, so after this call only linear speed can pull
	/// the object out of stop.
	/// </summary>
	public void DirectStop()
	{
		mDirectStopFlg = true;

		if (IsFall() == false) {
			mFallPLayer = null;
		}
		SetState (StateStopInit, StateStop, false);
	}

	public bool IsFall()
	{
		// The object counts as upright when its x and z rotations are both within FALL_CHECK_ROT
		// of 0; with 45, x = 30 or 330 qualifies. When upright it returns IsDrop(), so a dropped
		// object always counts as fallen.
		if((transform.GetNegativeNumberRotation().x < FALL_CHECK_ROT.x ||
		    transform.GetNegativeNumberRotation().x > 360.0f - FALL_CHECK_ROT.x) &&
		   (transform.GetNegativeNumberRotation().z < FALL_CHECK_ROT.z ||
		    transform.GetNegativeNumberRotation().z > 360.0f - FALL_CHECK_ROT.z))
		{
			return IsDrop ();
		}

		return true;

	}

	public Challenge_Player GetLastHitPLayer()
	{
		return mLastHitPLayer;
	}

	public Challenge_Player GetFallPLayer()
	{
		return mFallPLayer;
	}

	public Challenge_Player GetFirstHitPLayer()
	{
		return mFirstHitPLayer;
	}

	public Challenge_Player GetCrashPlayer()
	{
		return mCrashPlayer;
	}
}
