/*
 * Runs a turn-based piece-flicking match: it tracks each seat's piece, its remaining stock,
 * whether it has dropped and whose turn it is. Start restores saved state from PlayerPrefs when
 * CONTINUE_FLG is 1, and SaveGameInfo writes the same keys back. Update and the arrow helpers use
 * mEraser and m3DCamera, so SetEraser and Set3DCamera have to run before the start flag is raised.
 * Each frame Update either launches the single-mode target piece through a coroutine or reads
 * touch input for the current seat, flicks the piece on release, watches for stops and drops, and
 * then calls ChangeNextTurn. ChangeNextTurn advances mNowTurn, counts seats whose stock has run
 * out, and then ends the game, restarts the round through RestartBattle, or hands the turn over
 * through ChangeTurn. The arrow and guide-line helpers map positions from the 3D camera's screen
 * onto the main camera, so that the 2D arrows sit over the 3D pieces.
 */
using UnityEngine;
using System;
using System.Collections;

public class MainEraserManager : SingletonCustom<MainEraserManager>
{
    [SerializeField, Header("ステージマネージャー")]
    private MainStageManager mStageManager;                     //ステージマネージャー

    public MainObjectEraser[] mEraserPref;

    /// <summary>
    /// Piece components indexed by seat number, from 0 to mPlayerNum - 1, and handed in by
    /// SetEraser. Almost every method here indexes into this array.
    /// </summary>
    private MainObjectEraser[] mEraser;                         //本体
    private bool mTouchFlg;                                     //画面タッチしたか

    /// <summary>
    /// Set to true when Update schedules _MoveTargetEraser, so the launch is not scheduled again on
    /// each frame while the target piece is still standing by. The coroutine sets it back to false
    /// when it launches.
    /// </summary>
    private bool mEnemyMoveFlg;                                 //敵が動くかどうか

    private Camera m3DCamera;                                   //カメラ情報

    /// <summary>
    /// Start copies indexes 0 to 4 of each of these four arrays into one row of mStockEraser, so
    /// each array needs at least five entries.
    /// </summary>
    public GameObject[] mStockEraserObj0;                       //ストック
    public GameObject[] mStockEraserObj1;
    public GameObject[] mStockEraserObj2;
    public GameObject[] mStockEraserObj3;
    /// <summary>
    /// Grid of stock icons indexed [seat, slot]. It is sized 4 by 5, and slot i is meant to be
    /// visible while i is below that seat's stock count.
    /// </summary>
    private GameObject[,] mStockEraser;
    /// <summary>
    /// Remaining stock per seat. It is decremented when a piece appears or when a round restarts,
    /// and it can reach -1, which is why the icon code checks for &gt;= 0 first. AddEraserStock
    /// caps it at 4.
    /// </summary>
    private int[] mStockEraserNum;
    /// <summary>
    /// Update sets this to true and then clears it if any seat other than the current one still has
    /// a piece that has not dropped, is not flagged and has not stopped. It is also saved and
    /// restored as part of the continue data.
    /// </summary>
    private bool mAllEraserStopFlg;                             //誰か移動完了しているかどうか
    /// <summary>
    /// Only loaded in Start and written in SaveGameInfo by the code shown here.
    /// </summary>
    private bool mAllEraserDropFlg;                             //誰か落ちているかどうか

    private bool mGameStartFlg;                                 //ゲーム開始フラグ
    private bool mGameClearFlg;                                 //ゲームクリアフラグ
    private bool mGameOverFlg;                                  //ゲームオーバーフラグ
    private bool mGameEndFlg;                                   //ゲーム終了フラグ
    private bool mSingleStartFlg;                               //シングル対人戦開始フラグ

    /// <summary>
    /// The seat loop in Update runs on this field instead of on a local variable, so the code it
    /// calls sees the same index.
    /// </summary>
    private int mLoopI;                                         //ループ変数格納変数

    public tk2dSpriteController mPuckArrow;                     //矢印
    /// <summary>
    /// The arrow's base scale after correcting for the 3D camera zoom. PuckArrowSetting recomputes
    /// it from mPuckArrowDefScaleBuf on every call.
    /// </summary>
    private Vector2 mPuckArrowDefScale;                         //矢印のデフォルト大きさ
    /// <summary>
    /// Caps how far the drag can stretch the arrow, and multiplies the stretch. Update limits the
    /// drag length to speed × 1.8 before it scales the arrow.
    /// </summary>
    private const float ARROW_SCALE = 1.8f;                     //矢印の拡大比率
    private Vector2 mPuckArrowDefScaleBuf;                      //矢印バックアップのデフォ大きさ

    public tk2dSpriteController mEnemyArrow;                    //敵矢印
    private Vector2 mEnemyArrowDefScale;                        //敵矢印のデフォルト大きさ
    private Vector2 mEnemyArrowDefScaleBuf;                     //敵矢印バックアップのデフォ大きさ

    private RaycastHit mGuideLineHitObj;                        //ガイドラインのヒットしたオブジェクトの格納変数
    private Vector3 mGuideLineStartPos;                         //ガイドラインの始点
    private Vector3 mHitObjNormalVector;                        //ヒットしたオブジェクトの法線ベクトル
    private Color mGuideLineColor;                              //ガイドラインの色
    private float mGuideLineColorTime;                          //ガイドラインの色が変わる時間

    private Vector3 mEraserScreenPos;                           //駒座標
    private Vector3 mGuideHitScreenPos;                         //ガイドライン被弾オブジェクト座標

    /// <summary>
    /// Starts at three in Start until SetPlayerNum changes it. Most loops stop at this count, while
    /// the per-seat arrays are always sized for four seats.
    /// </summary>
    private int mPlayerNum;                                     //プレイヤー数
    /// <summary>
    /// Records that a piece's drop has already been handled, so that stock loss, end flags and the
    /// on-screen words happen once per drop. RestartBattle clears it.
    /// </summary>
    private bool[] mDropFlg;                                    //落ちたかどうか
    /// <summary>
    /// Recounted from zero on every call to ChangeNextTurn. It holds the number of seats whose
    /// piece has dropped and been flagged.
    /// </summary>
    private int mDropEraserNum;                                 //落ちた駒の数
    /// <summary>
    /// Recounted in ChangeNextTurn as the number of seats that are flagged as dropped with no stock
    /// left.
    /// </summary>
    private int mEndEraserNum;                                  //ストック尽きた駒の数

    /// <summary>
    /// The seat whose turn it is. It is -1 after Start unless a save restores it or
    /// ResetEraserManager sets it, and the turn rotation only moves it between 0, 1 and 2.
    /// </summary>
    private int mNowTurn;                                       //プレイヤーNo
    /// <summary>
    /// Remembers whether seat 0 or seat 2 moved before the enemy seat 1, so that the enemy's turn
    /// can pass to the other one. The order is 0 → 1 → 2 → 1 → 0.
    /// </summary>
    private int prevPlayerTurnNo;//直近やったプレイヤー

    private const int PLAYER_ERASER_NUM = 3;                    //プレイヤー駒数
    private const int TARGET_ERASER_NUM = 1;                    //ターゲット駒数
    private const int MAX_ERASER_NUM = 5;                       //最大駒数
    private const int MAX_PLAYER_NUM = 4;                       //最大プレイヤー数
    /// <summary>
    /// Values match the seat indexes. NONE (-1) marks that no winner has been chosen yet, and it
    /// must not reach array indexing.
    /// </summary>
    public enum PLAYER_TYPE
    {
        NONE = -1,
        PLAYER_1 = 0,
        PLAYER_2 = 1,
        PLAYER_3 = 2,
        PLAYER_4 = 3
    }
    private PLAYER_TYPE mWinPlayer;                             //勝者

    public Transform mTargetDirAnchor;                          //ターゲット方向移動アンカー

    /// <summary>
    /// Reset to TURN_TIME_LIMIT after every flick and every turn change. Update counts it down
    /// while the current piece is moving, and the turn can only end by timeout once it reaches 0.
    /// </summary>
    private float mTurnTime;                                    //ターン制限時間

    private Vector3 mFirstTouchPos;                             //画面に初めてタッチした座標
    private Vector3 mNowTouchPos;                               //駒を処理した時点での画面に初めてタッチした座標

    public GameObject[] mTouchAreaObj = new GameObject[2];      //タッチエリア
    /// <summary>
    /// Set on a seat's first accepted flick in two-seat multiplayer. RestartBattle clears it for
    /// seats that did not drop.
    /// </summary>
    private bool[] mFirstTouchFlg = new bool[2];                //最初の弾きをしたか
    /// <summary>
    /// Per-seat flag for "this piece has been flicked". It is saved with the continue data and
    /// exposed through Get/SetEraserMoveFlg.
    /// </summary>
    private bool[] mMoveFlg = new bool[4];                      //駒の移動状況

    /// <summary>
    /// Touch input is always read through this index, whichever seat is taking its turn.
    /// </summary>
    private const int PLAYER_NO = 0;                            //入力対象プレイヤーNo
    /// <summary>
    /// The enemy or target seat. The code writes seat 2 as ENEMY_NO + 1 or as PLAYER_NO + ENEMY_NO
    /// + 1.
    /// </summary>
    private const int ENEMY_NO = 1;                             //敵プレイヤーNo

    /// <summary>
    /// Supplies GetEnemyEraserNo to the enemy launch code, and GetStageManager returns it.
    /// </summary>
    public MainStageManager mMainStageManager;                  //ステージマネージャー
    /// <summary>
    /// The starting stock used by ResetEraserManager in multiplayer and as the number of slots
    /// InitStockEraser visits.
    /// </summary>
    private int mPlayerStockNum;                                //盤上ストック数

    public ParticleSystem[] mStockMoveEffect;                   //ストック移動時のエフェクト
    public Transform[] mStockEffectMoveAnchor;                  //エフェクト移動アンカー
    public ParticleSystem mStockEffect;                         //再ストックエフェクト
    /// <summary>
    /// Distance at which the stock-return effect counts as arrived. It starts at 130 and grows by
    /// 0.2 every frame, so the effect is accepted even if it keeps circling the anchor.
    /// </summary>
    private float mStockEffectStopLength;                       //再ストックエフェクトの停止距離
    /// <summary>
    /// Seconds a moving turn may run before Update forces the turn to change, counted from the
    /// flick.
    /// </summary>
    private const float TURN_TIME_LIMIT = 3.0f;//操作時間
    public OnlineEnemyArtificialIntelligence mArtificialIntelligence;//敵AI
    private int mAiType;                                        //AIタイプ
    private float mEnemyArrowTime;                              //ターゲット矢印を出している時間
    private float mEnemyArrowPullTime;                          //敵駒引っ張り時間
    private bool mEnemyArrowPullFinishFlg;
    private bool mEnemyPullCancelFlg;
    private bool mPullCancelFlg;//引っ張りキャンセル
    /// <summary>
    /// Random value in [0.2, 1] chosen once in Start. It sets the length of the enemy's arrow pull,
    /// the pause before it, and how fast its arrow settles.
    /// </summary>
    private float mPullNeedTime;                                          //駒を引っ張っ必要な時間
    private float PULL_NEED_TIME_MIN = 0.2f;                              //引っ張り必要時間の最小
    private float PULL_NEED_TIME_MAX = 1f;                                //引っ張り必要時間の最大
    private float mFluctuatiosTime;                                       //ブレる時間
    private float mFluctuatiosSpeed;                                      //ブレる速度
    private readonly float ENEMY_ARROW_FLUCTUATIOS = 45f;                 //敵矢印の歪み
    private readonly float FLUCTUATIOS_MAX_SPEED = 0.5f;                  //歪む時の最大速度
    private readonly float FLUCTUATIOS_STOP_VALUE = 0.05f;                //ブレの停止値
    /// <summary>
    /// Besides the per-turn online speed gain, this 0.2 also serves as the threshold at which the
    /// enemy arrow appears, the lower bound of the sway interval, and the per-frame growth of
    /// mStockEffectStopLength.
    /// </summary>
    private const float ONLINE_TURN_POWER_UP = 0.2f;                      //オンラインのターン毎パワー上昇値
    private float mEnemyArrowBlurring;
    private float mEnemyArrowRot;//ターゲット矢印の回転値
    /// <summary>
    /// Percent chance of the enemy arrow swaying after it settles. It is an integer from 5 to 9
    /// because the integer Random.Range excludes its maximum.
    /// </summary>
    private int mPullWaverPer;                                  //引っ張りブレ確率
    private bool mPullWaverFlg;                                 //引っ張りブレ発生フラグ
    private float mPullWaverTime;//引っ張りブレ時間
    private float mPullWaverTimeBk;//引っ張りブレ時間バックアップ
    private float mPullWaverRot;//引っ張りブレ回転
    private float mPullWaverRotTime;//引っ張りブレ回転時間
    private float mPullWaverRotNow;//引っ張りブレ回転中
    private int PULL_WAVER_PER_MIN = 5;                         //引っ張りブレ発生確率
    private int PULL_WAVER_PER_MAX = 10;                        //引っ張りブレ発生確率
    private int PULL_WAVER_ROT_MIN = 30;                        //引っ張りブレ回転量
    private int PULL_WAVER_ROT_MAX = 45;                        //引っ張りブレ回転量
    /// <summary>
    /// True while the RestartBattle coroutine is pending, and ChangeNextTurn returns at once while
    /// it is set.
    /// </summary>
    private bool mRestartBattleFlg;
    /// <summary>
    /// Raised when Update triggers a turn change, so the stop check and the timer do not trigger a
    /// second change. ChangeTurn or the game-end path lowers it.
    /// </summary>
    private bool mMidstChangeTurnFlg;
    /// <summary>
    /// Time spent in a moving turn, or spent waiting on a mid-drop. Once it reaches
    /// MIDST_DROP_TIME_LIMIT, the timeout can end the turn even while a piece is still mid-drop.
    /// </summary>
    private float mMidstDropTime;
    private float MIDST_DROP_TIME_LIMIT = 10f;//中ドロップ時間
    public Texture[] mPuckTexture;                  //パックと敵のテクスチャ
    private float mPuckSpeed;                       //パック速度
    /// <summary>
    /// Flick strength per seat in multiplayer. Each turn change in an online battle adds 0.2 to
    /// every entry.
    /// </summary>
    private float[] mMultiEraserSpeed = new float[4];//オンライン駒速度
    private float mEraserRot;                       //パック回転速度
    private float[] mMultiEraserRot = new float[4];//オンライン駒回転速度
    private bool firstTurnFlg = true;
    /// <summary>
    /// Scale from the squared drag length to launch velocity. It is applied with a minus sign so
    /// the piece moves against the drag.
    /// </summary>
    private float PACK_SPEED = 0.00045f;                        //駒速度定数
    private float TARGET_SPEED_MAX = 9.5f;                      //相手駒速度定数
    private float TARGET_SPEED_MIN = 6.5f;                      //相手駒速度定数
    /// <summary>
    /// π/20 radians, which is 9°. The enemy's launch direction is rotated by a random angle in ±9°.
    /// </summary>
    private float TARGET_DIR_TILT = Mathf.PI / 20;              //相手駒進行歪み度定数
    /// <summary>
    /// A release only counts as a flick when the drag is longer than speed × 0.3. For a speed of
    /// 40, the drag must exceed 12.
    /// </summary>
    private float CANCEL_POWER = 0.3f;                          //キャンセルのパワー限度値

    /// <summary>
    /// Marks a seat as out after its piece drops with no stock left. The enemy seat is never
    /// marked. Marked seats are skipped when pieces appear and when turns are restored.
    /// </summary>
    private bool[] isEndPlayer = new bool[] { false, false, false, false };
    /// <summary>
    /// Lets a character-type enemy piece skip its spin and its aim on the first launch of each
    /// round. RestartBattle and ResetEraserManager set it back to true.
    /// </summary>
    private bool isEnemyFirstTurn = true;
    /// <summary>
    /// Counts flicks that passed the power threshold.
    /// </summary>
    private int onePlayMoveCount;

    //ガイドライン
    //角度跳ね返り長さ
    private float GUIDE_LINE_REFRACTION_LENGTH = 1.5f;
    //角度表示判定長さ
    private float GUIDE_LINE_CHECK_LENGTH = 6.0f;
    /// <summary>
    /// Builds the per-seat arrays, restores continue data from PlayerPrefs, and fills mStockEraser
    /// from the four inspector arrays. For each seat it hides the icons below the stock count,
    /// leaving InitStockEraser or ResetEraserManager to decide what is shown. It also picks the
    /// flick stats, the AI type and the random pull parameters.
    /// </summary>
    private void Start()
    {
        // Stock each seat starts with.
        mPlayerStockNum = 3;      //→　数値ベタがき
        // No turn has been assigned yet. A single-mode continue can overwrite this on the next
        // lines.
        mNowTurn = -1;            //→　数値ベタがき
        mEnemyMoveFlg = false;    //敵が動くかどうか

        mGameStartFlg = false;            //→数値ベタがき
                                          //ゲーム開始フラグ
        if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            // Single-mode continue: reads back the turn, the enemy-launch flag, the timer and the
            // stop flags that SaveGameInfo wrote.
            mNowTurn = PlayerPrefs.GetInt("SAVE_PLAYER_TURN");
            mEnemyMoveFlg = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_ENEMY_MOVEFLG"));
            mTurnTime = PlayerPrefs.GetFloat("SAVE_TURN_TIMECOUNT");
            mAllEraserStopFlg = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_ALLERASER_STOPFLG"));
            mAllEraserDropFlg = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_ALLERASER_DROPFLG"));
        }
        // Sized for the maximum of four seats, whatever mPlayerNum turns out to be.
        mStockEraserNum = new int[4];       //→プレイヤー数
        mDropFlg = new bool[4];       //→プレイヤー数
        mStockEraser = new GameObject[4, 5];

        if (Scene_Main.mEndlessFlg)
        {
            for (int j = 0; j < 4; j++)
            {
                mStockEraserNum[j] = 3;   //盤上ストック
            }
        }

        // Every seat starts with 3 stock, and a continue then replaces that with the saved values.
        for (int j = 0; j < 4; j++)         //→プレイヤー数
        {
            mStockEraserNum[j] = 3;         //盤上ストック
            mDropFlg[j] = false;            //落ちたかどうか
            mMoveFlg[j] = false;

            isEndPlayer[j] = false;

            if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1)
            {
                isEndPlayer[j] = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_END_PLAYER" + j));
                mStockEraserNum[j] = PlayerPrefs.GetInt("SAVE_ERASER_STOCK" + j);

                //セーブした値は現在ストック値－１のため＋１する
                //脱落プレイヤー判断と同一化
                if (!isEndPlayer[j])
                {
                    mStockEraserNum[j]++;
                }
                else
                {
                    // A seat that was already out gets its no-stock marker straight away, and
                    // keeps the saved count without the +1.
                    SingletonCustom<MainScreenManager>.Instance.ShowNoStock(j);
                }

                // Restores the drop and move flags, so a piece that had already dropped is not
                // handled a second time.
                mDropFlg[j] = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_ERASER_DROPFLG" + j));
                mMoveFlg[j] = Convert.ToBoolean(PlayerPrefs.GetInt("SAVE_ERASER_MOVEFLG" + j));
            }

            //シングルモード時は相手の補充分注意
            if (j == ENEMY_NO && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                // In single mode the enemy seat always starts with one stock, even when a continue
                // loaded a different value.
                mStockEraserNum[j] = 1;   //盤上ストック
            }
        }

        for (int j = 0; j < 4; j++)     //→プレイヤー数
        {
            for (int i = 0; i < 5; i++)
            {
                // Row j of the grid comes from the inspector array with the matching suffix.
                switch (j)
                {
                    //プレイヤー駒セット
                    case 0:
                        mStockEraser[j, i] = mStockEraserObj0[i];
                        break;
                    case 1:
                        mStockEraser[j, i] = mStockEraserObj1[i];
                        break;
                    case 2:
                        mStockEraser[j, i] = mStockEraserObj2[i];
                        break;
                    case 3:
                        mStockEraser[j, i] = mStockEraserObj3[i];
                        break;
                    default:
                        Debug.Log("プレイヤーが多いよ");
                        break;
                }

                // Hides slots 0 to stock-1, so with 3 stock, slots 0, 1 and 2 go inactive and
                // slots 3 and 4 are left as they are.
                if (i < mStockEraserNum[j])
                {
                    mStockEraser[j, i].SetActive(false);
                }
            }
        }

        mTouchFlg = false;      //画面を触っているかどうか
        mDropEraserNum = 0;     //ゼロクリア
        mEndEraserNum = 0;      //ゼロクリア
        mGameOverFlg = false;   //ゲームオーバーフラグ
        mGameClearFlg = false;  //ゲームクリアフラグ
        mSingleStartFlg = false;//シングル対人戦開始フラグ

        // Default seat count until SetPlayerNum is called.
        mPlayerNum = 3;     //→数値ベタがき
        mWinPlayer = PLAYER_TYPE.NONE;  //勝者格納

        // Keeps the unscaled arrow sizes. The arrow-setting methods divide these by the camera
        // zoom factor, so repeated calls do not compound.
        mPuckArrowDefScaleBuf = mPuckArrow.Scale;

        //矢印
        mEnemyArrowDefScaleBuf = mEnemyArrow.Scale;

        //シングル非戦闘力で使う駒の速度・回転力設定
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            // Single mode uses the stats at index 0 by default, or the saved SAVE_ERASER_TYPE
            // stats when continuing.
            mPuckSpeed = PuckStatusManager.GetFightEraserStatus(0).mSpeed;
            mEraserRot = PuckStatusManager.GetFightEraserStatus(0).mRot;

            if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1)
            {
                mPuckSpeed = PuckStatusManager.GetFightEraserStatus(PlayerPrefs.GetInt("SAVE_ERASER_TYPE")).mSpeed;
                mEraserRot = PuckStatusManager.GetFightEraserStatus(PlayerPrefs.GetInt("SAVE_ERASER_TYPE")).mRot;
            }
        }
        //対人戦時使う駒の速度・回転力設定
        else
        {
            // In multiplayer each seat gets the speed and spin of the piece GetMultiUseEraserNo
            // assigns to it.
            for (int i = 0; i < mMultiEraserSpeed.Length; i++)
            {
                mMultiEraserSpeed[i] = PuckStatusManager.GetPuckStatus(PuckStatusManager.GetMultiUseEraserNo(i)).mSpeed;
                mMultiEraserRot[i] = PuckStatusManager.GetPuckStatus(PuckStatusManager.GetMultiUseEraserNo(i)).mRot;
            }
        }

        for (int i = 0; i < 2; i++)
        {
            mFirstTouchFlg[i] = false;
        }
        // AI types of 7 or more fall back to type 0.
        mAiType = PlayerPrefs.GetInt("DEFINE_BATTLE_AI", 0); //AIタイプ
        if (mAiType >= 7)
        {
            mAiType = 0;
        }

        // The float Random.Range includes both ends, so the pull time lies between 0.2 and 1
        // inclusive.
        mPullNeedTime = UnityEngine.Random.Range(PULL_NEED_TIME_MIN, PULL_NEED_TIME_MAX);

        mPullWaverPer = UnityEngine.Random.Range(PULL_WAVER_PER_MIN, PULL_WAVER_PER_MAX);

        // Halves the sway chance when the pull time is at or below 1 × 0.2 = 0.2, the quickest
        // possible pull. For example, 9 becomes 4.
        if (mPullNeedTime <= PULL_NEED_TIME_MAX * ONLINE_TURN_POWER_UP)
        {
            mPullWaverPer = (int)(mPullWaverPer * 0.5f);
        }

        mMidstChangeTurnFlg = false;
    }

    //駒マネージャー初期化
    public void ResetEraserManager()
    {
        //プレイヤー人数分をリセット
        for (int j = 0; j < mPlayerNum; j++)
        {
            //落ちたかどうか
            if (!isEndPlayer[j])
            {
                // A seat that is out keeps its drop flag, so it stays off the board through the
                // reset.
                mDropFlg[j] = false;
            }

            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                if (j == ENEMY_NO)
                {
                    //相手のみ駒数固定
                    mStockEraserNum[j] = 1;
                }
            }
            else
            {
                //駒数はストック数
                mStockEraserNum[j] = mPlayerStockNum;
            }
        }

        //プレイヤー人数分ループ
        for (int j = 0; j < mPlayerNum; j++)
        {
            //ストック駒最大数分ループ
            for (int i = 0; i < mStockEraserNum[j]; i++)
            {
                //毎回非表示
                mStockEraser[j, i].SetActive(false);
                //ストック数以下は表示
                if (i < mStockEraserNum[j])
                {
                    // The loop only visits slots below the stock count, so every slot it reaches
                    // ends up active.
                    mStockEraser[j, i].SetActive(true);
                }

                //敵固定なら表示を戻す
                if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
                {
                    // In single mode, enemy row 1 is switched off again for each slot index
                    // visited, so its stock icons stay hidden.
                    mStockEraser[1, i].SetActive(false);
                }
            }
        }

        //ターン復元
        if (isEndPlayer[PLAYER_NO])
        {
            // If seat 0 is out, play resumes with seat 2. Otherwise seat 0 goes first.
            mNowTurn = ENEMY_NO + 1;
        }
        else if (isEndPlayer[ENEMY_NO + 1])
        {
            mNowTurn = PLAYER_NO;
        }
        else
        {
            mNowTurn = PLAYER_NO;
        }

        // Clears the per-round counters and flags that ChangeNextTurn and Update rely on, before a
        // new round starts.
        mDropEraserNum = 0;     //ゼロクリア
        mEndEraserNum = 0;      //ゼロクリア

        mTouchFlg = false;      //画面を触っているかどうか

        mGameOverFlg = false;   //ゲームオーバーフラグ
        mGameClearFlg = false;  //ゲームクリアフラグ

        mGameStartFlg = false;  //ゲーム開始フラグ
        mGameEndFlg = false;    //ゲーム終了フラグ

        // Allows a character-type enemy to take its first-turn launch path again.
        isEnemyFirstTurn = true;
    }

    /// <summary>
    /// Per-frame driver. It stops while the game is paused, plays the stock-return effect after a
    /// boss defeat, and then, for the current seat only, launches or reads a flick. It then checks
    /// for stops and drops, and runs the turn timer that leads into ChangeNextTurn.
    /// </summary>
    private void Update()
    {
        StateBaseClass.PAUSE_LEVEL pauseLevel = StateBaseClass.PAUSE_LEVEL.GAME;

        //ゲーム一時停止？
        if (StateBaseClass.CheckPauseFlg(pauseLevel) == true)
        {
            // While the game is paused, nothing runs: no effect motion, no input and no timer.
            return;
        }

        //相手が死んだらストックに駒を戻す
        //相手クリア
        if (Scene_Main.GetBossDeathFlg() && !GameSaveData.IsRound1Mode())
        {
            //エフェクト移動待機中なら
            if (mStockMoveEffect[(int)mWinPlayer].gameObject.activeSelf == false)
            {
                //勝利パックに寄る円エフェクト開始
                mStockMoveEffect[(int)mWinPlayer].gameObject.SetActive(true);

                //生成は仮想カメラ座標からワールド
                mStockMoveEffect[(int)mWinPlayer].transform.position = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[(int)mWinPlayer].transform.position));
                // mWinPlayer indexes the effect and piece arrays here, so it must already hold a
                // seat number, not NONE, when the boss-death flag is up. The effect starts at the
                // winner's piece, mapped from the 3D camera's screen into main-camera world space.
                mStockMoveEffect[(int)mWinPlayer].Play();

                // Arrival radius at the start of the homing flight.
                mStockEffectStopLength = 130f;
            }
            //勝利パックがアクティブなら
            if (mStockMoveEffect[(int)mWinPlayer].gameObject.activeSelf == true)
            {
                //勝利パックをスライド
                mStockMoveEffect[(int)mWinPlayer].transform.rotation = Quaternion.Slerp(mStockMoveEffect[(int)mWinPlayer].transform.rotation, Quaternion.LookRotation(mStockEffectMoveAnchor[(int)mWinPlayer].position - mStockMoveEffect[(int)mWinPlayer].transform.position), 0.07f);
                // The effect turns 7% of the way toward the anchor each frame and moves forward at
                // 700 units per second. The result is a homing curve rather than a straight line.
                mStockMoveEffect[(int)mWinPlayer].transform.position += mStockMoveEffect[(int)mWinPlayer].transform.forward * 700 * Time.deltaTime;
            }
            //停止距離を少しずつインクリメント
            mStockEffectStopLength += ONLINE_TURN_POWER_UP;

            //距離が既定値を切ったら
            if (CalcManager.Length(mStockMoveEffect[(int)mWinPlayer].transform.position, mStockEffectMoveAnchor[(int)mWinPlayer].position) <= mStockEffectStopLength)
            {
                //勝利フラグを下げる
                Scene_Main.SetBossDeathFlg(false);

                //エフェクトストップ
                mStockMoveEffect[(int)mWinPlayer].Stop();

                //駒があったとこの実駒をオン(エフェクトを出してる裏でやる)
                if (mStockEraserNum[(int)mWinPlayer] > 0)
                {
                    // Shows the icon at index stock - 1, the newest reserve slot. A stock of 0
                    // has no reserve icon, so nothing is shown.
                    mStockEraser[(int)mWinPlayer, mStockEraserNum[(int)mWinPlayer] - 1].SetActive(true);

                    //駒が元ある場所にエフェクトだす
                    Instantiate(mStockEffect.gameObject, mStockEraser[(int)mWinPlayer, mStockEraserNum[(int)mWinPlayer] - 1].transform.position, mStockEffect.transform.rotation);
                }

                //ストック数が上限になったら警告
                if (mStockEraserNum[(int)mWinPlayer] >= 4)
                {
                    //警告表示
                    SingletonCustom<MainScreenManager>.Instance.ShowMaxStockIcon((int)mWinPlayer, true);
                }
            }
        }

        //ゲームスタートフラグが立っているか
        if (mGameStartFlg)
        {
            //セーブのためにクリアは立っておく
            mGameClearFlg = true;

            //ゲーム終了フラグの確認
            if (mGameEndFlg)
            {
                // Once the game has ended, no turn logic runs. The clear flag was raised just
                // above, so GetGameClearFlg reports true from the first started frame.
                return;
            }

            //最上部のバナー非表示
            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);

            //矢印(押し込んでる、かつパワー基準値超え)
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                // The aiming arrow is visible only while a touch is held and the drag is past the
                // cancel threshold. For example, with mPuckSpeed 40 the drag has to be longer than
                // 12.
                mPuckArrow.gameObject.SetActive(mTouchFlg && SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO) > mPuckSpeed * CANCEL_POWER
                    );
            }
            else
            {
                // In multiplayer the threshold uses the current seat's speed, so mNowTurn has to
                // hold a seat index by the time the game starts.
                mPuckArrow.gameObject.SetActive(mTouchFlg && SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO) > mMultiEraserSpeed[mNowTurn] * CANCEL_POWER
                    );
            }



            //プレイヤー人数分ループ
            for (mLoopI = 0; mLoopI < mPlayerNum; mLoopI++)
            {
                // Only the seat whose turn it is gets processed in this loop.
                if (mLoopI == mNowTurn)
                {
                    //駒が静止中、かつシングルモードか
                    if (mEraser[mLoopI].IsStandby() &&
                        PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1)
                    {
                        //ターゲット駒が静止中
                        if (mLoopI == 1)
                        {
                            //モード確認
                            if (!mEnemyMoveFlg)
                            {
                                // The flag blocks rescheduling while the piece stays in standby.
                                // The coroutine waits one second before it launches the piece.
                                mEnemyMoveFlg = true;
                                StartCoroutine(_MoveTargetEraser(1.0f));
                            }
                        }

                        //弾き入力
                        if (mLoopI != 1)
                        {
                            // Every non-enemy seat reads the same touch input (PLAYER_NO), so in
                            // single mode seat 2 is also controlled from the touch screen.
                            TouchEraser(mLoopI);
                        }
                    }


                    //駒が押し込まれてるかどうか
                    if (mTouchFlg)
                    {
                        // Single mode uses the shared flick stats, and multiplayer uses the
                        // current seat's stats.
                        float tempEraserSpeed;
                        float tempEraserRot;
                        //シングルモードならパック速度、回転を使う
                        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
                        {
                            tempEraserSpeed = mPuckSpeed;
                            tempEraserRot = mEraserRot;
                        }//対人戦なら選択したパック速度、回転を使う
                        else
                        {
                            tempEraserSpeed = mMultiEraserSpeed[mNowTurn];
                            tempEraserRot = mMultiEraserRot[mNowTurn];
                        }

                        //指離された一番初めのみ
                        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, PLAYER_NO))
                        {
                            // Clearing the touch flag on the release frame applies each flick only
                            // once.
                            mTouchFlg = false;

                            //パワー値基準以上でうごきを加算
                            if (SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO) > tempEraserSpeed * CANCEL_POWER)
                            {
                                //オンライン最初の動きだったら
                                if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") ==
                                    0 && mPlayerNum == 2)
                                {
                                    // Only two-seat multiplayer records first-flick state.
                                    mFirstTouchFlg[mLoopI] = true;
                                }

                                mMoveFlg[mLoopI] = true;

                                //押し込みベクトルが大きいほど、押し込んだベクトル値が大きくなる
                                CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir(PLAYER_NO);


                                //距離をべき乗してスライド距離を伸ばす
                                //→ベクトルを一回伸ばした後、パックの距離でまた伸ばす
                                CalcManager.mCalcVector3 *= Mathf.Pow(SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO) >
                                    //押し込んだ距離がパックのマックス値を超えているか
                                    tempEraserSpeed ?
                                    //パックのマックス値で制限
                                    tempEraserSpeed :
                                    //ベクトルから求めた押し込んだ距離
                                    SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO), 2);
                                // The drag length is capped at the piece speed and squared, then
                                // multiplied by -0.00045. For example, a drag of 50 with speed 40
                                // is capped to 40, giving 1600 × -0.00045 = -0.72 times the drag
                                // direction, so the piece goes the opposite way to the pull.
                                CalcManager.mCalcVector3 *= -(PACK_SPEED);

                                //上に進ませたくないのでzとyをきりかえる
                                CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
                                // Screen y was copied into world z on the line above, so an upward
                                // drag becomes depth on the table, and y is zeroed so the piece
                                // never gains vertical speed.
                                CalcManager.mCalcVector3.y = 0;

                                mEraser[mNowTurn].rigidbody.velocity = CalcManager.mCalcVector3;

                                //回転
                                CalcManager.mCalcVector3.y = GetEraserRot() * -1 * tempEraserRot;
                                // Spin around y comes from GetEraserRot scaled by the negative
                                // rotation stat, then clamped to ±stat. For example, a cross
                                // product of 0.5 with a stat of 10 gives -5, and any value past
                                // ±10 is cut to ±10.
                                if (CalcManager.mCalcVector3.y > tempEraserRot)
                                {
                                    CalcManager.mCalcVector3.y = tempEraserRot;
                                }
                                else if (CalcManager.mCalcVector3.y < -tempEraserRot)
                                {
                                    CalcManager.mCalcVector3.y = -tempEraserRot;
                                }
                                CalcManager.mCalcVector3.x = 0;
                                CalcManager.mCalcVector3.z = 0;
                                // Only the y component is kept, so the piece spins flat on the
                                // table.
                                mEraser[mNowTurn].rigidbody.angularVelocity = CalcManager.mCalcVector3;


                                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);

                                // Moves the piece into its stop-watching state and restarts the
                                // three-second turn timer from the flick.
                                mEraser[mNowTurn].STATE_STOP_CHECK();
                                mTurnTime = TURN_TIME_LIMIT;
                                onePlayMoveCount++;
                            }
                        }

                        //矢印スケール調整
                        mPuckArrow.ScaleY = mPuckArrowDefScale.y +
                            //パワー基準値超えてたら大きくならない
                            (SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO) > tempEraserSpeed * ARROW_SCALE ?
                            //中になるようにスケール調整
                            tempEraserSpeed * ARROW_SCALE :
                            //移動距離分スケール調整
                            SingletonCustom<TouchManager>.Instance.MoveLength(PLAYER_NO)) /
                            tempEraserSpeed * ARROW_SCALE / 1.5f;

                        //ガイドライン
                        ShowGuideLine();
                    }

                    //動いていないプレイヤーを確認（駒が落ちるか移動完全停止）
                    if (mEraser[mLoopI].IsStop() || mEraser[mLoopI].IsDrop() ||
                        (mEraser[mLoopI].IsStandby() && CheckDropExceptingI(mLoopI)))
                    {
                        // While a turn change is already in progress, the stop check does nothing
                        // until ChangeTurn or the game-end path clears the flag.
                        if (mMidstChangeTurnFlg == false)
                        {
                            //一旦全プレイヤー動いてないと仮定
                            mAllEraserStopFlg = true;

                            //盤上に停止かガイド待機中かどうかで「他のプレイヤー落下したかか」チェックするかどうか確認
                            if (mEraser[mLoopI].IsStop() ||
                                mEraser[mLoopI].IsStandby())
                            {
                                //自分以外の駒を確認
                                for (int v = 0; v < mPlayerNum; v++)
                                {
                                    if (v != mLoopI)
                                    {
                                        //プレイヤー中で落ちた駒がいるか
                                        if (mEraser[v].IsDrop() &&
                                            mDropFlg[v] == false)
                                        {
                                            // Other seats' drops are only registered while the
                                            // current piece is stopped or standing by, and each
                                            // drop only once. The flag stops the stock check and
                                            // the words from repeating.
                                            mDropFlg[v] = true;

                                            //ストックがもうないなら、エンドフラグを立てる
                                            if (mStockEraserNum[v] <= 0)
                                            {
                                                // The enemy seat is never marked as out here.
                                                // Running out of stock on the enemy seat ends the
                                                // game in ChangeNextTurn instead.
                                                if (v != ENEMY_NO)
                                                {
                                                    isEndPlayer[v] = true;
                                                }
                                            }

                                            //ワープ警告
                                            MainScreenManager.ERASER_TYPE plType = MainScreenManager.ERASER_TYPE.CHARA;
                                            // Pieces whose CharaType is None use the NORMAL word
                                            // style. All other pieces use CHARA.
                                            if (mEraser[mLoopI].GetComponent<MainObjectEraser>().GetCharaType() == MainObjectEraser.CharaType.None)
                                            {
                                                plType = MainScreenManager.ERASER_TYPE.NORMAL;
                                            }

                                            MainScreenManager.ERASER_TYPE edType = MainScreenManager.ERASER_TYPE.CHARA;
                                            if (mEraser[v].GetComponent<MainObjectEraser>().GetCharaType() == MainObjectEraser.CharaType.None)
                                            {
                                                edType = MainScreenManager.ERASER_TYPE.NORMAL;
                                            }

                                            // Seat 0 or seat 2 knocking off the enemy shows both
                                            // WIN and LOSE. A knockout between seats 0 and 2 shows
                                            // only the loser's word. Any other pairing shows both
                                            // words, unless the loser is out.
                                            if (mLoopI == PLAYER_NO && v == ENEMY_NO
                                                || mLoopI == PLAYER_NO + 2 && v == ENEMY_NO)
                                            {
                                                // CHARA_TYPE 0 is used for seat 0 and CHARA_TYPE 1
                                                // for seat 2. The enemy's own CharaType is used for
                                                // its LOSE word.
                                                SingletonCustom<MainScreenManager>.Instance.ShowWord(mLoopI, plType, MainScreenManager.WORD_TYPE.WIN, (MainScreenManager.CHARA_TYPE)(mLoopI == PLAYER_NO ? PLAYER_NO : PLAYER_NO + 1));
                                                SingletonCustom<MainScreenManager>.Instance.ShowWord(v, edType, MainScreenManager.WORD_TYPE.LOSE, (MainScreenManager.CHARA_TYPE)mEraser[v].GetComponent<MainObjectEraser>().GetCharaType());
                                            }
                                            else if (mLoopI == PLAYER_NO && v == ENEMY_NO + 1
                                                || mLoopI == ENEMY_NO + 1 && v == PLAYER_NO)
                                            {
                                                //勝者は敗者を送る/敗者は脱落でなければ
                                                if (!isEndPlayer[v])
                                                {
                                                    SingletonCustom<MainScreenManager>.Instance.ShowWord(v, plType, MainScreenManager.WORD_TYPE.LOSE, (MainScreenManager.CHARA_TYPE)(mLoopI != PLAYER_NO ? PLAYER_NO : PLAYER_NO + 1));
                                                }
                                            }
                                            else
                                            {
                                                if (!isEndPlayer[v])
                                                {
                                                    SingletonCustom<MainScreenManager>.Instance.ShowWord(mLoopI, plType, MainScreenManager.WORD_TYPE.WIN, (MainScreenManager.CHARA_TYPE)mEraser[mLoopI].GetComponent<MainObjectEraser>().GetCharaType());
                                                    SingletonCustom<MainScreenManager>.Instance.ShowWord(v, edType, MainScreenManager.WORD_TYPE.LOSE, (MainScreenManager.CHARA_TYPE)mEraser[v].GetComponent<MainObjectEraser>().GetCharaType());
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //自分の駒が解禁か落ちてるか確認
                            if (mEraser[mLoopI].IsDrop() &&
                                mDropFlg[mLoopI] == false)
                            {
                                // The current seat's own fall is registered once, with the same
                                // out-of-stock rule as above and a LOSE word.
                                mDropFlg[mLoopI] = true;

                                //ストックがもうないなら、エンドフラグを立てる
                                if (mStockEraserNum[mLoopI] <= 0)
                                {
                                    if (mLoopI != ENEMY_NO)
                                    {
                                        isEndPlayer[mLoopI] = true;
                                    }
                                }

                                //ワープ警告
                                MainScreenManager.ERASER_TYPE tempMyType = MainScreenManager.ERASER_TYPE.CHARA;
                                if (mEraser[mLoopI].GetComponent<MainObjectEraser>().GetCharaType() == MainObjectEraser.CharaType.None)
                                {
                                    tempMyType = MainScreenManager.ERASER_TYPE.NORMAL;
                                }

                                SingletonCustom<MainScreenManager>.Instance.ShowWord(mLoopI, tempMyType, MainScreenManager.WORD_TYPE.LOSE, (MainScreenManager.CHARA_TYPE)mEraser[mLoopI].GetComponent<MainObjectEraser>().GetCharaType());
                            }

                            //全員動き終わったか
                            for (int v = 0; v < mPlayerNum; v++)
                            {
                                // Any other seat whose piece is still moving, meaning it is
                                // neither dropped, nor flagged, nor stopped, keeps the turn from
                                // changing.
                                if (v != mNowTurn)
                                {
                                    if (mEraser[v].IsDrop() == false &&
                                        mDropFlg[v] == false &&
                                        mEraser[v].IsStop() == false)
                                    {
                                        mAllEraserStopFlg = false;
                                    }
                                }
                            }

                            //全員動き終わってたらターン移行
                            if (mAllEraserStopFlg)
                            {
                                //中落ち表示演出
                                mMidstChangeTurnFlg = true;

                                //ターン移行
                                ChangeNextTurn();
                                // Leaves the seat loop, so nothing else runs for the seat that
                                // just gave up its turn in this frame.
                                break;
                            }
                        }
                    }

                    //プレイヤーターンが動いているか確認
                    if (mEraser[mLoopI].IsStandby() == false &&
                        PlayerPrefs.GetInt("CONTINUE_FLG") == 0 &&
                        mMidstChangeTurnFlg == false)
                    {
                        // The timer only runs while the piece has left standby, outside a
                        // continue, and with no turn change already under way.
                        mMidstDropTime += Time.deltaTime;
                        //制限時間
                        mTurnTime -= Time.deltaTime;
                        //全員 ループするが誰かが中空落ちしてるかどうか
                        if (CheckAllNotMidst() || mMidstDropTime >= MIDST_DROP_TIME_LIMIT)
                        {
                            // The timeout needs both conditions. The three seconds must be used
                            // up, and either no piece may be mid-drop or the ten-second mid-drop
                            // allowance must have run out. For example, a piece hanging mid-drop
                            // holds the turn until it falls or ten seconds pass.
                            if (mTurnTime <= 0)
                            {
                                //初期化
                                mMidstDropTime = 0;

                                //中落ち表示演出
                                mMidstChangeTurnFlg = true;

                                //ターン移行
                                ChangeNextTurn();

                                //次のターンの駒終了フラグを立てる
                                mEraser[mNowTurn].SetChangeTurnFlg(true);

                                // Tells the new current piece that the turn was handed over by
                                // timeout.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    //自分のナンバー以外に落ちた駒がいるか
    private bool CheckDropExceptingI(int _myNo)
    {
        // True only when every other seat's piece reports IsDrop. The first seat still on the
        // board returns false.
        for (int j = 0; j < mPlayerNum; j++)
        {
            if (j != _myNo)
            {
                //駒が１つでも出てないならタイマーは回す
                if (mEraser[j].IsDrop() == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    //他のプレイヤー中に落ちていない状態か
    private bool CheckAllNotMidst()
    {
        // Returns false if any seat's piece, the current one included, is mid-drop but has not
        // finished dropping.
        for (int j = 0; j < mPlayerNum; j++)
        {
            //自分以外の中ドロップ駒
            if (mEraser[j].IsMidstDrop() && !mEraser[j].IsDrop())
            {
                //次の中ドロップ状態
                return false;
            }
        }
        return true;
    }

    //ターン移行
    private void ChangeNextTurn()
    {
        // Turn changes are ignored until RestartBattle finishes, so a round restart cannot be
        // overlapped by another turn change.
        if (mRestartBattleFlg) { return; }

        //プレイヤー能力修正
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && Scene_Main.IsOnlineBattle())
        {
            // Online battles get stronger as they go on. A seat speed of 10 becomes 10.6 after
            // three turn changes.
            for (int i = 0; i < mPlayerNum; i++)
            {
                mMultiEraserSpeed[i] += ONLINE_TURN_POWER_UP;
            }
        }

        //現在プレイヤーが脱落ならほかのプレイヤーを呼び戻す
        if (mEraser[mNowTurn].IsDrop() && mDropFlg[mNowTurn])
        {
            // If the current seat's piece has fallen off, any other piece that is falling but has
            // not been flagged yet is brought back onto the board instead of being counted.
            for (int k = 0; k < mPlayerNum; k++)
            {
                //自分以外で落下かつ落ちてない場合
                if (k != mNowTurn && mEraser[k].IsDrop() && mDropFlg[k] == false)
                {
                    mEraser[k].STATE_APPER();

                    //シングルモードはターゲットが戻る
                    if (mNowTurn == PLAYER_NO || mNowTurn == PLAYER_NO + ENEMY_NO + 1)
                    {
                        // When seat 0 or seat 2 sent pieces back, only the enemy's return is
                        // announced.
                        if (k == ENEMY_NO)
                        {
                            MainScreenManager.ERASER_TYPE tempType = MainScreenManager.ERASER_TYPE.CHARA;
                            if (mEraser[k].GetComponent<MainObjectEraser>().GetCharaType() == MainObjectEraser.CharaType.None)
                            {
                                tempType = MainScreenManager.ERASER_TYPE.NORMAL;
                            }
                            SingletonCustom<MainScreenManager>.Instance.ShowWord(k, tempType, MainScreenManager.WORD_TYPE.RESPAWN, (MainScreenManager.CHARA_TYPE)mEraser[k].GetComponent<MainObjectEraser>().GetCharaType());
                        }
                    }
                    //対人はプレイヤーの駒が戻る
                    else
                    {
                        //脱落フラグ関係なら
                        if (!isEndPlayer[k])
                        {
                            // Other returns are announced with NORMAL style, unless the seat is
                            // out.
                            SingletonCustom<MainScreenManager>.Instance.ShowWord(k, MainScreenManager.ERASER_TYPE.NORMAL, MainScreenManager.WORD_TYPE.RESPAWN, (MainScreenManager.CHARA_TYPE)(k == PLAYER_NO ? PLAYER_NO : PLAYER_NO + 1));
                        }
                    }
                }
            }
        }

        //次回プレイヤー設定
        if (mNowTurn == PLAYER_NO)
        {
            // The rotation is 0 → 1 → 2 → 1 → 0. prevPlayerTurnNo decides where seat 1 hands the
            // turn. For example, after 0 → 1, if seat 2 has already dropped and been flagged, the
            // turn goes back to 0.
            mNowTurn = ENEMY_NO;
            prevPlayerTurnNo = PLAYER_NO;
        }
        else if (mNowTurn == ENEMY_NO)
        {
            if (prevPlayerTurnNo == PLAYER_NO)
            {
                mNowTurn = PLAYER_NO + ENEMY_NO + 1;

                //次に回す先が脱落か判定
                if (mEraser[PLAYER_NO + ENEMY_NO + 1].IsDrop() && mDropFlg[PLAYER_NO + ENEMY_NO + 1])
                {
                    mNowTurn = PLAYER_NO;
                }
            }
            else
            {
                mNowTurn = PLAYER_NO;
                if (mEraser[PLAYER_NO].IsDrop() && mDropFlg[PLAYER_NO])
                {
                    mNowTurn = PLAYER_NO + ENEMY_NO + 1;
                }
            }

        }
        else if (mNowTurn == PLAYER_NO + ENEMY_NO + 1)
        {
            mNowTurn = ENEMY_NO;
            prevPlayerTurnNo = PLAYER_NO + ENEMY_NO + 1;
        }

        // Both counters are rebuilt from scratch on every turn change.
        mDropEraserNum = 0;     //ゼロクリア
        mEndEraserNum = 0;      //ゼロクリア

        //プレイヤー人数分ループ
        for (int j = 0; j < mPlayerNum; j++)
        {
            //落下した駒を確認
            if (mEraser[j].IsDrop() && mDropFlg[j])
            {
                mDropEraserNum++;
            }

            //ストックが尽きてるか判定
            if (mStockEraserNum[j] <= 0 && mDropFlg[j])
            {
                //ストック数尽カウント
                mEndEraserNum++;

                // Any seat that is flagged as dropped with no stock left gets its no-stock marker.
                SingletonCustom<MainScreenManager>.Instance.ShowNoStock(j);

                //敵固定なら
                if (j == ENEMY_NO)
                {
                    //自分の脱落を確認
                    if (mEraser[PLAYER_NO].IsDrop() && mDropFlg[PLAYER_NO])
                    {
                        // When the enemy runs out, the winner is seat 2 if seat 0 has fallen, seat
                        // 0 if seat 2 has fallen, and otherwise whichever of them moved last.
                        mWinPlayer = PLAYER_TYPE.PLAYER_3;
                    }
                    else if (mEraser[PLAYER_NO + ENEMY_NO + 1].IsDrop() && mDropFlg[PLAYER_NO + ENEMY_NO + 1])
                    {
                        mWinPlayer = PLAYER_TYPE.PLAYER_1;
                    }
                    else
                    {
                        mWinPlayer = (PLAYER_TYPE)(prevPlayerTurnNo);
                    }
                    //ゲームが終わったことを認識
                    mGameEndFlg = true;
                    // Effect cleanup runs 2.5 seconds later, so the final words can play first.
                    StartCoroutine(DestroyEraserEffect(2.5f));
                }
            }
            //敵固定なら
            else if (j == ENEMY_NO)
            {
                //代入し直し
                mWinPlayer = (PLAYER_TYPE)j;
            }
        }

        //全員ストックが尽きてるか判定（敵プレイヤー含めて、プレイヤー数指定）
        if (mEndEraserNum >= mPlayerNum - 1)
        {
            //エフェクト破棄メソッド起動
            //エフェクト破棄メソッド内で、勝利ターンの処理を代入
            mGameEndFlg = true;
            // The game ends when all seats but one have run out. With three seats, two exhausted
            // seats are enough.
            StartCoroutine(DestroyEraserEffect(2.5f));

            //ターン消す
            SingletonCustom<MainScreenManager>.Instance.HideTurnIcon(mPlayerNum);

            //対人戦なら勝者を戻す
            if (mEraser[(int)mWinPlayer].IsDrop() || mEraser[(int)mWinPlayer].IsMidstDrop())
            {
                // A winner whose piece is falling, or about to fall, is brought back onto the
                // board.
                mEraser[(int)mWinPlayer].STATE_APPER();
            }

            // Hides all five stock slots of every seat.
            for (int j = 0; j < mPlayerNum; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    //ストック削除
                    mStockEraser[j, i].SetActive(false);
                }
            }

            //中落ち表示演出
            mMidstChangeTurnFlg = false;
            // Clears the turn-change guard here, because ChangeTurn does not run on this path.
            mMidstDropTime = 0;
        }
        else
        {
            //駒の復帰
            //モブ戦も復帰
            if (mDropEraserNum >= mPlayerNum - 1)
            {
                // When all but one piece has dropped, for example two of three seats, the round
                // restarts. RestartBattle then takes the stock from the dropped seats.
                mRestartBattleFlg = true;
                StartCoroutine(RestartBattle());
            }
            else
            {
                // Otherwise play simply moves to the chosen seat.
                ChangeTurn();
                if (Scene_Main.IsOnlineBattle())
                {
                    // firstTurnFlg is cleared on the enemy's first online turn after a restart.
                    if (firstTurnFlg && mNowTurn == ENEMY_NO)
                    {
                        firstTurnFlg = false;
                    }
                }
            }
        }
    }

    //ターン移行
    private void ChangeTurn()
    {
        //プレイヤー判定
        if (mEraser[mNowTurn].IsStop())
        {
            // Puts the newly current piece into standby, so Update starts reading its flick or its
            // launch.
            mEraser[mNowTurn].STATE_STANDBY();

            //ターン移行表示
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && !mGameEndFlg)
            {
                // The turn cut-in only shows in multiplayer while the game is still running.
                SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(mNowTurn);
            }
        }
        //現在プレイヤーが脱落だったら以下のプレイヤーへ
        else if (mEraser[mNowTurn].IsDrop() && mDropFlg[mNowTurn])
        {
            //次回プレイヤー設定
            if (mNowTurn == PLAYER_NO)
            {
                // Same rotation as in ChangeNextTurn, applied once to skip a seat that has
                // dropped. If the next seat has also dropped, it stays current without entering
                // standby.
                mNowTurn = ENEMY_NO;
                prevPlayerTurnNo = PLAYER_NO;
            }
            else if (mNowTurn == ENEMY_NO)
            {
                if (prevPlayerTurnNo == PLAYER_NO)
                {
                    mNowTurn = PLAYER_NO + ENEMY_NO + 1;
                    if (mEraser[PLAYER_NO + ENEMY_NO + 1].IsDrop() && mDropFlg[PLAYER_NO + ENEMY_NO + 1])
                    {
                        mNowTurn = PLAYER_NO;
                    }
                }
                else
                {
                    mNowTurn = PLAYER_NO;
                    if (mEraser[PLAYER_NO].IsDrop() && mDropFlg[PLAYER_NO])
                    {
                        mNowTurn = PLAYER_NO + ENEMY_NO + 1;
                    }
                }

            }
            else if (mNowTurn == PLAYER_NO + ENEMY_NO + 1)
            {
                mNowTurn = ENEMY_NO;
                prevPlayerTurnNo = PLAYER_NO + ENEMY_NO + 1;
            }

            //新たなプレイヤー確認
            if (mEraser[mNowTurn].IsStop())
            {
                // The seat reached after the skip is only put into standby if its piece has
                // stopped.
                mEraser[mNowTurn].STATE_STANDBY();

                //ターン移行表示
                if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && !mGameEndFlg)
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(mNowTurn);
                }
            }
        }
        //制限時間
        mTurnTime = TURN_TIME_LIMIT;

        //中落ち表示タイマー折る
        mMidstChangeTurnFlg = false;
        // Restarts the timer and lowers the turn-change guard, so Update can evaluate the new
        // turn.
        mMidstDropTime = 0;
    }

    //バトルの仕切りなおし
    private IEnumerator RestartBattle()
    {
        //駒はストックに戻ってくる
        for (int j = 0; j < mPlayerNum; j++)
        {
            // Each dropped seat pays one stock, and the icon at the new count is hidden. For
            // example, stock 2 becomes 1 and slot 1 goes dark.
            if (mDropFlg[j])
            {
                mStockEraserNum[j]--;
                //表示切る
                if (mStockEraserNum[j] >= 0)
                {
                    // The count can fall to -1 here, and there is no slot -1 to hide.
                    mStockEraser[j, mStockEraserNum[j]].SetActive(false);
                }
                // Clears the drop flag, so the seat counts as on the board again for the next
                // round.
                mDropFlg[j] = false;

                //警告収める
                SingletonCustom<MainScreenManager>.Instance.ShowMaxStockIcon(j, false);
            }

            //落下フラグで判断してなかった
            //待機中または盤面にいると見なす
            if (mStockEraserNum[j] >= 0)
            {
                // Seats with stock left come back onto the board, unless the game is over or the
                // seat is out.
                if (!mDropFlg[j])
                {
                    if (!mGameEndFlg)
                    {
                        if (!isEndPlayer[j])
                        {
                            mEraser[j].STATE_APPER();
                        }
                    }

                    //シングル以外
                    if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0 && mPlayerNum == 2)
                    {
                        // In two-seat multiplayer, surviving seats go back to having had no first
                        // flick.
                        mFirstTouchFlg[j] = false;
                    }
                }
            }
        }

        if (Scene_Main.IsOnlineBattle())
        {
            // Online battles wait for the appear animation before the turn passes.
            yield return new WaitForSeconds(MainObjectEraser.APPER_TIME);
        }

        //ターン移行（脱落者の確認はここでやってる）
        ChangeTurn();

        // mRestartBattleFlg is lowered last, so ChangeNextTurn is only accepted again after
        // ChangeTurn has run.
        firstTurnFlg = true;
        mRestartBattleFlg = false;
        isEnemyFirstTurn = true;
    }

    /// <summary>
    /// Puts every seat that is not out onto the board, and each one pays one stock. For example,
    /// stock 3 becomes 2 and slot 2 is hidden. After the first call in single mode, seats 0 and 2
    /// get that stock back, so only the enemy keeps paying.
    /// </summary>
    public void STATE_ERASER_APPER()
    {
        for (int j = 0; j < mPlayerNum; j++)
        {
            if (!isEndPlayer[j])
            {
                mEraser[j].STATE_APPER();

                mStockEraserNum[j]--;
                if (mSingleStartFlg)
                {
                    if (j == PLAYER_NO || j == PLAYER_NO + ENEMY_NO + 1)
                    {
                        mStockEraserNum[j]++;
                    }
                }
                //表示切る
                if (mStockEraserNum[j] >= 0)
                {
                    mStockEraser[j, mStockEraserNum[j]].SetActive(false);
                }
            }
        }

        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            // Set after the loop, so the first appearance in single mode still costs seats 0 and 2
            // a stock.
            mSingleStartFlg = true;
        }
    }

    //駒セット
    public void SetEraser(MainObjectEraser[] _eraser)
    {
        // Stores the caller's array itself. Only the first mPlayerNum entries get seat numbers, so
        // SetPlayerNum has to come first.
        mEraser = _eraser;          //駒

        //プレイヤー数ループ
        for (int j = 0; j < mPlayerNum; j++)
        {
            mEraser[j].SetPlayerNo(j);
        }
    }

    //駒取得
    public MainObjectEraser GetEraser(int _no)
    {
        // The index must be a valid seat.
        return mEraser[_no];
    }

    //プレイヤー数セット
    public void SetPlayerNum(int _num)
    {
        mPlayerNum = _num;
    }

    //プレイヤー数ゲット
    public int GetPlayerNum()
    {
        return mPlayerNum;
    }

    //ゲームオーバー状況ゲット
    public bool GetGameOverFlg()
    {
        return mGameOverFlg;
    }

    //ゲームクリア状況ゲット
    public bool GetGameClearFlg()
    {
        return mGameClearFlg;
    }

    //ゲームスタートフラグセット
    public void SetGameStartFlg(bool _flg)
    {
        mGameStartFlg = _flg;
    }

    //ゲームスタートフラグゲット
    public bool GetGameStartFlg()
    {
        return mGameStartFlg;
    }

    //ガイドラインの距離調整
    public void GuideLineLengthen(float _mag)
    {
        // The change is cumulative. Starting from 6, calls with 2 and then 1.5 give 18.
        GUIDE_LINE_CHECK_LENGTH *= _mag;
    }

    //今ターン
    public void SetNowTurn(PLAYER_TYPE _player)
    {
        // Stores the enum's integer value. NONE would set the turn to -1.
        mNowTurn = (int)_player;
    }

    public int GetNowTurn()
    {
        return mNowTurn;
    }

    //勝ち
    public PLAYER_TYPE GetWinPlayer()
    {
        return mWinPlayer;
    }

    //現在のクリア状態
    public bool GetGameEndFlg()
    {
        return mGameEndFlg;
    }

    //駒の移動状況
    public void SetEraserMoveFlg(int _eraserNo, bool _flg)
    {
        // Index range is 0 to 3.
        mMoveFlg[_eraserNo] = _flg;
    }

    //駒の移動状況ゲット
    public bool GetEraserMoveFlg(int _eraserNo)
    {
        return mMoveFlg[_eraserNo];
    }

    //駒の移動フラグセット
    public void SetEraserStandBy(int _eraserNo)
    {
        // Forces the seat's piece into standby directly.
        mEraser[_eraserNo].STATE_STANDBY();
    }

    //待機中か
    public bool IsEraserStandBy(int _eraserNo)
    {
        return mEraser[_eraserNo].IsStandby();
    }

    //行動有利修正ゲット
    public float GetMassCorrection()
    {
        // Forwards the stored AI type to the AI component.
        return mArtificialIntelligence.GetMassCorrection(mAiType);
    }
    /// <summary>
    /// Seat 1 is never marked as out by this class.
    /// </summary>
    public bool IsEndPlayer(int _playerNo)
    {
        return isEndPlayer[_playerNo];
    }

    //矢印セッティング
    public void PuckArrowSetting(Vector3 _pos)
    {
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(_pos));
        // The arrow goes where the piece appears on screen. Its scale is then divided by
        // fieldOfView / CAMERA_DEF_SIZE, so a field of view 1.25 times the constant shrinks the
        // arrow to 80%.
        mPuckArrow.transform.position = CalcManager.mCalcVector3;

        //3D画面のカメラ基準で矢印のスケール補正
        mPuckArrowDefScale = mPuckArrowDefScaleBuf / (m3DCamera.fieldOfView / Define.CAMERA_DEF_SIZE);
    }

    //ガイドラインの表示
    public void ShowGuideLine()
    {
        // Drives a pulse timer for the guide line's alpha.
        mGuideLineColorTime += Time.deltaTime;
        mGuideLineColor.a = ONLINE_TURN_POWER_UP + Mathf.Abs(Mathf.Cos(mGuideLineColorTime * 2)) * 0.6f;
        mGuideLineColor.a = 0;
        //ガイドラインの始点
        mGuideLineStartPos = mEraser[mNowTurn].transform.position;
        // The start point is lifted 0.05 above the piece.
        mGuideLineStartPos.y += 0.05f;

        // Angle of the drag in screen space, measured from the touch-down position to the current
        // position.
        CalcManager.mCalcVector3.y = Mathf.Atan2(
            SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE, PLAYER_NO).y - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, PLAYER_NO).y,
            SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE, PLAYER_NO).x - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, PLAYER_NO).x
            );
        // The angle becomes a unit vector on the table plane and is negated, so it points where
        // the flick will send the piece.
        CalcManager.mCalcVector3.x = Mathf.Cos(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.z = Mathf.Sin(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.y = 0;
        CalcManager.mCalcVector3 *= -1;

        mEraserScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mNowTurn].transform.position));
        // Projects a point GUIDE_LINE_CHECK_LENGTH ahead in the flick direction into main-camera
        // space, to give the arrow a heading.
        mGuideHitScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mGuideLineStartPos + CalcManager.mCalcVector3 * GUIDE_LINE_CHECK_LENGTH));
        // 57.29578 converts radians to degrees. The +90 turns the sprite so it points from the
        // piece toward the projected point.
        mPuckArrow.transform.rotation = Quaternion.Euler(0, 0, 57.29578f * Mathf.Atan2(
    mEraserScreenPos.y - mGuideHitScreenPos.y,
    mEraserScreenPos.x - mGuideHitScreenPos.x
    ) + 90);
    }

    //停止させている敵のターゲット駒を移動させる
    private IEnumerator _MoveTargetEraser(float _waitTime = 0.0f)
    {
        // The delay keeps the launch from happening on the same frame the piece enters standby.
        yield return new WaitForSeconds(_waitTime);
        //ターゲット駒の停止解除
        mEnemyMoveFlg = false;
        // The constraints are lifted from every piece, not only from the one being launched.
        mMoveFlg[ENEMY_NO] = true;
        for (int j = 0; j < mPlayerNum; j++)
        {
            mEraser[j].rigidbody.constraints = RigidbodyConstraints.None;
        }

        //使用するターゲット検出
        int targetNo = 0;
        // The target is the other non-enemy seat when one has dropped or is out. Otherwise it is
        // chosen between seats 0 and 2 at random.
        if (mEraser[PLAYER_NO].IsDrop() && mDropFlg[PLAYER_NO] || isEndPlayer[PLAYER_NO])
        {
            targetNo = ENEMY_NO + 1;
        }
        else if (mEraser[ENEMY_NO + 1].IsDrop() && mDropFlg[ENEMY_NO + 1] || isEndPlayer[ENEMY_NO + 1])
        {
            targetNo = PLAYER_NO;
        }
        else
        {
            targetNo = UnityEngine.Random.Range(0, 2) != 0 ? ENEMY_NO + 1 : PLAYER_NO;
        }
        // Random roll of 0 to 100. Rolls below 80 aim at the target.
        CalcManager.mCalcInt = (int)(UnityEngine.Random.value * 100);

        //特徴駒なら最初の回転をなくす
        bool notRot = false;
        if (mEraser[ENEMY_NO].GetCharaType() != MainObjectEraser.CharaType.None)
        {
            //「必ずプレイヤー方向」になる修正は入れない
            if (isEnemyFirstTurn)
            {
                // Forcing the roll to 81 makes a character-type enemy take the off-target branch
                // on its first launch, and it launches without spin.
                CalcManager.mCalcInt = 81;
                isEnemyFirstTurn = false;
                notRot = true;
            }
        }

        //一定率で対象に寄らないようにする
        if (CalcManager.mCalcInt < 80)
        {
            //対象に向かせる
            CalcManager.mCalcVector3 = mEraser[targetNo].transform.position;
            // On target, the speed is mEnemySpeed / 17. Off target, the piece heads for this
            // manager's own position at mEnemySpeed / 22. For example, an mEnemySpeed of 170 gives
            // 10 or about 7.7.
            CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus(mMainStageManager.GetEnemyEraserNo()).mEnemySpeed / 17f;
        }
        else
        {
            CalcManager.mCalcVector3 = transform.position;
            CalcManager.mCalcFloat = PuckStatusManager.GetPuckStatus(mMainStageManager.GetEnemyEraserNo()).mEnemySpeed / 22f;
        }

        //指定ターゲットへの方向ベクトル求める
        CalcManager.mCalcVector3 = Vector3.Normalize(CalcManager.mCalcVector3 - mEraser[ENEMY_NO].transform.position) * CalcManager.mCalcFloat;

        //補正が入ったベクトルセット
        Vector3 tiltedVector = CalcManager.mCalcVector3;

        //ベクトルに回転補正を入れる
        CalcManager.mCalcFloat = UnityEngine.Random.Range(-TARGET_DIR_TILT, TARGET_DIR_TILT);
        // Rotates the xz part of the direction by a random angle in ±9°, using a 2D rotation
        // matrix. The length is kept.
        tiltedVector.x = (CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat));
        tiltedVector.z = (CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat));

        // Enemy piece numbers 20 and 32 are only launched when the target is within 2 units.
        // Otherwise they show a ROBOT word and stay where they are.
        if (mMainStageManager.GetEnemyEraserNo() != 20 && mMainStageManager.GetEnemyEraserNo() != 32)
        {
            // 回転を入れたベクトルを移動処理に渡す
            tiltedVector.y = 0;
            mEraser[ENEMY_NO].rigidbody.velocity = tiltedVector;
            //回転
            CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, tiltedVector);
            CalcManager.mCalcVector3.x = 0;
            CalcManager.mCalcVector3.z = 0;
            //回転処理 特徴駒オンラインでは回転しない
            if (!notRot)
            {
                mEraser[ENEMY_NO].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
            }
        }
        //バトルキャラ対応
        //当たったら扱う
        else
        {
            // Same launch as the branch above, with a spin factor of -5.
            if (CalcManager.Length(mEraser[targetNo].transform.position, mEraser[ENEMY_NO].transform.position) <= 2)
            {
                tiltedVector.y = 0;
                mEraser[ENEMY_NO].rigidbody.velocity = tiltedVector;
                //回転
                CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, tiltedVector);
                CalcManager.mCalcVector3.x = 0;
                CalcManager.mCalcVector3.z = 0;
                mEraser[ENEMY_NO].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -5.0f;
            }
            else
            {
                // Out of range, the enemy does not move this turn.
                SingletonCustom<MainScreenManager>.Instance.ShowWord(ENEMY_NO, MainScreenManager.ERASER_TYPE.ROBOT, MainScreenManager.WORD_TYPE.NONE, MainScreenManager.CHARA_TYPE.NONE);
            }
        }

        //移動フラグ
        mEraser[ENEMY_NO].STATE_STOP_CHECK();

        //ターゲット効果音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);
    }

    //敵矢印のスケールを求める
    public void EraserArrowSetting(Vector3 _pos)
    {
        // Places the enemy arrow over the piece and applies the same zoom correction as
        // PuckArrowSetting.
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(_pos));
        mEnemyArrow.transform.position = CalcManager.mCalcVector3;

        //3D画面のカメラ基準で矢印のスケール補正
        mEnemyArrowDefScale = mEnemyArrowDefScaleBuf / (m3DCamera.fieldOfView / Define.CAMERA_DEF_SIZE);

    }
    //敵矢印回転処理
    public void EnemyArrowRot()
    {
        // Computes the arrow's final heading from the AI's chosen move direction. It then starts
        // the arrow off by a random amount of up to ±45° and picks a settle speed between 0.25 and
        // 0.5.
        mEraserScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mNowTurn].transform.position));
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mNowTurn].transform.position + mArtificialIntelligence.GetMoveDir() * GUIDE_LINE_CHECK_LENGTH));
        mEnemyArrowRot = (57.29578f * Mathf.Atan2(
           mEraserScreenPos.y - CalcManager.mCalcVector3.y,
           mEraserScreenPos.x - CalcManager.mCalcVector3.x
           ) + 90);
        mEnemyArrow.transform.rotation = Quaternion.Euler(0, 0, mEnemyArrowRot + UnityEngine.Random.Range(-ENEMY_ARROW_FLUCTUATIOS, ENEMY_ARROW_FLUCTUATIOS));
        mFluctuatiosTime = 0;
        //0.25~0.5の間でブレスピード決める
        mFluctuatiosSpeed = UnityEngine.Random.Range(FLUCTUATIOS_MAX_SPEED * 0.5f, FLUCTUATIOS_MAX_SPEED);
    }
    //敵矢印回転時のターゲット矢印のブレ処理
    public void EnemyArrowRotUpdate()
    {
        // The lerp weight grows with time × speed / mPullNeedTime. With a speed of 0.4 and a pull
        // time of 0.5 it grows by 0.8 per second, so shorter pulls settle faster.
        mFluctuatiosTime += Time.deltaTime * mFluctuatiosSpeed;
        mEnemyArrow.transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(mEnemyArrow.transform.rotation.eulerAngles.z, mEnemyArrowRot, mFluctuatiosTime * (PULL_NEED_TIME_MAX / mPullNeedTime)));
    }
    public void EnemyArrowPullWaver()
    {
        // The sway countdown stops at zero.
        mPullWaverTime -= Time.deltaTime;
        if (mPullWaverTime < 0)
        {
            mPullWaverTime = 0;
        }

        mPullWaverRotTime -= Time.deltaTime;
        if (mPullWaverRotTime <= 0)
        {
            // Picks a new sway target at intervals of 20% to 40% of the total sway time. The
            // target is 30° to 44°, with a random sign.
            mPullWaverRotTime = UnityEngine.Random.Range(mPullWaverTimeBk * ONLINE_TURN_POWER_UP, mPullWaverTimeBk * 0.4f);
            mPullWaverRot = UnityEngine.Random.Range(PULL_WAVER_ROT_MIN, PULL_WAVER_ROT_MAX) * (UnityEngine.Random.Range(0, 2) != 0 ? 1 : -1);
        }

        // The current sway offset moves 1% per frame toward its target and is scaled by the
        // fraction of time left, so it fades to nothing. The arrow then follows 5% per frame.
        mEnemyArrow.transform.rotation = Quaternion.Euler(0, 0,
            Mathf.LerpAngle(mEnemyArrow.transform.rotation.eulerAngles.z, mEnemyArrowRot
            + (mPullWaverRotNow = Mathf.Lerp(mPullWaverRotNow, mPullWaverRot, 0.01f)) * (mPullWaverTime / mPullWaverTimeBk), 0.05f));
    }
    //ターゲット駒を回しいるが状態から誘導矢印を出し開始する
    private IEnumerator _OnlineMoveTargetEraser(float _waitTime = 0.0f)
    {
        // Waits, then gives a piece that is mid-drop up to ten seconds to finish before the AI
        // acts.
        yield return new WaitForSeconds(_waitTime);
        mMidstDropTime = 0;

        //プレイヤーが中ドロップの時は、一定時間まで待機する
        while (mEraser[mNowTurn].IsMidstDrop() && mMidstDropTime <= MIDST_DROP_TIME_LIMIT)
        {
            // Counts the time spent waiting, checked against MIDST_DROP_TIME_LIMIT.
            mMidstDropTime += Time.deltaTime;
            yield return true;
        }

        mMidstDropTime = 0;
        //ターゲット駒の停止解除
        for (int j = 0; j < mPlayerNum; j++)
        {
            // Lifts the constraints on every piece before the AI shot.
            mEraser[j].rigidbody.constraints = RigidbodyConstraints.None;
        }

        //AI起動
        mArtificialIntelligence.EnemyAction(mEraser[mNowTurn].gameObject, mEraser[PLAYER_NO].gameObject,
            PuckStatusManager.GetPuckStatus(PuckStatusManager.GetMultiUseEraserNo(mNowTurn)).mEnemySpeed,
            PuckStatusManager.GetPuckStatus(PuckStatusManager.GetMultiUseEraserNo(mNowTurn)).mRot,
            false,
            (OnlineEnemyArtificialIntelligence.AI_TYPE)mAiType);

        //敵が矢印を回転させる開始処理
        StartCoroutine(_EnemyEraserPullDirection(UnityEngine.Random.Range(mPullNeedTime * 0.5f, mPullNeedTime)));

        //引っ張りが終わるまで待機してからAI駒を移動させる
        do
        {
            // Waits one frame at a time until the arrow sequence reports that it has finished, or
            // until the game ends.
            yield return true;
        } while (mEnemyArrowPullFinishFlg == false && !mGameEndFlg);

        // The arrow is hidden before the AI fires, and then the seat is marked as moving and
        // watched for its stop.
        mEnemyArrow.gameObject.SetActive(false);
        mArtificialIntelligence.EraserShot();

        mEnemyMoveFlg = false;
        mMoveFlg[mNowTurn] = true;
        mEraser[mNowTurn].STATE_STOP_CHECK();

        //ターゲット効果音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);
    }
    //指定時間から対象ターゲットの方向に矢印を回転させる
    private IEnumerator _EnemyEraserPullDirection(float _waitTime = 0.0f)
    {
        // Cleared before the wait, so the caller's loop cannot see the true value left over from
        // the previous turn.
        mEnemyArrowPullFinishFlg = false;

        yield return new WaitForSeconds(_waitTime);

        //引っ張り開始
        mEnemyArrowTime = 0;
        // The pull lasts between 50% and 100% of mPullNeedTime.
        mEnemyArrowPullTime = UnityEngine.Random.Range(mPullNeedTime * 0.5f, mPullNeedTime);

        //矢印状態作成
        EraserArrowSetting(mEraser[mNowTurn].transform.position);
        EnemyArrowRot();

        // A 1-in-20 chance of a fake pull, allowed only when the pull time is at least 0.5.
        mEnemyPullCancelFlg = UnityEngine.Random.Range(0, 20) == 0 && mPullNeedTime >= 0.5f;
        mPullCancelFlg = false;

        // With a sway chance of 7, the roll of 0 to 99 passes on 8 values. A fake pull never
        // sways.
        mPullWaverFlg = UnityEngine.Random.Range(0, 100) <= mPullWaverPer && !mEnemyPullCancelFlg;

        //引っ張り時間になるまで
        do
        {
            yield return true;

            EnemyArrowRotUpdate();

            //ターゲットキャンセル
            if (mEnemyPullCancelFlg)
            {
                //キャンセル
                if (mEnemyArrowTime >= mEnemyArrowPullTime * 0.5f)
                {
                    mPullCancelFlg = true;
                }

                if (mPullCancelFlg == false)
                {
                    mEnemyArrowTime += Time.deltaTime * 0.5f;
                }
                else
                {
                    mEnemyArrowTime -= Time.deltaTime * 0.5f;
                }
                if (mEnemyArrowTime <= 0)
                {
                    mEnemyArrowTime = 0;
                    mEnemyPullCancelFlg = false;
                }
            }
            else
            {
                mEnemyArrowTime += Time.deltaTime;
            }
            // The arrow appears once the pull passes 20% of its length.
            mEnemyArrow.gameObject.SetActive(mEnemyArrowTime >= mEnemyArrowPullTime * ONLINE_TURN_POWER_UP);
            if (mEnemyArrow.gameObject.activeSelf)
            {
                // Length is the AI power ratio times the pull progress, capped at 1, times 1.8
                // over the base. A ratio of 0.8 halfway through adds 0.72.
                CalcManager.mCalcFloat = mArtificialIntelligence.GetMovePowerRatio() * (mEnemyArrowTime / mEnemyArrowPullTime);
                mEnemyArrow.ScaleY = mPuckArrowDefScale.y
                    + (CalcManager.mCalcFloat >= 1 ? 1 : CalcManager.mCalcFloat)
                    * ARROW_SCALE;
            }

        } while (mEnemyArrowTime <= mEnemyArrowPullTime && !mGameEndFlg);

        //矢印が最終角度に収まるまで待機
        do
        {
            // Waits until the arrow is within 0.05° of its heading. The second check covers the
            // wrap near 360°.
            yield return true;
            EnemyArrowRotUpdate();

        } while (
            Mathf.Abs(
                mEnemyArrow.transform.rotation.eulerAngles.z - mEnemyArrowRot
                ) > FLUCTUATIOS_STOP_VALUE &&
                Mathf.Abs(
                mEnemyArrow.transform.rotation.eulerAngles.z - mEnemyArrowRot
                ) < 360 - FLUCTUATIOS_STOP_VALUE
                && !mGameEndFlg);

        //射角ブレるかどうか
        if (mPullWaverFlg)
        {
            // The sway lasts from 0.2 to 1 seconds, plus mPullNeedTime.
            mPullWaverTime = UnityEngine.Random.Range(PULL_NEED_TIME_MIN, PULL_NEED_TIME_MAX) + mPullNeedTime;
            mPullWaverTimeBk = mPullWaverTime;
            mPullWaverRot = UnityEngine.Random.Range(PULL_WAVER_ROT_MIN, PULL_WAVER_ROT_MAX) * (UnityEngine.Random.Range(0, 2) != 0 ? 1 : -1);
            mPullWaverRotTime = UnityEngine.Random.Range(mPullWaverTimeBk * ONLINE_TURN_POWER_UP, mPullWaverTimeBk * 0.4f);
            do
            {
                yield return true;
                EnemyArrowPullWaver();
            } while (mPullWaverTime > 0 && !mGameEndFlg);
        }

        //代入後アニメーション期間
        mEnemyArrowPullTime = UnityEngine.Random.Range(mPullNeedTime * 0.25f, mPullNeedTime * 0.5f);
        // Holds the arrow for 25% to 50% of mPullNeedTime before the shot is allowed.
        yield return new WaitForSeconds(mEnemyArrowPullTime);

        // This flag is what the caller polls, and it releases the AI shot.
        mEnemyArrowPullFinishFlg = true;
    }
    //ストック駒マネージャー初期設定
    public void InitStockEraser()
    {
        // Sets the stock counts by mode. In single mode the enemy gets 1 and the other seats keep
        // their counts. With DEFINE_BATTLE 0, two seats get 3 each and three or four seats get 1
        // each. Otherwise every seat gets 2.
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < mPlayerStockNum; i++)
            {
                //初めは敵プレイヤーのみストック１
                if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
                {
                    if (j == ENEMY_NO)
                    {
                        mStockEraserNum[j] = 1;   //盤上ストック
                    }
                }
                else if (PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 0)
                {
                    //人数ごとプレイヤーの駒数選択
                    switch (mPlayerNum)
                    {
                        case 2:
                            //駒数はストック数
                            mStockEraserNum[j] = mPlayerStockNum;
                            break;
                        case 3:
                            //駒数１
                            mStockEraserNum[j] = 1;
                            break;
                        case 4:
                            //駒数１
                            mStockEraserNum[j] = 1;
                            break;
                    }
                }
                else
                {
                    //駒数２
                    mStockEraserNum[j] = 2;
                }

                //盤上ストックを非表示
                mStockEraser[j, i].SetActive(false);
            }
        }

        //ストック数以下は表示
        for (int j = 0; j < mPlayerNum; j++)
        {
            for (int i = 0; i < mPlayerStockNum; i++)
            {
                // Then, for each active seat, turns on the slots below its count, among the first
                // mPlayerStockNum slots.
                mStockEraser[j, i].SetActive(false);
                if (i < mStockEraserNum[j])
                {
                    mStockEraser[j, i].SetActive(true);
                }
            }
        }

        //ターンアイコン表示（制限時間切れ呼び戻し修正のためInitする位置移動）
        SingletonCustom<MainScreenManager>.Instance.ShowPlayerIcon(mPlayerNum);
    }

    //駒弾き入力
    private void TouchEraser(int _playerNo)
    {
        //矢印セット
        PuckArrowSetting(mEraser[_playerNo].transform.position);

        //タッチ
        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, PLAYER_NO))
        {
            // The starting touch position is only recorded on the touch-down frame.
            mTouchFlg = true;
            mFirstTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, PLAYER_NO);
        }
        // The current position is updated every frame. GetEraserRot compares it with the starting
        // position to pick the spin.
        mNowTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, PLAYER_NO);
    }

    /// <summary>
    /// Waits, then in single mode destroys the effects of the first three pieces. Every
    /// stock-return effect that is present is switched off.
    /// </summary>
    public IEnumerator DestroyEraserEffect(float _waitTime = 0f)
    {
        yield return new WaitForSeconds(_waitTime);
        //シングルモードなら全駒のエフェクトを消す
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            for (int j = 0; j < 3; j++) { mEraser[j].DestroyEffect(); }
        }

        //移動ストックエフェクトの後処理
        for (int i = 0; i < mStockMoveEffect.Length; i++)
        {
            if (mStockMoveEffect[i] != null)
            {
                mStockMoveEffect[i].gameObject.SetActive(false);
            }
        }
    }

    //弾いた強さと回転の決定
    private float GetEraserRot()
    {
        //弾いた後の力
        Vector3 dirA, dirB;

        // Drag vector from the current touch back to the first touch, normalized.
        CalcManager.mCalcVector3 = mFirstTouchPos - mNowTouchPos;
        dirA = CalcManager.mCalcVector3.normalized;

        //どっち側に回転させるか(ベクトル外積)
        dirB = (SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>().ScreenToWorldPoint(m3DCamera.WorldToScreenPoint(mEraser[mNowTurn].gameObject.transform.position)) - mNowTouchPos).normalized;

        // The sign of the 2D cross product, drag against the piece-relative direction, decides
        // which way the piece spins.
        CalcManager.mCalcFloat = CalcManager.Vec2Cross(dirA, dirB);

        return CalcManager.mCalcFloat;
    }

    //ゲーム内情報をセーブする
    public void SaveGameInfo()
    {
        // Writes each seat's stock as it stands. Start adds one back for seats that are not out.
        for (int j = 0; j < mPlayerNum; j++)
        {
            //駒状態セーブ
            PlayerPrefs.SetInt("SAVE_ERASER_STOCK" + j, mStockEraserNum[j]);
            PlayerPrefs.SetInt("SAVE_ERASER_MOVEFLG" + j, Convert.ToInt32(mMoveFlg[j]));
            PlayerPrefs.SetInt("SAVE_ERASER_DROPFLG" + j, Convert.ToInt32(mDropFlg[j]));

            //タイマーセーブ
            if (mMoveFlg[j])
            {
                // The timer is only saved when some seat has its move flag set.
                PlayerPrefs.SetFloat("SAVE_TURN_TIMECOUNT", mTurnTime);
            }

            //脱落プレイヤーセーブ
            PlayerPrefs.SetInt("SAVE_END_PLAYER" + j, Convert.ToInt32(isEndPlayer[j]));
        }

        //プレイヤー状態セーブ
        PlayerPrefs.SetInt("SAVE_PLAYER_TURN", mNowTurn);
        PlayerPrefs.SetInt("SAVE_ENEMY_MOVEFLG", Convert.ToInt32(mEnemyMoveFlg));
        PlayerPrefs.SetInt("SAVE_START_FLG", Convert.ToInt32(mGameStartFlg));

        //他プレイヤー動き判定状態セーブ
        PlayerPrefs.SetInt("SAVE_ALLERASER_STOPFLG", Convert.ToInt32(mAllEraserStopFlg));
        PlayerPrefs.SetInt("SAVE_ALLERASER_DROPFLG", Convert.ToInt32(mAllEraserDropFlg));

        // Also saves the single-mode flick stats.
        PlayerPrefs.SetFloat("SAVE_STATUS_SPEED", mPuckSpeed);
        PlayerPrefs.SetFloat("SAVE_STATUS_ROT", mEraserRot);
    }

    //駒増減処理
    public void AddEraserStock(PLAYER_TYPE _player, int _increment)
    {
        // Adding past the cap clamps the count to 4. For example, 3 + 2 gives 4.
        mStockEraserNum[(int)_player] += _increment;
        if (mStockEraserNum[(int)_player] >= 5)
        {
            mStockEraserNum[(int)_player] = 4;
        }
    }

    //デバッグ用
    //次のエリアに飛ぶ
    public void DebugNextAreaButton()
    {
        //シングルモードならクリア処理
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            // Debug shortcut for single mode. It moves the enemy to local x -40, marks seats 0 and
            // 2 as moving, names seat 0 the winner and cleans up the effects after 2.5 s.
            mEraser[ENEMY_NO].transform.SetLocalPositionX(-40f);

            mEraser[PLAYER_NO].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO] = true;

            mEraser[PLAYER_NO + ENEMY_NO + 1].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO + ENEMY_NO + 1] = true;

            mWinPlayer = PLAYER_TYPE.PLAYER_1;
            StartCoroutine(DestroyEraserEffect(2.5f));
        }
    }

    //デバッグ用
    //プレイヤー攻撃成功してフィニッシュ
    public void DebugAdd5AreaButton()
    {
        //シングルモードならクリア処理
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            mEraser[ENEMY_NO].transform.SetLocalPositionX(-40f);

            mEraser[PLAYER_NO].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO] = true;

            mEraser[PLAYER_NO + ENEMY_NO + 1].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO + ENEMY_NO + 1] = true;

            mWinPlayer = PLAYER_TYPE.PLAYER_1;
            StartCoroutine(DestroyEraserEffect(2.5f));

            // Also raises the saved endless counter, by 3 from zero and by 4 otherwise.
            if (GameSaveData.LoadEndlessNowData() == 0) { GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 3); }
            else { GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 4); }
        }
    }

    //デバッグ用
    //プレイヤー攻撃成功してフィニッシュ
    public void DebugAdd10AreaButton()
    {
        //シングルモードならクリア処理
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            mEraser[ENEMY_NO].transform.SetLocalPositionX(-40f);

            mEraser[PLAYER_NO].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO] = true;

            mEraser[PLAYER_NO + ENEMY_NO + 1].STATE_STOP_CHECK();
            mMoveFlg[PLAYER_NO + ENEMY_NO + 1] = true;

            mWinPlayer = PLAYER_TYPE.PLAYER_1;
            StartCoroutine(DestroyEraserEffect(2.5f));

            // Same as above, but adds 8 from zero and 9 otherwise.
            if (GameSaveData.LoadEndlessNowData() == 0) { GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 8); }
            else { GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 9); }
        }
    }

    //3Dカメラセット
    public void Set3DCamera(Camera _camera)
    {
        // The arrow, effect and guide-line code all map positions through this camera.
        m3DCamera = _camera;
    }

    //ステージ管理ゲッタ
    public MainStageManager GetStageManager()
    {
        // Returns the public mMainStageManager reference, not the serialized mStageManager field.
        return mMainStageManager;
    }
}
