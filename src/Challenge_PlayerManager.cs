/*
 * Runs turn-based flick play for the challenge stages: it holds the player pieces, turns a touch
 * press and release into a launch of the piece whose turn it is, and decides once motion settles
 * whether to pass the turn or end the run. SettingsData must run first, because it stores the
 * pieces, launch limits, per-player stocks and starting turn. APPEAR_ERASER then spawns the pieces
 * and spends one stock each. Each frame, Update places the player marks, handles the flick while
 * play is live, records drop order, and reaches ChangeTurn or ChallengeFinish through the stage
 * manager's stop, stock and reset checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_PlayerManager : SingletonCustom<Challenge_PlayerManager>
{
    /// <summary>
    /// Pairs a player index with the turn count on which it fell; the list of these gives the
    /// elimination order used for battle royal ranking.
    /// </summary>
    public struct DropOrder
    {
        public int playerNo;
        public int turnNum;

        public DropOrder(int _playerNo, int _turnNum)
        {
            playerNo = _playerNo;
            turnNum = _turnNum;
        }
    };

    /// <summary>
    /// Holds each player at most once, because every add is guarded by IsSetDropOrder; emptied in
    /// Awake.
    /// </summary>
    List<DropOrder> mDropOrder = new List<DropOrder>();

    enum GAME_MODE : int
    {
        TIME,
        NUM
    }

    /// <summary>
    /// Multiplier on mPuckSpeed that sets the drag length at which the aim arrow stops growing.
    /// </summary>
    const float ARROW_SCALE = 1.8f;
    /// <summary>
    /// Factor applied, negated, to the squared capped drag length to turn it into launch velocity
    /// in Update.
    /// </summary>
    float PACK_SPEED = 0.00045f;
    /// <summary>
    /// Fraction of mPuckSpeed that a drag must exceed to count as a shot. With mPuckSpeed 200, a
    /// release after a drag of 60 or less launches nothing and the arrow stays hidden.
    /// </summary>
    float CANCEL_POWER = 0.3f;
    /// <summary>
    /// World distance from the piece along the drag direction, used as a second point to orient the
    /// arrow sprite.
    /// </summary>
    float ARROW_LENGTH = 6.0f;
    GAME_MODE[] GAME_MODE_TABLE = new GAME_MODE[]
	{
        GAME_MODE.NUM,	//	01-全ステージまとめ
        GAME_MODE.NUM,	//	2.2-再チレンジ短編01
        GAME_MODE.NUM,	//	2.3-再チレンジ短編02
        GAME_MODE.NUM,	//	2.3-再チレンジ短編03
        GAME_MODE.NUM,	//	2.3-再チレンジ短編04
        GAME_MODE.NUM,	//	2.3-再チレンジ短編05
        GAME_MODE.NUM,	//	2.3-再チレンジ短編06
        GAME_MODE.NUM,	//	2.3-再チレンジ短編07
        GAME_MODE.NUM,	//	2.3-再チレンジ短編08
        GAME_MODE.NUM,	//	2.3-再チレンジ短編09
        GAME_MODE.NUM,	//	2.3-再チレンジ短編10
        GAME_MODE.NUM,	//	2.3-再チレンジ短編11
        GAME_MODE.NUM,	//	2.3-再チレンジ短編12
        GAME_MODE.NUM,	//	2.3-再チレンジ短編13
        GAME_MODE.NUM,	//	2.3-再チレンジ短編14
        GAME_MODE.NUM,	//	2.3-再チレンジ短編15
        GAME_MODE.NUM,	//	2.3-再チレンジ短編16
        GAME_MODE.NUM,	//	2.3-再チレンジ短編17
        GAME_MODE.NUM,	//	2.3-再チレンジ短編18
        GAME_MODE.NUM,	//	2.3-再チレンジ短編19
        GAME_MODE.NUM,	//	2.3-再チレンジ短編20
        GAME_MODE.NUM,	//	2.3-再チレンジ短編21
        GAME_MODE.NUM,	//	2.3-再チレンジ短編22
        GAME_MODE.NUM,	//	2.3-再チレンジ短編23
        GAME_MODE.NUM,	//	2.3-再チレンジ短編24
        GAME_MODE.NUM,	//	2.3-再チレンジ短編25
        GAME_MODE.NUM,	//	2.3-再チレンジ短編26
    };

    /// <summary>
    /// Camera rendering the 3D stage; positions are taken through its screen space into the main
    /// camera's world space for the arrow and marks. Set through SetCamera.
    /// </summary>
    Camera m3DCamera;
    /// <summary>
    /// Player pieces indexed by player number; turn numbers, stocks, drop flags and marks all use
    /// this index.
    /// </summary>
    Challenge_Player[] mEraser;

    /// <summary>
    /// Index into mEraser of the player whose turn it is.
    /// </summary>
    int mTurnNo;
    /// <summary>
    /// Position within the stage manager's turn order array; ChangeTurn advances it and wraps it at
    /// the array length.
    /// </summary>
    int mTurnOrderCnt;

    /// <summary>
    /// Stock icons; icon i is shown while the current player has more than i stocks left.
    /// </summary>
    [SerializeField]
    GameObject[] mStockObj;

    /// <summary>
    /// Each piece's drop state, captured at every turn change.
    /// </summary>
    bool[] mDropFlg;

    [Header("ストック無限表示")]
    [SerializeField]
    GameObject mStockInfinityObj;

    /// <summary>
    /// Armed by a qualifying press; only an armed touch can launch on release.
    /// </summary>
    bool mTouchFlg;
    /// <summary>
    /// Upper limit on the drag length counted for launch power, read from the puck status.
    /// </summary>
    float mPuckSpeed;
    /// <summary>
    /// Limit on the magnitude of the spin given on launch.
    /// </summary>
    float mEraserRot;

    public tk2dSpriteController mPuckArrow;
    Vector2 mPuckArrowDefScale;
    /// <summary>
    /// Base arrow scale captured in Awake; mPuckArrowDefScale is recomputed from it each time the
    /// arrow is drawn.
    /// </summary>
    Vector2 mPuckArrowDefScaleBuf;

    bool mGameStartFlg;

    /// <summary>
    /// Remaining stocks per player. A negative starting value marks the stage as infinite stock,
    /// and IsNoneStock treats a negative count as empty.
    /// </summary>
    int[] mStockNum;
    int mStockNumTemp;
    bool mStockInfinityFlg;

    GAME_MODE mGameMode;

    /// <summary>
    /// Once set, Update accumulates mFinishTime and reports failure to the stage manager after one
    /// second.
    /// </summary>
    bool mFinishFlg;
    float mFinishTime;

    /// <summary>
    /// While set, the end-of-turn checks in Update are held back.
    /// </summary>
    bool mRestartWaitFlg;

    // Use this for initialization
    void Awake()
    {
        mTouchFlg = false;
        mGameStartFlg = false;
        mGameMode = GAME_MODE.NUM;
        // Capturing the arrow's scale here, before it is ever resized, gives PuckArrowSetting a
        // fixed base to scale from.
        mPuckArrowDefScaleBuf = mPuckArrow.Scale;
        mRestartWaitFlg = false;
        mDropOrder.Clear();
        // Turn counting starts at 1, so a piece falling during the first turn is recorded with
        // turn 1.
        mTurnNum = 1;
    }

    /// <summary>
    /// Created on the first ShowTurnCutIn call and reused afterwards.
    /// </summary>
    TurnCutInProduction mTurnCutIn;
    bool mIsCreateTurnCutIn;
    [Header("UIアンカー")]
    [SerializeField]
    Transform mUIAnchor;
    /// <summary>
    /// Turns played so far, incremented at the end of each ChangeTurn and stamped into DropOrder
    /// entries.
    /// </summary>
    int mTurnNum;

    /// <summary>
    /// Allocates mStockNum, mDropFlg and mEraserScreenPos, so it must run before APPEAR_ERASER or
    /// Update. Speed and spin limit come from the puck status of the user the stage manager returns
    /// for -1. Every player gets the same stock count, so one negative value sets infinite stock
    /// for all.
    /// </summary>
    public void SettingsData(int _playerNum, Challenge_Player[] _eraser, int _startTurnOder)
    {
        SetEraser(_eraser);
        
        mPuckSpeed = Challenge_Data.GetPuckStatusChallenge(SingletonCustom<Challenge_StageManager>.Instance.GetPlayerUserNo(-1)).mSpeed;
        mEraserRot = Challenge_Data.GetPuckStatusChallenge(SingletonCustom<Challenge_StageManager>.Instance.GetPlayerUserNo(-1)).mRot;

        mStockNum = new int[mEraser.Length];
        mDropFlg = new bool[mEraser.Length];

        for (int i = 0; i < mStockNum.Length; ++i)
        {
            mStockNum[i] = SingletonCustom<Challenge_StageManager>.Instance.GetStockNum();
            if (mStockNum[i] < 0)
            {
                mStockInfinityFlg = true;
            }
        }

        UpdateStockObj();

        mFinishTime = 0.0f;

        // Sets only the piece index; mTurnOrderCnt, the position in the turn order, is left as it
        // is.
        mTurnNo = _startTurnOder;
        // ShowPlayerMark indexes this array by piece, so _playerNum must be at least the number of
        // pieces.
        mEraserScreenPos = new Vector3[_playerNum];
    }

    [SerializeField]
    [Header("プレイヤーマーク")]
    tk2dSpriteController[] mPlayerMark;
    Vector3[] mEraserScreenPos;

    Vector3 mArrowCenterPos;

    //	プレイヤー登塴
    public void APPEAR_ERASER()
    {
        for (int i = 0; i < mEraser.Length; ++i)
        {
            if (!SingletonCustom<Challenge_StageManager>.Instance.IsEraserCreateOnAwake())
            {
                if (i == mTurnNo)
                {
                    //	現在のターンの自機は登塴、それ以外は待機状態
                    mEraser[i].STATE_APPER(true);
                }
                else
                {
                    //	出現アニメなし
                    mEraser[i].STATE_APPER_STANDBY();
                }

                --mStockNum[i];
            }
            else
            {
                //	現在のターンの自機は登塴、それ以外は待機状態
                mEraser[i].STATE_APPER(i == mTurnNo);

                --mStockNum[i];
            }
        }

        UpdateStockObj();
    }

    void Update()
    {
        // The failure report repeats every frame after the first second until other code changes
        // the flags.
        if (mFinishFlg)
        {
            mFinishTime += Time.deltaTime;
            if (mFinishTime >= 1.0f)
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
            }
        }

        //	管理しているプレイヤーのマークの位置を更新
        ShowPlayerMark();

        //	操作入力後に
        if (!mGameStartFlg || mFinishFlg || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile() || StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
            return;
        }

        // Input is read only after the early return above: play started, not finished, no clear or
        // failure, and not paused. A press arms the flick when the current piece is in standby, or
        // when the stage allows a shot and the piece is standing, which also plays its turn
        // effect.
        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN))
        {
            if (mEraser[mTurnNo].IsStandby())
            {
                mTouchFlg = true;
            }

            if (SingletonCustom<Challenge_StageManager>.Instance.IsNotShotInterval() && GetMyEraser(mTurnNo).IsStand())
            {
                GetMyEraser(mTurnNo).PlayTurnEffect();
                mTouchFlg = true;
            }
        }

        // A release after an armed press always disarms; only a drag longer than mPuckSpeed *
        // CANCEL_POWER launches.
        if (mTouchFlg && SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
        {
            mTouchFlg = false;

            if (SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed * CANCEL_POWER)
            {
                for (int i = 0; i < mEraser.Length; ++i)
                {
                    // Every piece has its constraints cleared, not only the one being flicked, so
                    // any of them can be moved by collisions.
                    mEraser[i].rigidbody.constraints = 0;
                }

                CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir();
                // Velocity is the drag direction times the square of the drag length capped at
                // mPuckSpeed, times -PACK_SPEED, so the piece moves opposite the drag. With
                // mPuckSpeed 200, a drag of 100 gives 100² × 0.00045 = 4.5, and any drag past 200
                // gives 18.
                CalcManager.mCalcVector3 *= Mathf.Pow((SingletonCustom<TouchManager>.Instance.MoveLength() > mPuckSpeed) ? mPuckSpeed : SingletonCustom<TouchManager>.Instance.MoveLength(), 2);
                CalcManager.mCalcVector3 *= -PACK_SPEED;
                // Screen vertical becomes world depth and vertical velocity is zeroed, keeping the
                // launch on the horizontal plane.
                CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
                CalcManager.mCalcVector3.y = 0.0f;

                mEraser[mTurnNo].rigidbody.velocity = CalcManager.mCalcVector3;
                
                // Spin about the vertical axis is the GetEraserRot value times -mEraserRot,
                // clamped to ±mEraserRot. With mEraserRot 10 and a value of 0.5 the spin is -5.
                CalcManager.mCalcVector3.y = GetEraserRot() * -1.0f * mEraserRot;

                if (CalcManager.mCalcVector3.y > mEraserRot)
                {
                    CalcManager.mCalcVector3.y = mEraserRot;
                }
                else
                if (CalcManager.mCalcVector3.y < -mEraserRot)
                {
                    CalcManager.mCalcVector3.y = -mEraserRot;
                }

                CalcManager.mCalcVector3.x = 0.0f;
                CalcManager.mCalcVector3.z = 0.0f;
                mEraser[mTurnNo].rigidbody.angularVelocity = CalcManager.mCalcVector3;

                // Pieces not already cleared or fallen enter stop checking, which the end-of-turn
                // logic below waits on.
                for (int i = 0; i < mEraser.Length; ++i)
                {
                    if (!IsPlayerClearOrDrop(i))
                    {
                        mEraser[i].STATE_STOP_CHECK();
                    }
                }

                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);

                // Battle royal spends no stock per shot.
                if (!SingletonCustom<Challenge_StageManager>.Instance.CheckClearType(Challenge_Data.ClearType.BATTLE_ROYAL))
                {
                    --mStockNum[mTurnNo];
                }

                if (SingletonCustom<Challenge_StageManager>.Instance.IsEnemy())
                {
                    SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(false);
                }
            }
        }

        // The arrow shows only while a touch is armed and the drag is past the cancel threshold.
        mPuckArrow.gameObject.SetActive((mTouchFlg && SingletonCustom<TouchManager>.Instance.MoveLength() > (mPuckSpeed * CANCEL_POWER)));
        if (mPuckArrow.gameObject.activeSelf)
        {
            PuckArrowSetting();
        }

        // Each piece seen fallen is recorded once with the current turn count, in the order drops
        // are detected.
        for (int i = 0; i < mEraser.Length; ++i)
        {
            if (mEraser[i].IsDrop() && !IsSetDropOrder(i))
            {
                mDropOrder.Add(new DropOrder(i, mTurnNum));
            }
        }

        // The battle royal end check runs both while the current piece waits in standby and again
        // once all motion settles.
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby())
        {
            ProcessingBattleRoyal();
        }

        // Turn decisions wait until the stage reports everything stopped, no restart wait is
        // pending, and every piece is stopped, fallen or cleared by the decision checks.
        if (SingletonCustom<Challenge_StageManager>.Instance.IsAllStop(true) && !mRestartWaitFlg && IsPlayerMoveStop(-1, true))
        {
            ProcessingBattleRoyal();

            if (SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop())
            {
                // When the current piece stopped or cleared: with finite stock used up, the run
                // ends only if the stage is not cleared and reports the defense challenge
                // finished; otherwise the turn passes.
                if (IsPlayerStop(mTurnNo, true) || IsPlayerClear(mTurnNo))
                {
                    if (IsNoneStock() && !mStockInfinityFlg)
                    {
                        if (!SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() && SingletonCustom<Challenge_StageManager>.Instance.IsDefenseChallengeFinish())
                        {
                            ChallengeFinish();
                        }
                    }
                    else
                    {
                        ChangeTurn();
                    }
                }
                else
                if (IsPlayerDrop(mTurnNo, true))
                {
                    if ((IsNoneStock() && !mStockInfinityFlg) || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG())
                    {
                        ChallengeFinish();
                    }
                    else
                    if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
                    {
                        ChangeTurn();
                    }
                    else
                    if (IsPlayerDrop(-1, true))
                    {
                        ChallengeFinish();
                    }
                    else
                    if (!IsPlayerClearOrDrop())
                    {
                        ChangeTurn();
                    }
                    else
                    {
                        ChallengeFinish();
                    }

                    mRestartWaitFlg = false;
                }
            }
        }
    }

    /// <summary>
    /// Acts only in battle royal with one survivor or none. Survivors are appended with the next
    /// turn count so they rank after every fallen piece, then SetPlayerRank is called from the last
    /// entry to the first. Example: players 2 then 0 fell and 1 survives; the list is 2, 0, 1 and
    /// ranks are set for 1, 0, 2, followed by game clear.
    /// </summary>
    void ProcessingBattleRoyal()
    {
        if (SingletonCustom<Challenge_StageManager>.Instance.CheckClearType(Challenge_Data.ClearType.BATTLE_ROYAL) && GetPlayerSurvivorNum() <= 1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!mEraser[i].IsDrop())
                {
                    if (!IsSetDropOrder(i))
                    {
                        mDropOrder.Add(new DropOrder(i, mTurnNum + 1));
                    }
                }
            }

            for (int i = 0; i < mDropOrder.Count; i++)
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(mDropOrder[mDropOrder.Count - 1 - i].playerNo);
            }

            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    /// <summary>
    /// Stops early when every piece has cleared or the stage has already cleared or failed;
    /// otherwise it picks the next player, brings its piece into play, snapshots drop flags, shows
    /// the cut-in, refreshes the stock icons and increments mTurnNum.
    /// </summary>
    void ChangeTurn()
    {
        ProcessingBattleRoyal();

        if (IsPlayerClear())
        {
            return;
        }

        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }

        //	停止時にリセットフラグが立っていたら、常に待機状態
        if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenStop())
        {
            mEraser[mTurnNo].STATE_APPER(false);
        }

        // Advances cyclically through the stage's turn order and keeps advancing past cleared
        // pieces. Example: order {0, 1, 2} with the counter at 2 wraps to 0, so player 0 plays
        // next unless cleared.
        mTurnOrderCnt = (mTurnOrderCnt + 1) % (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length);
        mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];
        while (IsPlayerClear(mTurnNo))
        {
            mTurnOrderCnt = (mTurnOrderCnt + 1) % (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length);
            mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];
        }

        // An inactive piece, or any piece on stages that reset positions, is made to appear again
        // with animation.
        if (!mEraser[mTurnNo].gameObject.activeSelf)
        {
            mEraser[mTurnNo].STATE_APPER(true);
        }
        else
        if (SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos())
        {
            mEraser[mTurnNo].STATE_APPER(true);
        }

        // 自機落下状態で、リセットフラグが立っていたらスタンバイ
        if (mEraser[mTurnNo].IsDrop() && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
        {
            mEraser[mTurnNo].STATE_APPER(true);
        }
        else
        {
            // Counts the advances made; once more than GetPlayerNum() have been made without
            // finding a piece still on the board, the stage is marked as failed once and the loop
            // stops.
            int test = 0;
            while (IsPlayerDrop(mTurnNo))
            {
                mTurnOrderCnt = (mTurnOrderCnt + 1) % (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder().Length);
                mTurnNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerTurnOrder()[mTurnOrderCnt];

                if (test >= GetPlayerNum())
                {
                    Debug.Log("全員行動不可");
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
                    break;
                }

                ++test;
            }

            //	スタンバイ優先 最悪登塴でもいい
            if(mEraser[mTurnNo].IsApper())
            {
                mEraser[mTurnNo].STATE_APPER(true);
            }
            else
            {
                mEraser[mTurnNo].STATE_STANDBY();
            }
        }

        for (int i = 0; i < mEraser.Length; ++i)
        {
            // Records each piece's drop state at the moment the turn changes.
            mDropFlg[i] = mEraser[i].IsDrop();
        }

        //	ターンカットイン
        ShowTurnCutIn();
        
        //	ストック表示更新
        UpdateStockObj();

        ++mTurnNum;
    }

    /// <summary>
    /// Does nothing for the single challenge type. An _no of -1 means the current player. The
    /// prefab is loaded from Resources once, placed at the UI anchor offset by the prefab's own
    /// position, parented to the anchor, and reused on later calls.
    /// </summary>
    public void ShowTurnCutIn(int _no = -1, float _delay = 0.0f)
    {
        if (!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
        {
            if (_no == -1)
            {
                _no = mTurnNo;
            }

            if (mTurnCutIn == null)
            {
                mTurnCutIn = ((GameObject)Resources.Load("Production/TurnCutInProduction")).GetComponent<TurnCutInProduction>();
                mTurnCutIn = (TurnCutInProduction)Instantiate(mTurnCutIn, mUIAnchor.transform.position + mTurnCutIn.transform.position, Quaternion.identity);
                mTurnCutIn.transform.parent = mUIAnchor.transform;
            }

            mTurnCutIn.ShowTurnCutIn(_no, _delay);
        }
    }

	/// <summary>
	/// Only starts the one-second timer that Update turns into failure; resetting mFinishTime means
	/// a repeated call restarts the wait.
	/// </summary>
	void ChallengeFinish()
	{
        mFinishFlg = true;
        mFinishTime = 0.0f;
        Debug.Log("自機落下");
	}

    /// <summary>
    /// Returns CalcManager.Vec2Cross of two unit vectors: the drag from the press point to the
    /// release point, and from the release point to the current piece, whose position is taken
    /// through the 3D camera's screen space into the main camera's world. Update turns this value
    /// into spin.
    /// </summary>
    float GetEraserRot()
    {
        Vector3 vec1;
        Vector3 vec2;

        Vector3 vec = (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN) - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.UP));
        
        vec1 = vec.normalized;

        vec2 = ((SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mTurnNo].gameObject.transform.position)) - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.UP))).normalized;

        CalcManager.mCalcFloat = CalcManager.Vec2Cross(vec1, vec2);

        return CalcManager.mCalcFloat;
    }

    /// <summary>
    /// Places the arrow on the current piece in main camera space and divides its base scale by
    /// fieldOfView / Define.CAMERA_DEF_SIZE, so it follows the 3D camera's zoom. Y scale grows with
    /// drag length capped at mPuckSpeed * ARROW_SCALE. Example: mPuckSpeed 200 and a drag of 180
    /// add 180 / 200 × 1.8 / 1.5 = 1.08; drags of 360 or more add 2.16.
    /// </summary>
    public void PuckArrowSetting()
    {
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mTurnNo].transform.position));

        mPuckArrow.transform.position = CalcManager.mCalcVector3;

        mPuckArrowDefScale = mPuckArrowDefScaleBuf / (m3DCamera.fieldOfView / Define.CAMERA_DEF_SIZE);

        mPuckArrow.ScaleY = mPuckArrowDefScale.y + ((SingletonCustom<TouchManager>.Instance.MoveLength() > (mPuckSpeed * ARROW_SCALE)) ? (mPuckSpeed * ARROW_SCALE) : SingletonCustom<TouchManager>.Instance.MoveLength()) / mPuckSpeed * ARROW_SCALE / 1.5f;

        mArrowCenterPos = mEraser[mTurnNo].transform.position;
        mArrowCenterPos.y += 0.05f;

        // The angle is taken from the current drag, from the press point to the present touch
        // point, in screen space; its cosine and sine go into x and z and are negated, so the
        // direction points opposite the drag on the horizontal plane.
        CalcManager.mCalcVector3.y = Mathf.Atan2(
            SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).y - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).y,
            SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).x - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).x
        );

        CalcManager.mCalcVector3.x = Mathf.Cos(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.z = Mathf.Sin(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.y = 0.0f;
        CalcManager.mCalcVector3 *= -1.0f;

        // A point ARROW_LENGTH along that direction from just above the piece is projected into
        // main camera space; the arrow's z rotation points from that point toward the piece, with
        // 57.29578 turning radians into degrees, plus a 90 degree offset.
        mArrowCenterPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mArrowCenterPos + CalcManager.mCalcVector3 * ARROW_LENGTH));

        mPuckArrow.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (57.29578f) * Mathf.Atan2(mPuckArrow.transform.position.y - mArrowCenterPos.y, mPuckArrow.transform.position.x - mArrowCenterPos.x) + 90.0f);
    }

    /// <summary>
    /// Each active, not fallen piece gets its mark over its projected position, raised by radius ×
    /// 300 and reduced by 5% of that per unit the stage camera's y is above the first
    /// CAMERA_Y_POS_TABLE entry. Example: radius 0.1 and camera 2 above give 30 - 30 × 0.05 × 2 =
    /// 27. Other marks are hidden. mPlayerMark needs one entry per piece.
    /// </summary>
    private void ShowPlayerMark()
    {
        if(mEraser != null)
        {
            for(int i = 0; i < mEraser.Length; ++i)
            {
                if(mEraser[i].gameObject.activeSelf && !mEraser[i].IsDrop())
                {

                    mEraserScreenPos[i] = mEraser[i].transform.position;
                    mEraserScreenPos[i] = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraserScreenPos[i]));

                    CalcManager.mCalcFloat = SingletonCustom<Challenge_StageManager>.Instance.GetCameraPosY();
                    CalcManager.mCalcFloat -= Challenge_Data.CAMERA_Y_POS_TABLE[0];

                    mPlayerMark[i].transform.SetPosition(
                        mEraserScreenPos[i].x,
                        mEraserScreenPos[i].y + mEraser[i].GetEraserSizeRadius() * 300.0f - (mEraser[i].GetEraserSizeRadius() * 300.0f * 0.05f * CalcManager.mCalcFloat),
                        mPlayerMark[i].transform.position.z
                    );
                    mPlayerMark[i].gameObject.SetActive(true);
                }
                else
                {
                    mPlayerMark[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetCamera(Camera _camera)
    {
        m3DCamera = _camera;
    }

    /// <summary>
    /// Reparents each piece under this manager and appends "Player" and its index to its name, so
    /// every call adds to the names again.
    /// </summary>
    public void SetEraser(Challenge_Player[] _eraser)
    {
        mEraser = _eraser;
        
        for (int i = 0; i < mEraser.Length; ++i)
        {
            mEraser[i].transform.parent = transform;
            mEraser[i].name = mEraser[i].name + "Player" + i;
        }
    }

    public void SetGameStartFlg(bool _flg)
    {
        mGameStartFlg = _flg;
    }

    /// <summary>
    /// Unlike ChallengeFinish, this leaves mFinishTime as it is.
    /// </summary>
    public void SetFinishFlg(bool _flg)
    {
        mFinishFlg = _flg;
    }

	public bool GetFinishFlg()
	{
		return mFinishFlg;	
	}

    public bool IsSetDropOrder(int _playerNo)
    {
        for (int i = 0; i < mDropOrder.Count; ++i)
        {
            if (mDropOrder[i].playerNo == _playerNo)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With infinite stock every icon is hidden and the infinity object shown; otherwise icons show
    /// the current player's count, so this must run after mTurnNo changes. Example: 2 stocks and 3
    /// icons show icons 0 and 1.
    /// </summary>
    public void UpdateStockObj()
    {
        if (mStockInfinityFlg)
        {
            for (int i = 0; i < mStockObj.Length; ++i)
            {
                mStockObj[i].SetActive(false);
            }

            mStockInfinityObj.SetActive(true);
        }
        else
        {
            for (int i = 0; i < mStockObj.Length; ++i)
            {
                mStockObj[i].SetActive((mStockNum[mTurnNo] > i));
            }
        }
    }

    public bool GetGameStartFlg()
    {
        return mGameStartFlg;
    }

    /// <summary>
    /// Changes the count only; the icons update on the next UpdateStockObj call.
    /// </summary>
    public void SetStockNum(int _no = 0, int _num = 0)
    {
        mStockNum[_no] = _num;
    }

    public int GetStockNum(int _no = 0)
    {
        return mStockNum[_no];
    }

    public bool IsStockInfinity()
    {
        return mStockInfinityFlg;
    }

    public void SetTurnNo(int _no)
    {
        mTurnNo = _no;
    }

    public int GetTurnNo()
    {
        return mTurnNo;
    }

    /// <summary>
    /// -1 checks all pieces, and is true only when each is stopped, fallen or cleared; _decision
    /// chooses the decision variants of the stop and drop checks.
    /// </summary>
    public bool IsPlayerMoveStop(int _turnNo = -1, bool _decision = false)
    {
        if (_turnNo == -1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!IsPlayerStop(i, _decision) && !IsPlayerDrop(i, _decision) && !IsPlayerClear(i))
                {
                    return false;
                }
            }

            return true;
        }

        return (IsPlayerStop(_turnNo, _decision) || IsPlayerDrop(_turnNo, _decision) || IsPlayerClear(_turnNo));
    }

    public bool IsPlayerStandby()
    {
        return mEraser[mTurnNo].IsStandby();
    }

    /// <summary>
    /// With _decision false only IsStop is used, with true only IsStopDecision; -1 requires the
    /// chosen check to hold for every piece.
    /// </summary>
    public bool IsPlayerStop(int _turnNo = -1, bool _decision = false)
    {   
        if (_turnNo == -1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!mEraser[i].IsStop() && !_decision || !mEraser[i].IsStopDecision() && (_decision != false))
                {
                    return false;
                }
            }

            return true;
        }

        return (mEraser[_turnNo].IsStop() && !_decision || (mEraser[_turnNo].IsStopDecision() ? _decision : false));
    }
    
	/// <summary>
	/// Mirrors IsPlayerStop: _decision false uses IsDrop, true uses IsDropDecision; -1 requires
	/// every piece.
	/// </summary>
	public bool IsPlayerDrop(int _turnNo = -1, bool _decision = false)
    {
        if (_turnNo == -1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!mEraser[i].IsDrop() && !_decision || !mEraser[i].IsDropDecision() && (_decision != false))
                {
                    return false;
                }
            }

            return true;
        }

        return (mEraser[_turnNo].IsDrop() && !_decision || (mEraser[_turnNo].IsDropDecision() ? _decision : false));
	}

    /// <summary>
    /// A piece counts when it has cleared or fallen, using the drop check chosen by _decision; -1
    /// requires every piece.
    /// </summary>
    public bool IsPlayerClearOrDrop(int _turnNo = -1, bool _decision = false)
    {
        if (_turnNo == -1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!mEraser[i].IsClear() && !IsPlayerDrop(i, _decision))
                {
                    return false;
                }
            }

            return true;
        }

        return (mEraser[_turnNo].IsClear() || IsPlayerDrop(_turnNo, _decision));
    }

    /// <summary>
    /// -1 is true only when every piece has cleared.
    /// </summary>
    public bool IsPlayerClear(int _turnNo = -1)
    {
        if (_turnNo == -1)
        {
            for (int i = 0; i < mEraser.Length; ++i)
            {
                if (!mEraser[i].IsClear())
                {
                    return false;
                }
            }
            
            return true;
        }

        return (mEraser[_turnNo].IsClear());
    }

	/// <summary>
	/// For one player: true when stock is negative, or when its piece fell and the stage does not
	/// reset fallen pieces. For -1: false as soon as any player has stock 0 or more and a piece
	/// still in play, so a count of exactly 0 still leaves a turn. Example: stocks {0, -1} with
	/// piece 0 standing give false.
	/// </summary>
	public bool IsNoneStock(int _no = -1)
	{
        if (_no == -1)
        {
            for (int i = 0; i < mStockNum.Length; ++i)
            {
                if (mStockNum[i] >= 0)
                {
                    if (!mEraser[i].IsDrop() || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return (mStockNum[_no] < 0 || (mEraser[_no].IsDrop() && !SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop()));
	}

    /// <summary>
    /// Adds stock + 1 for each piece still in play, meaning not fallen or fallen on a stage that
    /// resets fallen pieces. Example: stocks 2 and 0, both standing, give 3 + 1 = 4.
    /// </summary>
    public int GetTotalStockNum()
    {
        mStockNumTemp = 0;
        for (int i = 0; i < mStockNum.Length; ++i)
        {
            if (!mEraser[i].IsDrop() || SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPosWhenDrop())
            {
                mStockNumTemp += mStockNum[i] + 1;
            }
        }

        return mStockNumTemp;
    }

    /// <summary>
    /// A negative _playerNo selects the current turn's piece.
    /// </summary>
    public Challenge_Player GetMyEraser(int _playerNo = -1)
    {
        if (_playerNo < 0)
        {
            _playerNo = mTurnNo;
        }

        return mEraser[_playerNo];
    }

    /// <summary>
    /// Keeps drawing random indices until one lands on an active piece that is neither cleared nor
    /// fallen.
    /// </summary>
    public Challenge_Player GetRandomEraser()
    {
        int num = UnityEngine.Random.Range(0, mEraser.Length);

        while(IsPlayerClearOrDrop(num) || !mEraser[num].gameObject.activeSelf)
        {
            num = UnityEngine.Random.Range(0, mEraser.Length);
        }

        return mEraser[num];
    }

    /// <summary>
    /// Returns the piece whose parts include _object, falling back to piece 0 when none match.
    /// </summary>
    public Challenge_Player GetMyEraser(GameObject _object)
    {
        for (int i = 0; i < mEraser.Length; ++i)
        {
            if (mEraser[i].CheckObjParts(_object))
            {
                return mEraser[i];
            }
        }

        return mEraser[0];
    }

    public int GetPlayerNum()
    {
        return mEraser.Length;
    }

    public void SetRestartWaitFlg(bool _flg)
    {
        mRestartWaitFlg = _flg;
    }

    /// <summary>
    /// Counts pieces not fallen; cleared pieces count as survivors.
    /// </summary>
    public int GetPlayerSurvivorNum()
    {
        int count = 0;
        for (int i = 0; i < mEraser.Length; ++i)
        {
            if(!mEraser[i].IsDrop())
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// True when some other player uses the same eraser number as player _no.
    /// </summary>
    public bool CheckUseSameEraser(int _no)
    {
        for (int i = 0; i < mEraser.Length; ++i)
        {
            if (_no != i && mEraser[i].GetEraserNo() == mEraser[_no].GetEraserNo())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects every Rigidbody in the scene and keeps those passing the player tag check; walking
    /// backward lets RemoveAt run without skipping entries.
    /// </summary>
    public Rigidbody[] GetEraserList()
    {
        List<Rigidbody> temp = new List<Rigidbody>();

        temp.AddRange(GameObject.FindObjectsOfType<Rigidbody>());

        for (int i = temp.Count - 1; i >= 0; i--)
        {
            if (!Challenge_Data.CheckTagPlayer(temp[i].gameObject))
            {
                temp.RemoveAt(i);
            }
        }

        return temp.ToArray();
    }

    // ゲームクリア、ゲームオーバー直に操作されないためにフェードアウトさせる
    public void FadeOutPlayerMark(bool _retry)
    {
        // Marks fade to fully transparent white over one second with easeOutQuart, starting after
        // 0.75 seconds on retry and after 2.75 seconds otherwise.
        Color _color = Color.white;
        _color.a = 0.0f;
        for(int i = 0; i < mPlayerMark.Length; ++i)
        {
            iTween.ColorTo(mPlayerMark[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, _color, iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.DELAY, (!_retry ? 2.75f : 0.75f), iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart));
        }
    }
}
