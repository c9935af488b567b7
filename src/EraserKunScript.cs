/*
 * Drives one player's eraser piece through a state machine inherited from StateBaseClass, where
 * each state is an init and update method pair handed to SetState: start animation, appear,
 * standby, stop check, stop, drop and turn change. Init must run first. It records the spawn pose
 * that ResetEraser restores, creates the death and trailing particle effects from Resources, moves
 * shared effects under the player manager, and fills the per-player effect colors that mPlayerNo
 * indexes. While the piece moves, the stop-check state reads rigidbody speed to drive the trail,
 * the running animation and the move to stop. It also coordinates turns through the
 * GoEraserPlayerManager turn number and per-player move flags. Trigger and collision callbacks
 * send the piece into the drop state, mark the goal, play hit effects and parent the piece to
 * moving floors.
 */
using UnityEngine;
using System.Collections;

public class EraserKunScript : StateBaseClass
{
    /// <summary>
    /// Spawn pose captured in Init; ResetEraser writes both values back when the piece is reset
    /// after appearing.
    /// </summary>
    private Vector3 mDefPos;
    private Quaternion mDefRot;

    [SerializeField][Header("消しゴムくんのアニメーター")]
    private Animator animator = null;

    /// <summary>
    /// Played at the first contact point in OnCollisionEnter; Init moves it under the player
    /// manager unless isInazumanEffect is set.
    /// </summary>
    public ParticleSystem mCrashWaveEffect;
    /// <summary>
    /// Created in Init from the "DeathEffect" resource and played below the piece when it touches a
    /// "GoalCheck" trigger.
    /// </summary>
    private ParticleSystem mDeathEffect;

    /// <summary>
    /// Set only by StateDeathInit; cleared by Init, STATE_START_ANIM, STATE_APPER and
    /// STATE_STANDBY. IsDeath reports it.
    /// </summary>
    private bool mDeathFlg = false;
    private bool mChangeTurnFlg = false;

    public ParticleSystem mApperEffect;
    /// <summary>
    /// Trailing particles instantiated in Init and kept as a child at the piece's origin;
    /// StateStopCheck scales their emission with speed.
    /// </summary>
    private ParticleSystem mAfterEffect;
    public ParticleSystem mTurnEffect;

    /// <summary>
    /// Indexes mPlayerColor and the manager's turn number and move flags, so it must be 0 or 1 and
    /// set through SetPlayerNo before a start or appear state begins.
    /// </summary>
    private int mPlayerNo;

    /// <summary>
    /// When true, ResetEraser restores the spawn pose; when false, ResetEraser skips the restore
    /// once and sets it back to true. In online battle it also lets StateApper finish at once.
    /// </summary>
    private bool mEraserResetFlg = true;
    /// <summary>
    /// Parent recorded on entering the start-animation or appear state; OnCollisionExit restores it
    /// after a "MoveFloor" contact, and floor parenting is skipped while it is null.
    /// </summary>
    private GameObject saveParent;

    /// <summary>
    /// Lets the "Goal" trigger halve velocity only once; Init clears it.
    /// </summary>
    private bool isGoal;

    /// <summary>
    /// At or below this speed the piece counts as stopped; the next constants are the death
    /// effect's drop below the piece, the drop-state interval, the speed that starts the running
    /// animation, and the vertical speed for IsMidstDrop.
    /// </summary>
    private float STOP_SPEED = 0.001f;
    private float STOP_POS_Y = 3.0f;
    private float DROP_INTERVAL = 2.0f;
    private float RUNING_CHANGE_SPEED = 4.0f;
    private float MIDST_DROP_NUM = 1.0f;

    /// <summary>
    /// Index 0 is player one's fixed color; index 1 is chosen in Init from the stage's sub
    /// character number.
    /// </summary>
    private Color[] mPlayerColor = new Color[2];

    /// <summary>
    /// Trigger names that ChangeAnimation resets and sets, so they must match the Animator's
    /// trigger parameters.
    /// </summary>
    public readonly string ANIM_PARAM_IDLE = "go_idle";
    public readonly string ANIM_PARAM_SIT = "go_sit";
    public readonly string ANIM_PARAM_RUNING = "go_runing";

    [SerializeField][Header("ジャンプ中トレイル")]
    private TrailRenderer jumpTrail = null;
    [SerializeField][Header("ジャンプ時エフェクト")]
    private ParticleSystem jumpEffect = null;
    [SerializeField][Header("ジャンプ中エフェクト")]
    private ParticleSystem jumpingEffect = null;
    /// <summary>
    /// jumpEffect's local offset recorded before it is reparented; PlayJumpEffect adds it to the
    /// piece's world position without applying rotation.
    /// </summary>
    private Vector3 jumpEffectLocalPos;

    private float runingAnimSpeed = 1.0f;
    /// <summary>
    /// Allows the running animation to start only once per move; StateStandbyInit re-arms it.
    /// </summary>
    private bool runingAnimFlg = true;

    /// <summary>
    /// Resource loaded instead of "AfterEffect" when this object is tagged "Keshigomu-kun".
    /// </summary>
    [SerializeField][Header("AfterEffectの名前")]
    private string afterEffectName;

    /// <summary>
    /// Set by STATE_STANDBY and SetChangeTurnFlg, cleared by STATE_STOP_CHECK; the stop check
    /// returns the current-turn piece to standby only while it is true.
    /// </summary>
    private bool isChangeTurn = false;
    /// <summary>
    /// StateApper moves to standby once mStateTime exceeds this value.
    /// </summary>
    public static float APPER_TIME = 0.3f; // プレイヤー出現の時間

    [SerializeField][Header("イナズマンエフェクト")]
    private bool isInazumanEffect;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // Without the player manager nothing below runs, because every reparenting step targets
        // that manager's transform.
        if (SingletonCustom<GoEraserPlayerManager>.Instance == null) return;

        //消しゴムくんの初期位置、回転値を代入
        mDefPos = transform.position;
        mDefRot = transform.rotation;

        // Flags are cleared here so a re-initialized piece starts alive and resettable.
        mDeathFlg = false;
        mChangeTurnFlg = false;
        mEraserResetFlg = true;

        //ぶつかるときのエフェクトのインスタンス
        if (mCrashWaveEffect != null && !isInazumanEffect)
        {
            mCrashWaveEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;
        }

        //死亡時エフェクト
        mDeathEffect = (Instantiate(Resources.Load("DeathEffect")) as GameObject).GetComponent<ParticleSystem>();
        // Parenting to the piece and zeroing localPosition places the effect at the piece; moving
        // it under the manager afterwards keeps that world position.
        mDeathEffect.transform.parent = transform;
        mDeathEffect.transform.localPosition = Vector3.zero;
        mDeathEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;

        //ジャンプ時、ジャンプ中エフェクト
        if (jumpEffect != null)
        {
            // Recorded before reparenting, because reparenting keeps the world position but
            // changes the local one.
            jumpEffectLocalPos = jumpEffect.transform.localPosition;
            jumpEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;
        }

        //プレイヤー出現時エフェクト
        if (mApperEffect != null)
        {
            mApperEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;
        }

        rigidbody.velocity = Vector3.zero;

        //消しゴムごとにエフェクト変える為の色
        //プレイヤー①
        mPlayerColor[0] = new Color(0.0f, 1.0f, 0.0f);

        //サブキャラが選んでるプレイヤーごとに仕様してるキャラを変更
        switch (SingletonCustom<GoEraserStageManager>.Instance.GetSubCharacterNo())
        {
            // Sub character numbers outside 0 to 5 leave index 1 at the default all-zero Color.
            case 0:
                mPlayerColor[1] = new Color(1.0f, 0.258f, 0.815f);
                break;
            case 1:
                mPlayerColor[1] = new Color(0.04f, 1.0f, 0.92f);
                break;
            case 2:
                mPlayerColor[1] = new Color(1.0f, 0.75f, 0.12f);
                break;
            case 3:
                mPlayerColor[1] = new Color(1.0f, 0.21f, 0.12f);
                break;
            case 4:
                mPlayerColor[1] = new Color(0.09f, 0.2f, 1.0f);
                break;
            case 5:
                mPlayerColor[1] = new Color(1.0f, 0.75f, 0.12f);
                break;
        }

        //消しゴムくんの最終尾のエフェクト
        string afterEffect = "AfterEffect";
        if (gameObject.tag == "Keshigomu-kun")
        {
            afterEffect = afterEffectName;
        }
        // The trail stays parented to the piece, so it follows it, unlike the effects moved under
        // the manager.
        mAfterEffect = (Instantiate(Resources.Load(afterEffect)) as GameObject).GetComponent<ParticleSystem>();
        mAfterEffect.transform.parent = transform;
        mAfterEffect.transform.localPosition = Vector3.zero;
        isGoal = false;
    }

    /// <summary>
    /// スタートアニメーション
    /// </summary>
    public void STATE_START_ANIM( float _waitTime = 0.0f )
    {
        // Stops the eraser rotation sound in addition to setting the state, the wait time and the
        // flags.
        SetState( StateStartAnimInit, StateStartAnim );
        mIntervalTime = _waitTime;
        mDeathFlg = false;
        mChangeTurnFlg = false;
        SingletonCustom<AudioManager>.Instance.SeStop( AudioManager.SE_INDEX.ERASER_ROT );
    }
    private void StateStartAnimInit()
    {
        if (mTurnEffect != null)
        {
            // Fails with an index error if mPlayerNo is not 0 or 1.
            mTurnEffect.startColor = mPlayerColor[mPlayerNo];
        }

        // Requires the piece to have a parent; a top-level piece throws a NullReferenceException
        // here.
        saveParent = transform.parent.gameObject;
    }
    private void StateStartAnim() { }
    public bool IsStartAnim()
    {
        return IsState( StateStartAnim );
    }

    /// <summary>
    /// 出現
    /// </summary>
    public void STATE_APPER( float _waitTime = 0.0f )
    {
        SetState( StateApperInit, StateApper );
        mIntervalTime = _waitTime;
        mDeathFlg = false;
        mChangeTurnFlg = false;
        SingletonCustom<AudioManager>.Instance.SeStop( AudioManager.SE_INDEX.ERASER_ROT );
    }
    private void StateApperInit()
    {
        // The appear sound plays once, on entering the state.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_APPER );

        if (mTurnEffect != null)
        {
            mTurnEffect.startColor = mPlayerColor[mPlayerNo];
        }

        saveParent = transform.parent.gameObject;
    }
    private void StateApper()
    {
        // The piece leaves this state by itself only when SINGLE_MODE_FLG is 0, which is also what
        // GetInt returns when the key is absent.
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            // For example, offline with APPER_TIME at 0.3, the switch happens on the first update
            // where mStateTime exceeds 0.3; online it happens immediately while mEraserResetFlg is
            // true.
            if ( mStateTime > APPER_TIME || ( Scene_Main.IsOnlineBattle() && mEraserResetFlg ) )
            {
                SetState( StateStandbyInit, StateStandby );
                ResetEraser();
            }
        }
    }
    public bool IsApper()
    {
        return IsState( StateApper );
    }

    /// <summary>
    /// 待機状態
    /// </summary>
    public void STATE_STANDBY(float _waitTime = 0.0f)
    {
        SetState( StateStandbyInit, StateStandby );
        mIntervalTime = _waitTime;
        mDeathFlg = false;
        mChangeTurnFlg = false;
        // Re-arms the turn return that STATE_STOP_CHECK disabled.
        isChangeTurn = true;

    }
    private void StateStandbyInit()
    {
        // Entering standby shows idle, re-arms the one-time running animation and hides the jump
        // trail.
        ChangeAnimation( ANIM_PARAM_IDLE );
        runingAnimFlg = true;

        if (jumpTrail != null)
        {
            jumpTrail.gameObject.SetActive(false);
        }
    }
    private void StateStandby()
    {
        if (SingletonCustom<GoEraserPlayerManager>.Instance.GetGameEndFlg()) return;

        // Restarts the turn effect whenever it has stopped, so it keeps looping while waiting.
        if (mTurnEffect != null && !mTurnEffect.isPlaying)
        {
            mTurnEffect.gameObject.SetActive(true);
            mTurnEffect.Play();
        }
    }
    public bool IsStandby()
    {
        return IsState( StateStandby );
    }

    /// <summary>
    /// 止まったかどうか確認する
    /// </summary>
    public void STATE_STOP_CHECK()
    {
        // The sit animation starts here, at the moment the move is checked, and isChangeTurn stays
        // false until STATE_STANDBY or SetChangeTurnFlg sets it again.
        SetState( StateStopCheck, true );
        ChangeAnimation( ANIM_PARAM_SIT );

        isChangeTurn = false;
    }
    private void StateStopCheck()
    {
        // Speed is CalcManager.Length from the zero vector to the velocity, compared with
        // STOP_SPEED.
        if ( CalcManager.Length( CalcManager.mVector3Zero, rigidbody.velocity ) <= STOP_SPEED )
        {
            mAfterEffect.Stop();
            //落ちていなければ停止状態へ
            if ( !IsDrop() )
            {
                // A settled piece moves to StateStop and has all rigidbody constraints released,
                // unless it is in the drop state.
                SetState( StateStopInit, StateStop );
                rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
        else
        {
            //エフェクト上昇
            if ( !mAfterEffect.isPlaying )
            {
                mAfterEffect.Play();
                mAfterEffect.loop = true;
            }
            // Emission is twice the speed; for example, speed 5 gives a rate of 10.
            mAfterEffect.emissionRate = CalcManager.Length( CalcManager.mVector3Zero, rigidbody.velocity ) * 2.0f;
        }

        //ジャンプ中はエフェクト消す
        if(SingletonCustom<GoEraserPlayerManager>.Instance.IsJumpFlg())
        {
            mAfterEffect.Stop();
        }
        

        //ターンチェンジエフェクト終了
        if ( mTurnEffect != null )
        {
            mTurnEffect.gameObject.SetActive(false);
        }
        //プレイヤーチェンジ
        if ( SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTurnNo() == mPlayerNo )
        {
            // The current-turn piece returns to standby only once the manager reports its eraser
            // not moving and isChangeTurn has been re-armed; it then shows the turn cut-in and
            // moves the camera.
            if (!SingletonCustom<GoEraserPlayerManager>.Instance.GetEraserMoveFlg( mPlayerNo ) && isChangeTurn)
            {
                //状態リセット
                SetState( StateStandbyInit, StateStandby );

                //プレイヤーターン変更演出
                SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn( SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTurnNo() );
                //カメラチェンジエフェクトを再生
                SingletonCustom<GoEraserPlayerManager>.Instance.MovePlayerCamera();
            }
        }
        else
        {
            // A piece whose turn it is not has its move flag cleared on every update.
            SingletonCustom<GoEraserPlayerManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );
        }


        //速度が指定したスピードより小さかったら、走りモーションを再生
        if ( CalcManager.Length( CalcManager.mVector3Zero, rigidbody.velocity ) <= RUNING_CHANGE_SPEED && runingAnimFlg )
        {
            ChangeAnimation(ANIM_PARAM_RUNING, 1.4f);
            runingAnimFlg = false;
        }
    }
    public bool IsStopCheck()
    {
        return IsState( StateStopCheck );
    }

    /// <summary>
    /// 止まっている状態
    /// </summary>
    private void StateStopInit()
    {
        ChangeAnimation(ANIM_PARAM_IDLE);
        // Clearing the move flag lets the current-turn piece's stop check hand back to standby.
        SingletonCustom<GoEraserPlayerManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );

    }
    private void StateStop()
    {
        //またスピードが０以上になったら動いてる状態にする
        if ( CalcManager.Length( CalcManager.mVector3Zero, rigidbody.velocity ) > STOP_SPEED )
        {
            SetState( StateStopCheck, true );
        }
    }
    public bool IsStop()
    {
        return IsState( StateStop );
    }

    /// <summary>
    /// 死亡時状態
    /// </summary>
    private void StateDeathInit()
    {
        mDeathFlg = true;
    }
    private void StateDeath()
    {
        Debug.Log( "My Death" );
    }

    public bool IsDeath()
    {
        return mDeathFlg;
    }

    /// <summary>
    /// ターンチェンジ演出
    /// </summary>
    private void StateChangeTurnInit() { }
    private void StateChangeTurn() { }

    public bool IsChangeTurn()
    {
        return mChangeTurnFlg;
    }

    public void STATE_CHANGE_TURN()
    {
        // Enters an empty state pair and leaves mChangeTurnFlg unchanged.
        SetState( StateChangeTurnInit, StateChangeTurn );
    }

    //ある処理の間にかかる時間を使用する為の状態
    private void StateDropInit()
    {
        // The drop state has no update logic; it only clears the move flag and shows idle.
        SingletonCustom<GoEraserPlayerManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );
        ChangeAnimation( ANIM_PARAM_IDLE );
    }
    private void StateDrop() { }
    public bool IsDrop()
    {
        return IsState( StateDrop );
    }

    public void STATE_DROP()
    {
        // The "GoalCheck" trigger enters this state directly, without setting this interval.
        mIntervalTime = DROP_INTERVAL;
        SetState( StateDropInit, StateDrop );
    }

    private void ResetEraser()
    {
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            // Restoring the pose also zeroes linear and angular velocity, and the appear effect
            // follows after 0.35 seconds.
            if (mEraserResetFlg)
            {
                //消しゴム君を元の位置に戻す
                transform.position = mDefPos;
                transform.rotation = mDefRot;
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;

                StartCoroutine(PlayApperEffect(0.35f));
            }
            else
            {
                // Consumes the one-time skip and re-arms it, so the next reset restores the pose.
                mEraserResetFlg = true;

                StartCoroutine(PlayApperEffect(0.02f));
            }
        }
    }

    public IEnumerator PlayApperEffect(float _waitTime = 0.0f)
    {
        // The effect is placed at the piece's position after the wait, not at the time of the
        // call.
        yield return new WaitForSeconds(_waitTime);
        //プレイヤー出現時
        if (mApperEffect != null)
        {
            mApperEffect.transform.position = transform.position;
            mApperEffect.Play();
        }
    }



    public void ChangeAnimation(string _animType, float _speed = 1.0f)
    {
        if (animator != null)
        {
            // Speed applies to the whole animator until the next call; resetting all three
            // triggers clears pending ones, so only the requested trigger fires.
            animator.speed = _speed;
            animator.ResetTrigger(ANIM_PARAM_IDLE);
            animator.ResetTrigger(ANIM_PARAM_SIT);
            animator.ResetTrigger(ANIM_PARAM_RUNING);
            animator.SetTrigger(_animType);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        //チェックポイントに触れたら落ちる
        if (col.gameObject.tag == "GoalCheck")
        {
            // Only a piece in stop check, stop or standby drops; once in the drop state, further
            // contacts are ignored.
            if (IsStopCheck() || IsStop() || IsStandby())
            {
                mAfterEffect.Stop();

                SetState(StateDropInit, StateDrop);
                mDeathEffect.transform.position = transform.position;
                // The death effect sits STOP_POS_Y below the piece, is rotated -90 degrees about X
                // and is tinted with the player's color.
                mDeathEffect.transform.SetPositionY(mDeathEffect.transform.position.y - STOP_POS_Y);
                mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                mDeathEffect.startColor = mPlayerColor[mPlayerNo];
                mDeathEffect.Play();

                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
            }
        }

        if (col.gameObject.tag == "Goal")
        {
            if (!isGoal)
            {
                isGoal = true;
                // The first goal contact halves motion; for example, a speed of 8 becomes 4.
                rigidbody.velocity *= 0.5f;
                rigidbody.angularVelocity *= 0.5f;

                if (jumpTrail != null)
                {
                    jumpTrail.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // Any collision ends a jump and plays the landing sound, even a "Field" contact.
        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsJumpFlg())
        {
            SingletonCustom<GoEraserPlayerManager>.Instance.SetJumpFlg(false);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP);
        }

        //当たった場合エフェクトを表示
        if (col.gameObject.tag == "Field")
        {
            // Field contacts return early, with no crash effect and no floor parenting.
            return;
        }
        if (col.gameObject.tag == "MoveFloor" && saveParent != null)
        {
            // The piece is parented to the floor's parent, not to the floor itself, and only after
            // saveParent has been recorded.
            transform.parent = col.gameObject.transform.parent;
        }

        // A hit is ignored while the effect is still playing, and its sound is tied to the effect.
        if ( mCrashWaveEffect != null && !mCrashWaveEffect.isPlaying )
        {
            mCrashWaveEffect.transform.position = col.contacts[ 0 ].point;
            mCrashWaveEffect.Play();

            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.ERASER_HIT );
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Field")
        {
            return;
        }
        if (col.gameObject.tag == "MoveFloor" && saveParent != null)
        {
            // Restores the parent recorded on entering the start-animation or appear state.
            transform.parent = saveParent.transform;
        }
    }
    public StateMethod GetStateMethod()
    {
        return GetState();
    }
    public void SetPlayerNo( int _no )
    {
        mPlayerNo = _no;
    }
    public void DestroyEffect()
    {
        // mAfterEffect is not destroyed here because it is a child of the piece.
        if ( mCrashWaveEffect != null ) Destroy(mCrashWaveEffect.gameObject);
        Destroy( mDeathEffect.gameObject );
        if ( mApperEffect != null ) Destroy(mApperEffect.gameObject);
    }
    public bool IsMidstDrop()
    {
        // For example, a vertical velocity of -1.5 counts as dropping, and -0.5 does not.
        return Mathf.Abs( rigidbody.velocity.y ) >= MIDST_DROP_NUM;
    }
    public int GetPlayerNo()
    {
        return mPlayerNo;
    }
    public float GetNowSpeed()
    {
        // Signed speed along the facing direction; it is negative when the piece slides backwards.
        return Vector3.Dot( rigidbody.velocity, transform.forward );
    }
    public bool IsStageGoal()
    {
        return isGoal;
    }

    public void PlayJumpEffect(bool _moveJump = true)
    {
        // jumpEffect, jumpingEffect and jumpTrail are used without null checks here.
        jumpEffect.transform.position = jumpEffectLocalPos + transform.position;
        jumpEffect.Play();
        jumpingEffect.Play();
        if (_moveJump)
        {
            // The trail is shown only for a moving jump; standby and the goal hide it again.
            jumpTrail.gameObject.SetActive(true);
        }
    }

    public void SetActiveAfterEffect(bool _value)
    {
        mAfterEffect.gameObject.SetActive(_value);
    }

    public void SetChangeTurnFlg( bool _value )
    {
        // Setting this to true re-arms the stop check's return to standby.
        isChangeTurn = _value;
    }
}
