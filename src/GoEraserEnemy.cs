/*
 * Tracks one enemy eraser's motion as a state machine on StateBaseClass. Stop-check waits until
 * the rigidbody's speed falls to STOP_SPEED, and stop waits for it to rise again. Entering a
 * GoalCheck trigger in either state switches to drop and plays the death particle and sound. Other
 * scripts read IsStopCheck, IsStop and IsDrop to decide when the eraser may act. Init records the
 * starting pose for ResetEraser, and touching a MoveFloor reparents the eraser so it rides along.
 */
using UnityEngine;

public class GoEraserEnemy : StateBaseClass
{
    /// <summary>
    /// Pose recorded in Init and put back by ResetEraser.
    /// </summary>
    Vector3 mDefPos;
    Quaternion mDefRot;
    /// <summary>
    /// Created in Init and placed under the player manager, so it must be removed through
    /// DestroyEffect.
    /// </summary>
    ParticleSystem mDeathEffect;

    /// <summary>
    /// 消しゴム群の死亡フラグ
    /// </summary>
    bool mDeathFlg;
    /// <summary>
    /// ターン交代フラグ
    /// </summary>
    bool mChangeTurnFlg;
    int mPlayerNo;
    /// <summary>
    /// The first ResetEraser call only sets this; later calls restore the saved pose.
    /// </summary>
    bool mEraserResetFlg;

    /// <summary>
    /// 停止していると判断される速度
    /// </summary>
    float STOP_SPEED = 0.001f;
    float STOP_POS_Y = 3.0f;

    /// <summary>
    /// 落下時のインターバル
    /// </summary>
    float DROP_INTERVAL = 2.0f;

    /// <summary>
    /// 落下速度により、落ちていると判断される値
    /// </summary>
    float MIDST_DROP_NUM = 1.0f;

    /// <summary>
    /// Parent at Init time; null when there was none, which turns off the MoveFloor reparenting.
    /// </summary>
    GameObject saveParent;

    /// <summary>
    /// Only index 0 is filled, in Init, and that colour tints every death effect.
    /// </summary>
    Color[] mPlayerColor = new Color[4];

    public override void Init()
    {
        // Without the player manager singleton, Init stops here, leaving the pose, flags and
        // mDeathEffect unset.
        if (SingletonCustom<GoEraserPlayerManager>.Instance == null) { return; }
        mDefPos = transform.position;
        mDefRot = transform.rotation;
        if (transform.parent != null) { saveParent = transform.parent.gameObject; }
        mDeathFlg = false;
        mChangeTurnFlg = false;
        mDeathEffect = ((GameObject)Instantiate(Resources.Load("DeathEffect"))).GetComponent<ParticleSystem>();
        // Parenting first lets localPosition zero put the effect on the eraser. Moving it under
        // the manager keeps that world position, so it no longer follows the eraser.
        mDeathEffect.transform.parent = transform;
        mDeathEffect.transform.localPosition = Vector3.zero;
        mDeathEffect.transform.parent = SingletonCustom<GoEraserPlayerManager>.Instance.transform;
        gameObject.rigidbody.velocity = Vector3.zero;
        //死亡エフェクトの色
        mPlayerColor[0] = new Color(0.0f, 1.0f, 0.0f);
    }

    /// <summary>
    /// 停止チェック状態の開始
    /// </summary>
    public void STATE_STOP_CHECK()
    {
        SetState(StateStopCheck, true);
    }

    /// <summary>
    /// 停止チェック状態のメソッド
    /// </summary>
    void StateStopCheck()
    {
        // Counts as stopped only at speed 0.001 or below while not dropped; the stopped state also
        // releases every rigidbody constraint.
        if (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) <= STOP_SPEED && !IsDrop())
        {
            SetState(StateStopInit, StateStop);
            rigidbody.constraints = RigidbodyConstraints.None;
        }
    }

    /// <summary>
    /// 停止チェック中か取得
    /// </summary>
    /// <returns>チェック中</returns>
    public bool IsStopCheck()
    {
        return IsState(StateStopCheck);
    }

    /// <summary>
    /// 停止の初期化
    /// </summary>
    void StateStopInit()
    {
    }

    /// <summary>
    /// 停止の状態
    /// </summary>
    void StateStop()
    {
        // Any movement above STOP_SPEED, such as being hit, sends the eraser back to stop-check.
        if (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) > STOP_SPEED)
        {
            SetState(StateStopCheck, true);
        }
    }

    /// <summary>
    /// 停止しているか取得
    /// </summary>
    /// <returns>停止フラグ</returns>
    public bool IsStop()
    {
        return IsState(StateStop);
    }

    /// <summary>
    /// 死亡の初期化
    /// </summary>
    void StateDeathInit()
    {
        mDeathFlg = true;
    }

    /// <summary>
    /// 死亡の状態
    /// </summary>
    void StateDeath()
    {
        Debug.Log("My Death");
    }

    /// <summary>
    /// 死亡しているか取得
    /// </summary>
    /// <returns>死亡フラグ</returns>
    public bool IsDeath()
    {
        return mDeathFlg;
    }

    /// <summary>
    /// ターン交代の初期化
    /// </summary>
    void StateChangeTurnInit()
    {
    }

    /// <summary>
    /// ターン交代の状態
    /// </summary>
    void StateChangeTurn()
    {
    }

    /// <summary>
    /// ターンが交代中か取得
    /// </summary>
    /// <returns>交代中フラグ</returns>
    public bool IsChangeTurn()
    {
        return mChangeTurnFlg;
    }
    /// <summary>
    /// ターン交代の開始
    /// </summary>
    public void STATE_CHANGE_TURN()
    {
        SetState(StateChangeTurnInit, StateChangeTurn);
    }

    /// <summary>
    /// 落下の初期化
    /// </summary>
    void StateDropInit()
    {
    }

    /// <summary>
    /// 落下の状態
    /// </summary>
    void StateDrop()
    {
    }

    /// <summary>
    /// 落下しているか取得
    /// </summary>
    /// <returns>落下フラグ</returns>
    public bool IsDrop()
    {
        // True from the GoalCheck drop or STATE_DROP onward, until another state is set.
        return IsState(StateDrop);
    }
    /// <summary>
    /// 落下の開始
    /// </summary>
    public void STATE_DROP()
    {
        // Sets the base class's mIntervalTime to the 2 second DROP_INTERVAL before entering drop.
        mIntervalTime = DROP_INTERVAL;
        SetState(StateDropInit, StateDrop);
    }

    /// <summary>
    /// 消しゴム群を位置、角度、フィジックスの力をリセットして初期状態に戻す
    /// </summary>
    void ResetEraser()
    {
        // Runs only when either pref is 0, and PlayerPrefs.GetInt returns 0 for a missing key. The
        // first call only arms mEraserResetFlg; later calls restore the pose and zero both
        // velocities.
        if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            if (mEraserResetFlg)
            {
                gameObject.transform.position = mDefPos;
                gameObject.transform.rotation = mDefRot;
                gameObject.rigidbody.velocity = Vector3.zero;
                gameObject.rigidbody.angularVelocity = Vector3.zero;
            }
            else
            {
                mEraserResetFlg = true;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "GoalCheck")
        {
            // A GoalCheck entered in any other state, such as drop, changes nothing.
            if (IsStopCheck() || IsStop())
            {
                SetState(StateDropInit, StateDrop);
                mDeathEffect.transform.position = this.transform.position;
                // The effect goes 3 units below the eraser, turned -90 degrees about X and tinted
                // with mPlayerColor[0].
                mDeathEffect.transform.SetPositionY(mDeathEffect.transform.position.y - 3f);
                mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                mDeathEffect.startColor = mPlayerColor[0];
                mDeathEffect.Play();
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Field") { return; }
        // On a MoveFloor the eraser becomes a child of the floor's parent so it moves with it;
        // Field contacts return early.
        if (col.gameObject.tag == "MoveFloor" && saveParent != null)
        {
            transform.parent = col.gameObject.transform.parent;
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Field") { return; }
        if (col.gameObject.tag == "MoveFloor" && saveParent != null)
        {
            // Leaving the floor restores the parent saved in Init.
            transform.parent = saveParent.transform;
        }
    }

    public StateMethod GetStateMethod()
    {
        return GetState();
    }
    /// <summary>
    /// プレイヤー番号をセット
    /// </summary>
    /// <param name="_no">番号</param>
    public void SetPlayerNo(int _no)
    {
        this.mPlayerNo = _no;
    }
    /// <summary>
    /// 死亡演出のパーティクルを破棄する
    /// </summary>
    public void DestroyEffect()
    {
        // Needed because the effect sits under the player manager, so destroying the eraser does
        // not take it along.
        DestroyObject(mDeathEffect.gameObject);
    }

    /// <summary>
    /// 空中に浮いているかを判断するためのメソッド
    /// </summary>
    /// <returns>浮いているかどうか</returns>
    public bool IsMidstDrop()
    {
        // Counts as mid-air when vertical speed is at least 1, up or down.
        return Mathf.Abs(rigidbody.velocity.y) >= MIDST_DROP_NUM;
    }

    /// <summary>
    /// プレイヤーの番号を取得
    /// </summary>
    /// <returns>プレイヤーの番号</returns>
    public int GetPlayerNo()
    {
        return mPlayerNo;
    }
}
