/*
 * Runs one player's eraser piece in challenge mode as a state machine. The states are
 * appear-standby, appear, standby, stop check (moving after a shot), stop, drop and clear. Other
 * code enters states through the public STATE_ methods and polls them through the Is* queries; the
 * state base class runs the paired Init and update methods. Physics callbacks record contact, play
 * a crash wave, and on a "GoalCheck" trigger call Death, which switches to drop. When appearing,
 * ResetPuck repositions the eraser and may leave a copy of its parts behind. Init must run first,
 * because it creates mAfterEffect and saves the trail times that the other states use.
 */
using UnityEngine;
using System.Collections;

public class Challenge_Player : StateBaseClass
{
    //[事前に初期化を行うデータ]//
    private Vector3 mDefPos = new Vector3();	//初期位置
    private Quaternion mDefRot = new Quaternion();	//初期角度

    //復活の為のアンカー
    private GameObject[] mCreateAnchor = null;
    private int mCreateNum = 0;

    #region エフェクト
    //ウェーブエフェクト
    private ParticleSystem mCrashWaveEffectPref = null;
    private ParticleSystem mCrashWaveEffect = null;

    //消滅エフェクト
    private ParticleSystem mDeathEffectPref = null;
    /// <summary>
    /// Set in the inspector and also used to tint the after effect; in multiplayer, STATE_APPER
    /// overwrites it with the player's colour.
    /// </summary>
    [SerializeField, Header("消滅エフェクト色")]
    private Color mDeathEffectColor;
    private ParticleSystem mDeathEffect = null;
    /// <summary>
    /// Latch so the death effect plays once per shot; cleared by STATE_STOP_CHECK.
    /// </summary>
    private bool mIsPlayDeathEffect = false;

    //出現エフェクト
    public ParticleSystem mApperEffect;

    //通過エフェクト
    private ParticleSystem mAfterEffect = null;

    //ターン表示エフェクト
    public ParticleSystem mTurnEffect;

    //軌跡表示エフェクト
    public TrailRenderer[] mTrailEffect;
    private Color mTrailEffectColor;
    /// <summary>
    /// Trail lengths saved in Init. Trails are set to 0 to hide them and restored from here when
    /// this player's shot starts or resumes.
    /// </summary>
    private float[] mTrailEffectTime;

    #endregion

    #region 消しゴムリセット用データ
    /// <summary>
    /// Indexes mPlayerColor (4 entries) and each changeMat array, so it must be below both lengths.
    /// </summary>
    private int mPlayerNo;      //プレイヤー番号
    private int mEraserNo;      //消しゴム番号

    /// <summary>
    /// False after Init, so the first ResetPuck only arms it and plays the appear effect without
    /// moving the eraser; later calls do the full reset.
    /// </summary>
    private bool mEraserResetFlg = false;	//消しゴムの再生成制御用

    //リセットデータ
    private Vector3 mEraserResetPos = new Vector3();
    private Quaternion mEraserResetRot = new Quaternion();

    //生成時データ
    [SerializeField]
    private GameObject[] mEraserObject = null;
    private GameObject mCreateObject = null;

    /// <summary>
    /// The pose the eraser has when ResetPuck starts, before it is moved; the left-behind copy is
    /// built here.
    /// </summary>
    private Vector3 mEraserCreatePos = new Vector3();
    private Quaternion mEraserCreateRot = new Quaternion();

    #endregion

    #region ステート遷移用カウンター、フラグ

    //[ステート遷移用タイマー、フラグ]//
    private float mStopTime = 0.0f;	//静止状態遷移用タイマー
    /// <summary>
    /// Time spent in drop; IsDropDecision needs 0.5 s.
    /// </summary>
    private float mDropTime = 0.0f;	//落下状態変更用
    /// <summary>
    /// Once true, StateStopCheck goes to stop and StateStop will not return to stop check. Cleared
    /// by STATE_STOP_CHECK and ResetPuck.
    /// </summary>
    private bool mDirectStopFlg = false;    //強制静止フラグ
    private float mDirectStopTime = 0.0f;   //強制静止タイマー
    /// <summary>
    /// True while any collision is ongoing, false after any collision exit.
    /// </summary>
    private bool mStandFlg = false; //足場に乗っているか

    //[調整値]//
    [HeaderAttribute("消しゴムサイズ半径")]
    [SerializeField]
    private float ERASER_SIZE_RADIUS = 0.32f;   //消しゴムのサイズ半径
    /// <summary>
    /// Threshold compared separately with the linear and angular speed magnitudes.
    /// </summary>
    private float STOP_SPEED = 0.05f;		//停止速度
    /// <summary>
    /// Written into mIntervalTime by STATE_DROP.
    /// </summary>
    private float DROP_INTERVAL = 2.0f;	//落下演出
    private float STANDBY_DERAY = 1.0f; //スタンバイ状態まで待機時間
    private float APPER_TIME = 0.3f;    //出現状態までの待機時間
    /// <summary>
    /// After 6 s in stop check the eraser counts as stopped whatever its speed.
    /// </summary>
    private float STOP_TIME_LIMIT = 6.0f;  //強制静止時間制限

    #endregion

    //消しゴムカラー
    private Color[] mPlayerColor = new Color[4]{
        new Color(0,255,0),
        new Color(255,0,0),
        new Color(0,33,255),
        new Color(255,227,0)
    };
    //色違データ
    [System.Serializable]
    public struct ChangeColorData
    {
        /// <summary>
        /// Each entry pairs a renderer object with one material per player; STATE_APPER picks
        /// changeMat[mPlayerNo].
        /// </summary>
        public GameObject   changeObject;    //変更するオブジェクト
        public Material[]   changeMat;       //変更する色
    }
    [SerializeField, Header("色違用データ")]
    public ChangeColorData[] changeColorData;

    #region 行動チェック

    /// <summary>
    /// Set on any non-Field collision and cleared when stop check starts. Together with
    /// isEraserShot it decides whether ResetPuck teleports the eraser.
    /// </summary>
    private bool isContact;     //衝突しているかチェック用
    /// <summary>
    /// Set only when stop check starts on this player's turn; cleared at the end of ResetPuck's
    /// reset branch.
    /// </summary>
    private bool isEraserShot;  //消しゴムが発射しているかどうか

    #endregion

    /// <summary>
    /// True while the object is deactivated waiting to appear; STATE_APPER reactivates it, and
    /// STATE_STOP_CHECK is ignored meanwhile.
    /// </summary>
    private bool isAppearStandby;   //出現開始待機中か？
    /// <summary>
    /// After the appear delay, true leads to standby and false to ResetState.
    /// </summary>
    private bool mMigrationStandby = true;    //出現状態に成功したら即移行への待機状態

    private GameObject createAcnhorTemp;   //アンカー一時保存済み

    public Challenge_Player()
    {
    }

    /// <summary>
    /// Order matters: mAfterEffect is created here and later used by STATE_APPER, StateStopCheck
    /// and Death. The trail times are saved before STATE_APPER zeroes them.
    /// </summary>
    public override void Init()
    {
        mDefPos = transform.position;
        mDefRot = transform.rotation;

        mEraserResetFlg = false;

        if (mDeathEffect != null)
        {
            // Reparenting to the manager means the effect neither follows the eraser nor is
            // deactivated with it.
            mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
        }

        mApperEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
        // Builds Euler(270,0,0) in the shared CalcManager scratch vector for the appear effect's
        // rotation.
        CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
        CalcManager.mCalcVector3.x = 270.0f;
        mApperEffect.transform.rotation = Quaternion.Euler(CalcManager.mCalcVector3);

        // The after effect is parented to the eraser so it follows it while moving.
        mAfterEffect = (Instantiate((Resources.Load("Challenge/Effect/AfterEffect") as GameObject).GetComponent<ParticleSystem>(), transform.position, Quaternion.identity) as ParticleSystem);
        mAfterEffect.transform.parent = transform;
        mAfterEffect.startColor = mDeathEffectColor;

        mDirectStopTime = 0.0f;
        gameObject.rigidbody.velocity = Vector3.zero;

        mTrailEffectTime = new float[mTrailEffect.Length];

        mDirectStopFlg = false;
        for (int i = 0; i < mTrailEffect.Length; i++)
        {
            mTrailEffectTime[i] = mTrailEffect[i].time;
        }

    }

    #region 出現演出スタンバイ

    public void STATE_APPER_STANDBY()
    {
        isAppearStandby = true;
        // mStopTime 1.0 makes IsStopAfter (>= 0.05) and IsStopDecision (>= 0.5) report true
        // straight away for this parked StateStop.
        gameObject.SetActive(false);
        SetState(StateStop, true);
        Debug.Log("現在の状態 = " + GetStateMethod().Method.Name);
        mStopTime = 1.0f;
    }

    public bool IsAppearStandby()
    {
        return isAppearStandby;
    }

    #endregion

    #region 出現演出

    /// <summary>
    /// _standby chooses the state after appearing; _waitTime goes into the base class's
    /// mIntervalTime.
    /// </summary>
    public void STATE_APPER(bool _standby = true, float _waitTime = 0.0f)
    {
        if (isAppearStandby)
        {
            isAppearStandby = false;
            gameObject.SetActive(true);
        }
        mMigrationStandby = _standby;
        SetState(StateApperInit, StateApper);
        mIntervalTime = _waitTime;

        //ターン色変更
        if (!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
        {
            mTurnEffect.startColor = mPlayerColor[mPlayerNo];
            mDeathEffectColor = mPlayerColor[mPlayerNo];
            mAfterEffect.startColor = mDeathEffectColor;
            // Materials are swapped only when CheckUseSameEraser(mPlayerNo) is true.
            if (SingletonCustom<Challenge_PlayerManager>.Instance.CheckUseSameEraser(mPlayerNo))
            {
                for (int i = 0; i < changeColorData.Length; ++i)
                {
                    changeColorData[i].changeObject.renderer.material = changeColorData[i].changeMat[mPlayerNo];
                }
            }
        }

        //共通処理
        for (int i = 0; i < mTrailEffect.Length; i += 1)
        {
            mTrailEffect[i].time = 0.0f;
        }

        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ERASER_ROT);
    }

    private void StateApperInit()
    {
        // Each axis contributes its freeze flag if the stage asks for it, otherwise the current
        // constraints, and the six are ORed. Flags are only added: for example, with None current
        // and only IsFreezePY true, the result is FreezePositionY. Existing flags drop out only
        // when all six are requested.
        rigidbody.constraints = ((!SingletonCustom<Challenge_StageManager>.Instance.IsFreezePX() ? rigidbody.constraints : RigidbodyConstraints.FreezePositionX) |
                            (!SingletonCustom<Challenge_StageManager>.Instance.IsFreezePY() ? rigidbody.constraints : RigidbodyConstraints.FreezePositionY) |
                            (!SingletonCustom<Challenge_StageManager>.Instance.IsFreezePZ() ? rigidbody.constraints : RigidbodyConstraints.FreezePositionZ) |
                            (!SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRX() ? rigidbody.constraints : RigidbodyConstraints.FreezeRotationX) |
                            (!SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRY() ? rigidbody.constraints : RigidbodyConstraints.FreezeRotationY) |
                           (!SingletonCustom<Challenge_StageManager>.Instance.IsFreezeRZ() ? rigidbody.constraints : RigidbodyConstraints.FreezeRotationZ));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_APPER);
    }

    private void StateApper()
    {
        // Waits APPER_TIME (0.3 s) of state time before resetting the eraser.
        if (mStateTime > APPER_TIME)
        {
            ResetPuck();
            if (mMigrationStandby)
            {
                SetState(StateStandbyInit, StateStandby);//ステート移行
            }
            else
            {
                ResetState();
            }
        }
    }

    public bool IsApper()
    {
        return IsState(StateApper);
    }
    #endregion

    #region 制御待機

    public void STATE_STANDBY(float _waitTime = 0.0f)
    {
        SetState(StateStandbyInit, StateStandby);//ステート移行
        mIntervalTime = _waitTime;
    }

    private void StateStandbyInit()
    {
        mEraserResetPos = transform.position;
        mEraserResetRot = transform.rotation;
    }

    /// <summary>
    /// Restarts the turn indicator whenever it has stopped, so it keeps showing during standby.
    /// </summary>
    private void StateStandby()
    {
        if (!mTurnEffect.isPlaying)
        {
            mTurnEffect.gameObject.SetActive(true);
            mTurnEffect.Play();
        }
    }

    public bool IsStandby()
    {
        return IsState(StateStandby);
    }
    #endregion

    #region 停止チェック
    public void STATE_STOP_CHECK()
    {
        // Ignored while the eraser is parked waiting to appear.
        if (IsAppearStandby()) return;
        mDirectStopTime = 0.0f;
        mDirectStopFlg = false;

        SetState(StateStopCheck, true);
        isContact = false;
        // Only the player whose turn it is marks a shot and gets its trails back.
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == mPlayerNo)
        {
            isEraserShot = true;
            for (int i = 0; i < mTrailEffect.Length; i++)
            {
                mTrailEffect[i].time = mTrailEffectTime[i];
            }
        }

        // Pose at shot start, used by ResetPuck for reset-before-drop.
        mEraserResetPos = transform.position;
        mEraserResetRot = transform.rotation;
        mIsPlayDeathEffect = false;
    }

    private void StateStopCheck()
    {
        // Either the fixed 6 s limit or a positive stage limit forces a stop.
        mDirectStopTime += Time.deltaTime;
        if (mDirectStopTime >= STOP_TIME_LIMIT)
        {
            mDirectStopFlg = true;
        }
        if (SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit() > 0f && mDirectStopTime >= SingletonCustom<Challenge_StageManager>.Instance.GetStopTimeLimit())
        {
            mDirectStopFlg = true;
        }

        // && binds tighter than ||, so the eraser counts as stopped if both speeds are <= 0.05, or
        // if the stop is forced.
        if (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) <= STOP_SPEED && CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) <= STOP_SPEED
            || mDirectStopFlg == true)
        {
            mAfterEffect.Stop();
            if (!IsDrop())
            {
                mStopTime = 0.0f;//停止制御用タイマー
                SetState(StateStopInit, StateStop);//ステート移行
            }
        }
        else
        {
            if (!mAfterEffect.isPlaying)
            {
                mAfterEffect.Play();
                mAfterEffect.loop = true;
            }
            // Emission follows speed: 3 units/s gives 6 particles per second.
            mAfterEffect.emissionRate = (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) * 2.0f);
        }
    }

    public bool IsStopCheck()
    {
        return IsState(StateStopCheck);
    }
    #endregion

    #region 停止
    private void StateStopInit()
    {
        // Trails are hidden while at rest.
        mStopTime = 0.0f;//停止制御用タイマー
        for (int i = 0; i < mTrailEffect.Length; i++)
        {
            mTrailEffect[i].time = 0.0f;
        }

        mEraserResetPos = transform.position;
        mEraserResetRot = transform.rotation;
    }

    //停止
    private void StateStop()
    {
        mStopTime += Time.deltaTime;//経過時間加算
        // Unless the stage disables re-checking, any speed above STOP_SPEED sends the eraser back
        // to stop check, except after a forced stop.
        if (!SingletonCustom<Challenge_StageManager>.Instance.IsNotAgainStopCheck())
        {
            if (CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.velocity) > STOP_SPEED || CalcManager.Length(CalcManager.mVector3Zero, gameObject.rigidbody.angularVelocity) > STOP_SPEED)
            {
                if (mDirectStopFlg == false)
                {
                    mStopTime = 0.0f;//停止制御用タイマー
                    if (SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == mPlayerNo)
                    {
                        for (int i = 0; i < mTrailEffect.Length; i++)
                        {
                            mTrailEffect[i].time = mTrailEffectTime[i];
                        }
                    }
                    SetState(StateStopCheck, true);//ステート移行
                }
            }
        }
    }


    //停止状態か
    public bool IsStop()
    {
        return IsState(StateStop);
    }

    public bool IsStopAfter()
    {
        return (IsState(StateStop) && mStopTime >= 0.05f);
    }

    public bool IsStopDecision() //停止状態から一定時間経過しているか
    {
        return (IsState(StateStop) && mStopTime >= 0.5f);
    }

    public float GetStopTime()
    {
        return mStopTime;
    }
    #endregion

    #region 消滅
    private void StateDeathInit()
    {
    }

    private void StateDeath()
    {
    }
    #endregion

    #region 落下
    private void StateDropInit()
    {

        // Dropping marks the game as failed when the stage forbids it.
        if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG())
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
        }
    }

    private void StateDrop()
    {
        mDropTime += Time.deltaTime;
    }

    public bool IsDropDecision()
    {
        return (IsState(StateDrop) && mDropTime >= 0.5f);
    }

    public bool IsDrop()
    {
        return IsState(StateDrop);
    }

    public void STATE_DROP()
    {
        mIntervalTime = DROP_INTERVAL;
        mDropTime = 0.0f;
        SetState(StateDropInit, StateDrop);//ステート移行
    }

    #endregion

    #region クリア
    private void StateClearInit()
    {
    }

    private void StateClear()
    {
    }

    public bool IsClear()
    {
        return IsState(StateClear);
    }

    public void STATE_CLEAR()
    {
        SetState(StateClearInit, StateClear);//ステート移行
    }

    #endregion

    /// <summary>
    /// The first call only arms mEraserResetFlg and plays the appear effect after 0.02 s. Later
    /// calls clear the forced stop, teleport the eraser if it was shot or touched, zero its
    /// velocities, and may leave a copy behind.
    /// </summary>
    private void ResetPuck()
    {
        for (int i = 0; i < mTrailEffect.Length; i++)
        {
            mTrailEffect[i].time = 0.0f;
        }
        if (mEraserResetFlg)	//再生成許可が出ているかどうか
        {
            mDirectStopFlg = false;
            mDirectStopTime = 0.0f;
            if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayFlg())
            {
                mEraserCreatePos = transform.position;
                mEraserCreateRot = transform.rotation;
            }

            // Three position sources, in priority order: the last reset pose, the cycled
            // single-mode anchor, or the stage manager's anchor for this player.
            if (isEraserShot || isContact)
            {
                if (SingletonCustom<Challenge_StageManager>.Instance.IsResetPosBeforeDrop())
                {
                    transform.position = mEraserResetPos + Vector3.up * 0.5f;
                    transform.rotation = mEraserResetRot;
                }
                else if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
                {
                    mCreateNum = (mCreateNum + 1) % mCreateAnchor.Length;
                    transform.position = mCreateAnchor[mCreateNum].transform.position;
                    transform.rotation = mCreateAnchor[mCreateNum].transform.rotation;
                }
                else
                {
                    createAcnhorTemp = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerAnchor(mPlayerNo, true);
                    transform.position = createAcnhorTemp.transform.position;
                    transform.rotation = createAcnhorTemp.transform.rotation;
                }

                // Delay 0.35 s before playing the appear effect; the coroutine reads the position
                // after waiting, so the effect appears at the new spot.
                StartCoroutine(PlayApperEffect(0.35f));
            }
            gameObject.rigidbody.velocity = Vector3.zero;
            gameObject.rigidbody.angularVelocity = Vector3.zero;

            // The copy is an empty GameObject under the eraser's parent, with the eraser's name
            // and tag, with clones of mEraserObject as children. The first branch also adds a
            // Rigidbody copying mass and angular drag.
            if (isEraserShot && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayFlg())
            {
                if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerStayAddRigidbody())
                {
                    GameObject EraserObject = new GameObject();
                    EraserObject.transform.position = mEraserCreatePos;
                    EraserObject.transform.rotation = mEraserCreateRot;
                    EraserObject.transform.parent = transform.parent;
                    EraserObject.name = gameObject.name;
                    EraserObject.tag = gameObject.tag;
                    EraserObject.AddComponent<Rigidbody>();
                    EraserObject.rigidbody.mass = rigidbody.mass;
                    EraserObject.rigidbody.angularDrag = rigidbody.angularDrag;

                    for (int i = 0; i < mEraserObject.Length; i++)
                    {
                        mCreateObject = (GameObject)Instantiate(mEraserObject[i], mEraserCreatePos, mEraserCreateRot);
                        mCreateObject.transform.parent = EraserObject.transform;
                        mCreateObject.transform.localPosition = mEraserObject[i].transform.localPosition;
                        mCreateObject.transform.localRotation = mEraserObject[i].transform.localRotation;
                        // Uses the source part's world scale as the clone's local scale.
                        mCreateObject.transform.localScale = mEraserObject[i].transform.lossyScale;
                        if (mCreateObject.GetComponent<MeshCollider>())
                        {
                            // Unity requires convex MeshColliders under a non-kinematic Rigidbody.
                            mCreateObject.GetComponent<MeshCollider>().convex = true;
                        }
                    }
                }
                else
                {
                    GameObject EraserObject = new GameObject();
                    EraserObject.transform.position = mEraserCreatePos;
                    EraserObject.transform.rotation = mEraserCreateRot;
                    EraserObject.transform.parent = transform.parent;
                    EraserObject.name = gameObject.name;
                    EraserObject.tag = gameObject.tag;

                    for (int i = 0; i < mEraserObject.Length; i++)
                    {
                        mCreateObject = (GameObject)Instantiate(mEraserObject[i], mEraserCreatePos, mEraserCreateRot);
                        mCreateObject.transform.parent = EraserObject.transform;
                        mCreateObject.transform.localPosition = mEraserObject[i].transform.localPosition;
                        mCreateObject.transform.localRotation = mEraserObject[i].transform.localRotation;
                        mCreateObject.transform.localScale = mEraserObject[i].transform.lossyScale;
                        if (mCreateObject.GetComponent<MeshCollider>())
                        {
                            mCreateObject.GetComponent<MeshCollider>().convex = true;
                        }
                    }
                }
            }
            isEraserShot = false;
        }
        else
        {
            mEraserResetFlg = true;
            StartCoroutine(PlayApperEffect(0.02f));
        }
    }

    public IEnumerator PlayApperEffect(float _waitTime = 0.0f)
    {
        yield return new WaitForSeconds(_waitTime);
        mApperEffect.transform.position = transform.position;
        mApperEffect.Play();
    }

    #region 当たり判定
    private void OnTriggerEnter(Collider col)
    {
        // Field colliders are ignored here and in the collision callbacks.
        if (col.gameObject.tag == "Field")
            return;

        if (col.gameObject.tag == ("GoalCheck"))
        {
            // Entering a goal while at rest, moving or in standby kills the eraser; if it is
            // already dropping, only the latched death effect is attempted.
            if (IsStopCheck() || IsStop() || IsStandby())
            {
                Death();
            }
            else if (IsDrop())
            {
                PlayDeathEffect();
            }
        }
    }
    #endregion

    #region 当たり判定
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Field")
        {
            return;
        }

        // Any non-Field contact fails the attempt when the stage forbids contact.
        if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerContacnNG())
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
        }

        isContact = true;
        if (mCrashWaveEffect == null)
        {
            if (mCrashWaveEffectPref == null)
            {
                mCrashWaveEffectPref = (Resources.Load("Challenge/Effect/CrashWaveEffect") as GameObject).GetComponent<ParticleSystem>();
            }
            mCrashWaveEffect = (Instantiate(mCrashWaveEffectPref) as ParticleSystem);
            mCrashWaveEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
        }

        // Restarted only once finished, so rapid hits don't cut it short; it plays at the first
        // contact point.
        if (!mCrashWaveEffect.isPlaying)
        {
            mCrashWaveEffect.transform.position = col.contacts[0].point;
            mCrashWaveEffect.Play();
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_HIT);
        }
    }
    #endregion

    #region 足場接触エフェクト
    private void OnCollisionStay(Collision col)
    {
        mStandFlg = true;
    }
    #endregion

    #region 当たり判定
    private void OnCollisionExit(Collision col)
    {
        // With several contacts, one exit clears this flag until the next Stay.
        mStandFlg = false;

        if (col.gameObject.tag == "Field")
        {
            return;
        }
    }
    #endregion

    #region 消滅
    /// <summary>
    /// The after effect stops and the drop timer resets before entering drop. The eraser skips drop
    /// only when IsPlayerResetPos and IsClear are both true.
    /// </summary>
    public void Death()
    {
        mAfterEffect.Stop();
        mDropTime = 0.0f;
        PlayDeathEffect();
        if (!SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() || !IsClear())
        {
            SetState(StateDropInit, StateDrop);//ステート移行
        }
    }
    /// <summary>
    /// Created on first use, parented to the manager and tinted with the colour current at
    /// creation.
    /// </summary>
    private void PlayDeathEffect()
    {
        if (mDeathEffect == null)
        {
            if (mDeathEffectPref == null)
            {
                mDeathEffectPref = (Resources.Load("Challenge/Effect/DeathEffect") as GameObject).GetComponent<ParticleSystem>();
            }
            mDeathEffect = (Instantiate(mDeathEffectPref) as ParticleSystem);
            mDeathEffect.transform.parent = SingletonCustom<Challenge_PlayerManager>.Instance.transform;
            mDeathEffect.startColor = mDeathEffectColor;
        }

        // Together with isPlaying, this stops a second play until STATE_STOP_CHECK clears the
        // latch.
        if (!mIsPlayDeathEffect)
        {
            if (!mDeathEffect.isPlaying)
            {
                mIsPlayDeathEffect = true;
                mDeathEffect.transform.position = transform.position;
                mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                mDeathEffect.Play();
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
            }
        }

    }
    #endregion

    #region 取得系
    public StateBaseClass.StateMethod GetStateMethod()
    {
        return GetState();
    }

    public void SetPlayerNo(int _no)
    {
        mPlayerNo = _no;
    }

    public int GetPlayerNo()
    {
        return mPlayerNo;
    }

    /// <summary>
    /// Destroys the effects that were moved under the manager, since they are no longer children of
    /// the eraser.
    /// </summary>
    public void DestroyEffect()
    {
        if (mCrashWaveEffect != null)
        {
            DestroyObject(mCrashWaveEffect.gameObject);
        }
        if (mDeathEffect != null)
        {
            DestroyObject(mDeathEffect.gameObject);
        }
        DestroyObject(mApperEffect.gameObject);
    }

    public void SetCreateAnchor(GameObject[] _createAnchor)
    {
        mCreateAnchor = _createAnchor;
    }

    /// <summary>
    /// Matches the eraser itself or an entry of mEraserObject; copies built by ResetPuck are
    /// separate objects and do not match.
    /// </summary>
    public bool CheckObjParts(GameObject _obj)
    {
        if (gameObject == _obj)
        {
            return true;
        }

        for (int i = 0; i < mEraserObject.Length; i++)
        {
            if (mEraserObject[i] == _obj)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Setting true forces stop check to finish on its next update and keeps StateStop from
    /// re-entering stop check.
    /// </summary>
    public void SetDirectStopFlg(bool _flg)
    {
        mDirectStopFlg = _flg;
    }

    #endregion

    public float GetStateTime()
    {
        return mStateTime;
    }

    public bool IsStand()
    {
        return mStandFlg;
    }

    /// <summary>
    /// The same restart-if-idle logic that StateStandby runs every update.
    /// </summary>
    public void PlayTurnEffect()
    {
        if (!mTurnEffect.isPlaying)
        {
            mTurnEffect.gameObject.SetActive(true);
            mTurnEffect.Play();
        }
    }

    public int GetEraserNo()
    {
        return mEraserNo;
    }

    public void SetEraserNo(int _no)
    {
        mEraserNo = _no;
    }

    public float GetEraserSizeRadius()
    {
        return ERASER_SIZE_RADIUS;
    }
}
