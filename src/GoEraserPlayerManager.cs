/*
 * Runs the two-player eraser-flicking battle one frame at a time. A released drag becomes a
 * velocity and a yaw spin on the current player's rigidbody, and a tap while the eraser is still
 * sliding can add one jump. Update then waits until every eraser has stopped or dropped and passes
 * the turn through ChangeNextTurn and ChangeTurn. Update, those two methods and the continue
 * routine share the per-player arrays: drop latches, goal flags, and last and second-last poses.
 * SetEraser must supply both erasers before SetGameStartFlg(true) lets Update run, because Update
 * indexes eraserObj[0] and [1] directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトル管理担当
/// </summary> 
public class GoEraserPlayerManager : SingletonCustom<GoEraserPlayerManager>
{
    /// <summary> 矢印ガイドの拡縮スケール </summary>
    const float ARROW_SCALE = 1.8f;
    /// <summary> ターンの制限時間 </summary>
    const float TURN_TIME_LIMIT = 2.5f;
    /// <summary> プレイヤー同士が離れる最大の距離 </summary>
    const float PLAYER_WAIT_DISTANCE = 30f;

    //各消しゴム毎のパラメータ
    int ERASER_JUMP_NUM_MAX = 1;/*飛び跳ねる回数最大*/
    float TARGET_SPEED_MAX = 9.5f;/*飛ばす速さ最大*/
    float TARGET_SPEED_MIN = 6.5f;/*飛ばす速さ最小*/
    float TARGET_DIR_TILT = Mathf.PI / 10f;/*飛ばす方向の誤差*/
    /// <summary>
    /// Indexed by player number 0 or 1. It is set when the acting eraser reports IsStageGoal, or
    /// through SetGoalFlg. Start does not clear it, so goals survive a continue.
    /// </summary>
    bool[] isGoal = new bool[2];/*ゴールに入ったか*/
    /// <summary>
    /// Fraction of ERASER_SPEED a drag must exceed before it fires or shows the arrow. For player 0
    /// that is 150 × 0.3 = 45, so a release at 45 or less only clears isTouch and the eraser stays
    /// in standby.
    /// </summary>
    float CANCEL_POWER = 0.3f;/*飛ばさずにキャンセルできる量*/
    
    float GUIDE_LINE_REFRACTION_LENGTH = 1.5f;/*ガイド線が反射したときの長さ*/
    /// <summary>
    /// Length of the world-space probe ShowGuideLine projects ahead of the eraser to aim the arrow.
    /// GuideLineLengthen multiplies it in place, so repeated calls compound.
    /// </summary>
    float GUIDE_LINE_CHECK_LENGTH = 6f;/*ガイド線の長さ*/

    /// <summary> タッチ状態かどうか </summary>
    private bool isTouch;
    /// <summary> 全ての消しゴムが止まっているかどうか </summary>
    private bool mAllEraserStopFlg;
    /// <summary> 全ての消しゴム見えているかどうか </summary>
    private bool mAllEraserDropFlg;
    /// <summary>
    /// ゲーム開始時の演出が終わったか
    /// </summary>
    bool mGameStartFlg;
    /// <summary> ゲームクリアフラグ </summary>
    private bool mGameClearFlg;
    /// <summary> ゲームオーバーフラグ </summary>
    private bool mGameOverFlg;
    /// <summary> ゲーム終了フラグ </summary>
    private bool mGameEndFlg;
    /// <summary> 即席ループカウンタ </summary>
    private int mLoopI;

    /**
     * 消しゴムの矢印
     */
    public tk2dSpriteController eraserArrow;
    /// <summary>
    /// Derived in PuckArrowSetting by dividing arrowDefScaleBuf by the stage camera's field-of-view
    /// ratio. Update adds the drag-based stretch on top of its y component.
    /// </summary>
    Vector2 arrowDefScale;/*矢印の通常スケール*/
    Vector2 arrowDefScaleBuf;/*矢印の通常スケール 計算前*/

    /**
     * ガイド線の情報
     */
    RaycastHit mGuideLineHitObj;/*ガイド線に当たったオブジェクト*/
    Vector3 mGuideLineStartPos;/*ガイド線の開始位置*/
    Vector3 mHitObjNormalVector;/*当たった平面の垂直ベクトル*/
    Color mGuideLineColor;/*ガイド線の色情報*/
    float mGuideLineColorTime;/*ガイド線を描く上での時間*/

    /// <summary>
    /// Both points are in the overlay camera's world space. ShowGuideLine uses the angle between
    /// them only to rotate the arrow sprite.
    /// </summary>
    Vector3 mEraserScreenPos;/*消しゴムのスクリーン座標*/
    Vector3 mGuideHitScreenPos;/*当たった点のスクリーン座標*/

    /* ドロップした消しゴム */
    int mDropEraserNum;
    /* 現在のターンプレイヤー番号 */
    int nowTurnPlayerNo;
    /* ターンの残り時間 */
    float mTurnTime;
    /* タッチした最初の位置 */
    Vector3 mFirstTouchPos;
    /* タッチ中の位置 */
    Vector3 mNowTouchPos;
    /**
     * ステージカメラ
     */
    [SerializeField]
    [Header("ステージカメラ")]
    Camera stageCamera;

    /**
     * ステージの管理者
     */
    [SerializeField]
    [Header("ステージマネージャー")]
    GoEraserStageManager stageManager;

    /* クリア時のカメラの位置 */
    Vector3 clearCameraPos;
    /* やり直しフラグ */
    bool mRestartBattleFlg;
    /* ターン切り替え中かどうか */
    bool mMidstChangeTurnFlg;
    /* 消しゴムが途中でドロップしてから時間のカウント */
    float mMidstDropTime;
    /* 最後の消しゴムの座標 */
    Vector3[] lastEraserPos = new Vector3[2];
    /* 最後から２番目の消しゴムの座標 */
    Vector3[] secondLastEraserPos = new Vector3[2];
    /* 最後の消しゴムの回転値 */
    Quaternion[] lastEraserRot = new Quaternion[2];
    /* 最後から２番目の消しゴムの回転値 */
    Quaternion[] secondLastEraserRot = new Quaternion[2];
    /* 現在の距離を表示するテキスト */
    [SerializeField]
    [Header("現在距離テキスト")]
    TextMesh nowDistanceText;

    /* 消しゴムの通常の位置 */
    Vector3 eraserDefPos;
    /* ゴール演出時の消しゴムごとのカウント時間 */
    float[] clearAnimTimeCount = new float[] { 0, 0 };
    /* ゴール演出時の消しゴムのカウント時間の差 */
    float[] clearAnimTimeInterval = new float[] { 0.9f, 0.9f };

    /* 現在のターンでのジャンプした回数 */
    int jumpCount;
    /* シーン管理担当 */
    [SerializeField]
    Scene_GoEraser sceneGoEraser;
    /* プレイヤーが動いた距離 */
    int movementDistance;

    /* カメラの通常時のY座標 */
    float defCameraPosY;

    //サブキャラクター毎に違うパラメータ
    float ERASER_OFFSET_SPEED = 0.0004500f;/*タッチした位置から飛ばすスピード*/
    /// <summary>
    /// These four values are overwritten at the top of every active Update frame from the current
    /// turn player. Any method that reads them (TouchEraser, the shot, the arrow scale) therefore
    /// sees the acting player's values.
    /// </summary>
    float ERASER_SPEED = 150f;/*飛ばす最大スピード*/
    float ERASER_ROT = 20f;/*飛ばす回転最大値*/
    float ERASER_JUMP_POWER = 0.135f;/*ジャンプの強さ*/
    float ERASER_JUMP_ROT = 0.72f;/*ジャンプ時の回転の強さ*/

    /// <summary>
    /// Indexed by stageManager.GetSubCharacterNo(), so valid sub character numbers are 0 to 5.
    /// Player 1 reads speed, rot, jumpPower, dropWord, startWordBubblePosY and startAnimRot from
    /// the selected entry.
    /// </summary>
    GoEraserSubCharaData[] subCharaData = new GoEraserSubCharaData[]{
        new GoEraserSubCharaData(100f,  0.022f, "いちごちゃん!!!", 145, 20, 0.12f),
        new GoEraserSubCharaData(300,   0.0052f, "定規くん!!!", 158, 20, 0.15f),
        new GoEraserSubCharaData(200,   0.01f, "エンピツくん!!!", 160, 20, 0.15f),
        new GoEraserSubCharaData(300,   0.01f, "赤エンピツくん!!!", 160, 20, 0.15f),
        new GoEraserSubCharaData(450,   0.0175f, "ふでばこくん!!!", 165, 20, 0.16f),
        new GoEraserSubCharaData(100,   0.022f, "イナズマン!!!", 165, 20, 0.14f),
    };

    /**
    * @brief  ジャンプの弱さ最小
    */
    float ERASER_MIN_JUMP_POWER = 0.7f;
    /**
   * @brief  ジャンプ時に飛ばす位置が降りるスピード
   */
    float ERASER_NO_JUMP_SPEED = 1f;

    /**
     * @brief  画面をタッチしたかどうか
     */
    private bool[] isMove = { false, false };/*消しゴム君毎に状態をみるようにする必要がある*/
    /// <summary>
    /// Latch per player, confirmed by Update only while another eraser is stopped or in standby, or
    /// by the eraser itself once it reports IsDrop. ChangeNextTurn and ChangeTurn count an eraser
    /// as out only when both IsDrop() and this latch are true. Start clears it.
    /// </summary>
    bool[] isDrop = { false, false };/*ドロップしたか*/
    /// <summary>
    /// Seconds after a shot that Update waits for an eraser still in mid-drop before forcing the
    /// turn over anyway.
    /// </summary>
    private float MIDST_DROP_TIME_LIMIT = 10f;/*消しゴムの途中ドロップ制限時間*/

    //プレイヤーキャラの情報
    private EraserKunScript[] eraserObj = new EraserKunScript[2];/*消しゴム君*/

    //ゲームクリア時に表示する紙吹雪などのエフェクト
    [Header("クリア紙吹雪エフェクト")]
    [SerializeField]
    ParticleSystem clearConfettiEffect = null;
    //ゲームクリア時に表示する花火
    [Header("クリア花火エフェクト")]
    [SerializeField]
    FireWorksManager clearFireWorksEffect = null;
    //ゲームクリア時に表示した花火オブジェクト
    FireWorksManager clearFireWorksObj = null;
    //リザルト画面へ遷移しているか
    bool isTransitionResult;

    /// <summary>
    /// Set when a jump fires in Update. Only SetJumpFlg clears it.
    /// </summary>
    private bool isJump = false;
    //タッチ操作
    public MainScreenManager screenManager;

    //開始演出の吹き出し
    [Header("スタート吹き出し")]
    [SerializeField] GameObject[] startWordBobble;
    //開始演出の吹き出しのキャラ
    [Header("スタート吹き出しキャラ")]
    [SerializeField] tk2dSprite[] startBobbleChara;
    /// <summary>
    /// Cleared near the top of each active Update frame and set in the frame a shot fires.
    /// IsSaveObj therefore reports true only from that shot until the next Update pass.
    /// </summary>
    bool isSaveObj = false;
    //各ターン毎にプレイヤーの画面を映すために動かす
    bool isMovePlayerCamera;
    //プレイヤー同士の距離
    float twoPlayerDistance;
    //プレイヤー同士が設定した距離以上に離れたか
    bool isOverWaitDistance;
    //プレイヤー同士で進んでいる方を格納する
    int forwordPlayerNo;
    //プレイヤーが設定した距離以上に離れたときに表示される吹き出し
    [Header("プレイヤーが離れたときの吹き出し")]
    [SerializeField]
    GameObject waitDistanceBubble;
    //プレイヤーが設定した距離以上に離れたときに表示されるキャラ画像
    [SerializeField]
    [Header("離れたときのキャラ画像")]
    tk2dSprite waitDistanceChara;

    /// <summary>
    /// バトル開始時
    /// </summary>
    void Start()
    {
        // Also re-run by STATE_CONTINUE_ERASER_APPEAR. Clearing the start flag here makes Update
        // idle until SetGameStartFlg(true) is called again.
        mGameStartFlg = false;
        for (mLoopI = 0; mLoopI < isDrop.Length; mLoopI++)
        {
            isDrop[mLoopI] = false;
            isMove[mLoopI] = false;
        }

        isTouch = false;
        mGameOverFlg = false;
        mGameClearFlg = false;
        // Base arrow scale before the field-of-view correction in PuckArrowSetting. The near-zero
        // y collapses the arrow until a drag stretches it.
        arrowDefScaleBuf = new Vector2(0.8f, 0.001f);
        // Captured once from the scene camera. ChaseStageCamera and both camera tweens use this
        // height, so switching between tweened and chased motion causes no vertical jump.
        defCameraPosY = stageCamera.transform.position.y;
        for (int i = 0; i < startWordBobble.Length; i++)
        {
            // Collapsed to zero height so the ScaleTo tweens in PlayStartWordBobble can pop them
            // open.
            startWordBobble[i].transform.SetLocalScaleY(0f);
        }
        // Player 0 always takes the first turn after Start.
        nowTurnPlayerNo = 0;

        mMidstChangeTurnFlg = false;
        mDropEraserNum = 0;
        waitDistanceBubble.SetActive(false);
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    void Update()
    {
        //ゲームのポーズ中なら飛ばす
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
            // While the game-level pause is active, nothing advances, including the turn timers
            // below.
            return;
        }

        if (!mGameStartFlg)
        {
            return;
        }

        // From the first active frame on, GetGameClearFlg reports true.
        mGameClearFlg = true;

        // While the intro hop is still playing, eraser 0 is put in standby and eraser 1 in
        // stop-check, so only player 0 can shoot first.
        if (eraserObj[0].IsStartAnim())
        {
            eraserObj[0].STATE_STANDBY(0.0f);
        }
        //後に来るプレイヤーはドロップしても動き続ける
        if (eraserObj[1].IsStartAnim())
        {
            eraserObj[1].STATE_STOP_CHECK();
        }

        //どちらもゴールしていたらゴール演出をして関数を終了する
        if (mGameEndFlg && isGoal[0] && isGoal[1])
        {
            // Once the match has ended with both erasers at the goal, each frame only runs the hop
            // animation; turn handling and camera following are skipped.
            PlayClearAnimation();
            //リザルト画面を表示する時は花火が邪魔なので隠す
            if (sceneGoEraser.IsShowResult() && clearFireWorksObj != null)
            {
                clearFireWorksObj.gameObject.SetActive(false);
            }
            return;
        }

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);

        //各プレイヤー毎のパラメータを渡す
        if (nowTurnPlayerNo == 0)
        {
            // Player 0 uses fixed values. Player 1 copies them from the selected sub character's
            // entry, so a turn change takes effect on the next frame.
            ERASER_SPEED = 150f;
            ERASER_ROT = 20f;
            ERASER_JUMP_POWER = 0.135f;
        }
        else if (nowTurnPlayerNo == 1)
        {
            ERASER_SPEED = subCharaData[stageManager.GetSubCharacterNo()].speed;

            ERASER_ROT = subCharaData[stageManager.GetSubCharacterNo()].rot;
            ERASER_JUMP_POWER = subCharaData[stageManager.GetSubCharacterNo()].jumpPower;
        }

        // The arrow shows only while a touch is held and the drag exceeds the cancel threshold.
        // TouchEraser checks this active state before rotating the eraser to preview the shot.
        eraserArrow.gameObject.SetActive(isTouch && SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * CANCEL_POWER);//タッチしていて距離があったら表示させる
        // Skipped inside ChaseStageCamera while a MovePlayerCamera tween is running.
        ChaseStageCamera(eraserObj[nowTurnPlayerNo].transform.position);

        //どちらの消しゴムが進んでいるか確認
        if (eraserObj[0].transform.position.z >= eraserObj[1].transform.position.z)
        {
            forwordPlayerNo = 0;
        }
        else
        {
            forwordPlayerNo = 1;
        }

        twoPlayerDistance = Mathf.Abs(eraserObj[0].transform.position.z - eraserObj[1].transform.position.z);
        // Only z is compared. For example, z = 40 against z = 5 gives a gap of 35, which is at
        // least 30, so the pair counts as too far apart.
        isOverWaitDistance = twoPlayerDistance >= PLAYER_WAIT_DISTANCE;
        // The wait bubble is handled only while the acting player is behind the leader.
        if (forwordPlayerNo != nowTurnPlayerNo)
        {
            //プレイヤー同士の距離がWAIT_DISTANCEより離れた時の処理
            if (isOverWaitDistance)
            {
                // Places the bubble horizontally from the x gap, mirrored and scaled by 50. With
                // the acting eraser at x = 1 and the other at x = 0.5, it goes to local x = -25.
                waitDistanceBubble.transform.SetLocalPositionX((eraserObj[nowTurnPlayerNo].transform.position.x - eraserObj[nowTurnPlayerNo == 0 ? 1 : 0].transform.position.x) * -1 * 50f);
            }
            //指定の距離以上離れているのなら吹き出しを表示
            waitDistanceBubble.SetActive(isOverWaitDistance);

            // Hides the bubble again once the leader has a confirmed drop or has reached the goal.
            if (eraserObj[forwordPlayerNo].IsDrop() && isDrop[forwordPlayerNo] || isGoal[forwordPlayerNo] || forwordPlayerNo == nowTurnPlayerNo)
            {
                waitDistanceBubble.SetActive(false);
            }

            if (isOverWaitDistance)
            {
                // Shows the leader's portrait: the selected sub character's sprite for player 1,
                // or the main eraser's sprite for player 0.
                waitDistanceChara.SetSprite(forwordPlayerNo != 0 ? "sub_chara_" + stageManager.GetSubCharacterNo() : "keshigomu_kun");
            }
        }
        //次のステージを作る
        stageManager.CreateNextStage(eraserObj[forwordPlayerNo].transform.position);

        //次の消しゴムの目的地
        Vector3 temp = eraserObj[nowTurnPlayerNo].transform.position;
        //消しゴムを動かした距離を表す
        movementDistance = CalcManager.mCalcInt = (int)((temp.z - eraserDefPos.z) * 10f);
        SingletonCustom<GoEraserFloorManager>.Instance.MoveFloor(eraserObj[nowTurnPlayerNo].transform.position);
        //消しゴムの動かした距離を保管
        SaveObj(false);

        // Only the iteration where i equals nowTurnPlayerNo does any work; the other eraser is
        // handled inside it.
        for (int i = 0; i < eraserObj.Length; i++)
        {

            if (i == nowTurnPlayerNo)
            {

                // While waiting for a shot, the arrow and preview are updated and the jump
                // allowance is refilled.
                if (eraserObj[nowTurnPlayerNo].IsStandby())
                {
                    TouchEraser();
                    jumpCount = 0;
                }

                if (isTouch)
                {

                    if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
                    {
                        isTouch = false;
                        // Releases at or below the cancel threshold fire nothing, and the eraser
                        // stays in standby for another try.
                        if (SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * CANCEL_POWER)
                        {//キャンセルする長さ以上引っ張ったら 飛ばす
                            isMove[nowTurnPlayerNo] = true;
                            sceneGoEraser.StartStopWatch();
                            eraserObj[nowTurnPlayerNo].rigidbody.constraints = RigidbodyConstraints.None;
                            // The launch velocity is the drag direction scaled by the square of
                            // the drag length clamped to ERASER_SPEED, then negated so the eraser
                            // flies opposite the pull. Screen y is moved onto world z. For player
                            // 0 and a unit direction, a 100-pixel drag gives 100² × 0.00045 = 4.5,
                            // and any drag past 150 is capped at 150² × 0.00045 ≈ 10.1.
                            CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir(0);
                            CalcManager.mCalcVector3 *= Mathf.Pow(SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED ? ERASER_SPEED : SingletonCustom<TouchManager>.Instance.MoveLength(), 2f);
                            CalcManager.mCalcVector3 *= -ERASER_OFFSET_SPEED;
                            CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
                            CalcManager.mCalcVector3.y = 0f;
                            eraserObj[nowTurnPlayerNo].rigidbody.velocity = CalcManager.mCalcVector3;
                            // Only yaw spin is applied: the cross-product value from GetEraserRot
                            // times -ERASER_ROT, clamped to ±ERASER_ROT. Both x and z are cleared
                            // afterwards.
                            CalcManager.mCalcVector3.y = GetEraserRot() * -1f * ERASER_ROT;
                            if (CalcManager.mCalcVector3.y > ERASER_ROT)
                            {
                                CalcManager.mCalcVector3.y = ERASER_ROT;
                            }
                            else if (CalcManager.mCalcVector3.y < -ERASER_ROT)
                            {
                                CalcManager.mCalcVector3.y = -ERASER_ROT;
                            }
                            CalcManager.mCalcVector3.x = 0f;
                            CalcManager.mCalcVector3.z = 0f;
                            eraserObj[nowTurnPlayerNo].rigidbody.angularVelocity = CalcManager.mCalcVector3;
                            // Stop-check is the state the jump tap and the turn-end checks below
                            // look for.
                            eraserObj[nowTurnPlayerNo].STATE_STOP_CHECK();
                            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_FLIP);
                            // Starts the 2.5-second turn countdown that the timeout branch below
                            // decrements.
                            mTurnTime = TURN_TIME_LIMIT;

                            //やり直すときに飛ばす前の消しゴムの位置が分かるように保存
                            if (secondLastEraserPos[nowTurnPlayerNo] == Vector3.zero)
                            {
                                secondLastEraserPos[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.position;
                                lastEraserPos[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.position;
                            }
                            else
                            {
                                secondLastEraserPos[nowTurnPlayerNo] = lastEraserPos[nowTurnPlayerNo];
                                lastEraserPos[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.position;
                            }

                            // Same shift for rotations, with identity treated as the empty marker.
                            if (secondLastEraserRot[nowTurnPlayerNo] == Quaternion.identity)
                            {
                                secondLastEraserRot[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.rotation;
                                lastEraserRot[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.rotation;
                            }
                            else
                            {
                                secondLastEraserRot[nowTurnPlayerNo] = lastEraserRot[nowTurnPlayerNo];
                                lastEraserRot[nowTurnPlayerNo] = eraserObj[nowTurnPlayerNo].transform.rotation;
                            }

                            SaveObj(true);
                        }
                    }

                    // The arrow length grows with drag length, clamped to ERASER_SPEED × 1.8, then
                    // divided by ERASER_SPEED and multiplied by 1.8 / 1.5. For player 0, a
                    // 150-pixel drag adds 150 / 150 × 1.8 / 1.5 = 1.2 to the base y scale.
                    eraserArrow.ScaleY = arrowDefScale.y + (SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED * ARROW_SCALE ? ERASER_SPEED * ARROW_SCALE : SingletonCustom<TouchManager>.Instance.MoveLength()) / ERASER_SPEED * ARROW_SCALE / 1.5f;
                    ShowGuideLine();
                }

                //複数タッチだった場合には動かさない
                if (SingletonCustom<TouchManager>.Instance.CheckTouchDown())
                {
                    Vector3 mPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN);//タッチした場所を取得

                    //消しゴムが止まっていたらジャンプする
                    if (mPos.y < 1200 && eraserObj[nowTurnPlayerNo].IsStopCheck() && CalcManager.Length(Vector3.zero, eraserObj[nowTurnPlayerNo].rigidbody.velocity) > ERASER_NO_JUMP_SPEED && jumpCount < ERASER_JUMP_NUM_MAX)
                    {
                        Vector3 velo = eraserObj[nowTurnPlayerNo].rigidbody.velocity;
                        // The upward impulse scales with current speed but never drops below the
                        // minimum. At speed 4, 4 × 0.135 = 0.54 is raised to 0.7; at speed 8 it
                        // stays at 1.08.
                        float jumpPower = velo.magnitude * ERASER_JUMP_POWER;
                        if (jumpPower < ERASER_MIN_JUMP_POWER)
                        {
                            jumpPower = ERASER_MIN_JUMP_POWER;
                        }
                        eraserObj[nowTurnPlayerNo].rigidbody.AddForce(0f, jumpPower, 0f, ForceMode.Impulse);
                        Vector3 torq = eraserObj[nowTurnPlayerNo].rigidbody.angularVelocity;
                        // Tumble torque is added only when the yaw spin is under 1 rad/s. A vector
                        // of length speed × ERASER_JUMP_ROT on x is passed to
                        // CalcManager.PosRotation2D with the heading atan2(vx, vz), converted to
                        // degrees, about Y.
                        if (Mathf.Abs(torq.y) < 1.0f)
                        {
                            CalcManager.mCalcVector3.y = Mathf.Atan2(eraserObj[nowTurnPlayerNo].rigidbody.velocity.x, eraserObj[nowTurnPlayerNo].rigidbody.velocity.z);
                            eraserObj[nowTurnPlayerNo].rigidbody.AddTorque(CalcManager.PosRotation2D(new Vector3(eraserObj[nowTurnPlayerNo].rigidbody.velocity.magnitude * ERASER_JUMP_ROT, 0f, 0f), Vector3.zero, CalcManager.mCalcVector3.y * Mathf.Rad2Deg, CalcManager.AXIS.Y));
                        }
                        jumpCount++;

                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
                        eraserObj[nowTurnPlayerNo].PlayJumpEffect(true);
                        isJump = true;
                    }
                }

                //それぞれの消しゴムの状態を取る 4つとも止まっていたら チェンしてプレイヤーの判定をする
                if (eraserObj[i].IsStop() || eraserObj[i].IsDrop() || (eraserObj[i].IsStandby() && CheckDropExceptingI(i) && !mMidstChangeTurnFlg))
                {
                    mAllEraserStopFlg = true;

                    //現在落下中の消しゴム君がいたら落下した判定を入れる
                    if (eraserObj[i].IsStop() || eraserObj[i].IsStandby())
                    {
                        // A drop is confirmed for other erasers only while this one is settled,
                        // stopped or in standby.
                        for (int j = 0; j < eraserObj.Length; j++)
                        {
                            if (j != i && eraserObj[j].IsDrop() && !isDrop[j])
                            {
                                isDrop[j] = true;
                            }
                        }
                    }

                    //消しゴムが落下中ならフラグを立てる
                    if (eraserObj[i].IsDrop() && !isDrop[i])
                    {
                        isDrop[i] = true;
                    }

                    //どれかプレイヤーの止まっているのが一つでも止まっていないならstatusをfalseに
                    for (int k = 0; k < eraserObj.Length; k++)
                    {
                        //現在動かしているプレイヤー以外が落ちていない時かつ
                        //プレイヤーが途中でドロップしていない
                        if (k != nowTurnPlayerNo && !eraserObj[k].IsDrop() && !isDrop[k] && !eraserObj[k].IsStop())
                        {
                            mAllEraserStopFlg = false;
                        }
                    }

                    //どれかプレイヤーの止まっているのが一つでも止まっていような状態であるなら
                    if (mAllEraserStopFlg)
                    {
                        // The guard blocks both turn-end paths until ChangeTurn clears it. The
                        // break ends the loop for this frame.
                        mMidstChangeTurnFlg = true;
                        ChangeNextTurn();
                        break;
                    }
                }
                //消しゴムが途中でドロップしていたらターンの制限時間を肩代わりさせる
                if (!eraserObj[i].IsStandby() && !eraserObj[i].IsStartAnim() && !mMidstChangeTurnFlg)
                {
                    mMidstDropTime += Time.deltaTime;
                    mTurnTime -= Time.deltaTime;
                    if (CheckAllNotMidst() || mMidstDropTime >= MIDST_DROP_TIME_LIMIT)
                    {
                        if (mTurnTime <= 0)
                        {
                            mMidstDropTime = 0f;
                            mMidstChangeTurnFlg = true;
                            ChangeNextTurn();
                            // ChangeNextTurn has already advanced nowTurnPlayerNo, so this flag
                            // goes to the next player's eraser.
                            eraserObj[nowTurnPlayerNo].SetChangeTurnFlg(true);
                            break;
                        }
                    }
                }

                //消しゴムがゴールしているかどうか
                //片方ゴールしてもう一方が落ちているならゲームを終了する
                if (eraserObj[nowTurnPlayerNo].IsStageGoal())
                {
                    isGoal[nowTurnPlayerNo] = true;
                    bool isClear = false;
                    //両方ゴールしているまたは一人がゴールし、もう一人が落下したらゲームを終了する
                    if ((isGoal[0] && isGoal[1]) || (isGoal[0] && !isGoal[1] && eraserObj[1].IsDrop() && isDrop[1]) || (isGoal[1] && !isGoal[0] && eraserObj[0].IsDrop() && isDrop[0]))
                    {
                        isClear = true;
                    }
                    else
                    {
                        isClear = false;
                    }
                    if (isClear)
                    {
                        //シーンの動作を止める
                        mGameEndFlg = true;

                        //プレイヤーのエフェクト系を消す
                        eraserObj[nowTurnPlayerNo].STATE_STANDBY(0.0f);
                        eraserObj[nowTurnPlayerNo].SetActiveAfterEffect(false);

                        // Moves to clearCameraPos, which must be supplied earlier through
                        // SetClearCameraPos.
                        MoveClearCamera();

                        //紙吹雪を飛ばす
                        ParticleSystem createConfettiEffect = (ParticleSystem)Instantiate(clearConfettiEffect, stageManager.GetGoalStage().transform.position, Quaternion.identity);
                        createConfettiEffect.transform.parent = stageManager.GetGoalStage().transform;
                        createConfettiEffect.Play();
                        //花火を打ち上げる
                        clearFireWorksObj = (FireWorksManager)Instantiate(clearFireWorksEffect, stageManager.GetGoalStage().transform.position + clearFireWorksEffect.transform.position, Quaternion.identity);
                        clearFireWorksObj.transform.parent = stageManager.GetGoalStage().transform;
                        //座るアニメーションにする
                        eraserObj[nowTurnPlayerNo].ChangeAnimation(eraserObj[nowTurnPlayerNo].ANIM_PARAM_SIT);

                        //メインの画面を消したり
                        screenManager.gameObject.SetActive(false);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 自分以外の消しゴムが全て落下しているかどうか
    /// </summary>
    /// <returns>true 自分以外全てが落下中 false 自分以外落下していないプレイヤーが存在</returns>
    /// <param name="_myNo">自分の番号</param>
    bool CheckDropExceptingI(int _myNo)
    {
        // Reads IsDrop() only, not the isDrop latch. With two erasers, it checks just the other
        // one.
        for (int i = 0; i < eraserObj.Length; i++)
        {
            if (i != _myNo && !eraserObj[i].IsDrop())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 消しゴムが落下途中かどうか
    /// </summary>
    /// <returns>true 全てが途中 false 着地しているか落下している消しゴムがいる</returns>
    bool CheckAllNotMidst()
    {
        // Returns false while any eraser is in mid-drop but has not yet dropped. With no erasers
        // it returns true.
        for (int i = 0; i < eraserObj.Length; i++)
        {
            if (eraserObj[i].IsMidstDrop() && !eraserObj[i].IsDrop())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 次のターンへ
    /// </summary>
    void ChangeNextTurn()
    {
        //すでに試合は終了していれば終了
        if (mGameEndFlg)
        {
            return;
        }

        // Wraps around. With two erasers, player 1 goes back to 0.
        nowTurnPlayerNo++;
        if (nowTurnPlayerNo > eraserObj.Length - 1)
        {
            nowTurnPlayerNo = 0;
        }

        // Counts only confirmed drops (IsDrop plus latch), together with goals.
        mDropEraserNum = 0;
        int goalPerson = 0;
        for (int i = 0; i < eraserObj.Length; i++)
        {
            //落下している消しゴムの数を数える
            if (eraserObj[i].IsDrop() && isDrop[i])
            {
                mDropEraserNum++;
            }

            if (isGoal[i])
            {
                goalPerson++;
            }
        }

        //全ての消しゴムが落下していたり、みんながゴールしていたら試合終了
        if (mDropEraserNum >= eraserObj.Length - 1 || goalPerson >= eraserObj.Length)
        {
            mGameEndFlg = true;
            mMidstChangeTurnFlg = false;
            mMidstDropTime = 0f;
            isTouch = false;

            //ターンが変わった時にプレイヤーの消しゴムがお互い落ちていたときに終了する
            if (eraserObj[0].IsDrop() && isDrop[0])
            {
                if (eraserObj[1].transform.position.y > 657)
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowGoEraserWord("消しゴムくん！！！", stageManager.GetSubCharacterNo());
                }
                else
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowGoEraserWord("うわあぁぁ!!!" + Environment.NewLine + "うわああああ!!!", -2);
                }
            }
            else if (eraserObj[1].IsDrop() && isDrop[1])
            {
                if (eraserObj[0].transform.position.y > 657)
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowGoEraserWord(subCharaData[stageManager.GetSubCharacterNo()].dropWord, -1);
                }
                else
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowGoEraserWord("うわあぁぁ!!!" + Environment.NewLine + "うわああああ!!!", -2);
                }
            }
        }
        else
        {
            //次の消しゴムに引き継ぐ
            ChangeTurn();
        }
    }

    /// <summary>
    /// 次のプレイヤーにターンを渡す
    /// </summary>
    void ChangeTurn()
    {
        //現在の消しゴムが落ちていなければ次のプレイヤーにターンを渡す
        if (eraserObj[nowTurnPlayerNo].IsStop() && !isGoal[nowTurnPlayerNo] && !IsOverWaitDistance(nowTurnPlayerNo))
        {
            eraserObj[nowTurnPlayerNo].STATE_STANDBY(0.0f);
            if (!mGameEndFlg)
            {
                SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(nowTurnPlayerNo);
                MovePlayerCamera();
            }
        }
        //現在プレイヤーが落ちていたり、ゴールしていたら次の消しゴム番号へ
        else if ((eraserObj[nowTurnPlayerNo].IsDrop() && isDrop[nowTurnPlayerNo]) || isGoal[nowTurnPlayerNo] || IsOverWaitDistance(nowTurnPlayerNo))
        {
            nowTurnPlayerNo++;
            if (nowTurnPlayerNo > eraserObj.Length - 1)
            {
                nowTurnPlayerNo = 0;
            }

            //次の消しゴムが落ちていない状態かつ止まっていなければ待機させる
            if (eraserObj[nowTurnPlayerNo].IsStop() || eraserObj[nowTurnPlayerNo].IsStopCheck())
            {
                eraserObj[nowTurnPlayerNo].STATE_STANDBY(0.0f);
                if (!mGameEndFlg)
                {
                    SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(nowTurnPlayerNo);
                    MovePlayerCamera();
                }
            }
        }

        // Always runs, so the timer restarts at 2.5 seconds and the Update turn-end checks can
        // fire again.
        mTurnTime = TURN_TIME_LIMIT;
        mMidstChangeTurnFlg = false;
        mMidstDropTime = 0f;
    }

    /// <summary>
    /// プレイヤー同士の距離がWAIT_DISTANCE以上離れているかを判定する
    /// </summary>
    /// <returns><c>true</c>, if chore distance was overed, <c>false</c> otherwise.</returns>
    bool IsOverWaitDistance(int _nowTurnNo)
    {
        // True only for the leading player while the z gap is at least PLAYER_WAIT_DISTANCE. A
        // trailing player is never held back by it.
        if (_nowTurnNo == forwordPlayerNo && isOverWaitDistance)
        {
            return true;
        }
        return false;
    }

    //  --------------------------------------------------
    //  消しゴムが上から登場するイベント
    //  --------------------------------------------------
    public void STATE_ERASER_APPER()
    {
        // Seeds both pose histories with the starting pose, so the zero and identity empty markers
        // in Update are already filled and a continue has somewhere to return.
        for (int i = 0; i < eraserObj.Length; i++)
        {
            eraserObj[i].STATE_START_ANIM();
            secondLastEraserPos[i] = eraserObj[i].transform.position;
            lastEraserPos[i] = eraserObj[i].transform.position;

            secondLastEraserRot[i] = eraserObj[i].transform.rotation;
            lastEraserRot[i] = eraserObj[i].transform.rotation;
        }
        // The two erasers are turned to mirrored yaw angles of 150 and -150 degrees.
        eraserObj[0].transform.SetLocalEulerAnglesY(150);
        eraserObj[1].transform.SetLocalEulerAnglesY(-150);

        // Baseline for movementDistance in Update.
        eraserDefPos = eraserObj[0].transform.position;

        PlayStartWordBobble();
        // Intro timeline: the bubbles run from 0.5 to 2.5 seconds, the hop at 2.7, the pitch and
        // field-of-view ease at 3.6, and the camera glide from 3.5 for 2 seconds.
        Invoke(nameof(DelayStartAnim), 2.7f);

        //ステージカメラ開始位置
        float centerPosX = (eraserObj[0].transform.position.x + eraserObj[1].transform.position.x) / 2;
        stageCamera.transform.position = new Vector3(centerPosX, eraserObj[nowTurnPlayerNo].transform.position.y + 2.3f * 1, eraserObj[nowTurnPlayerNo].transform.position.z - 3.26f);
        stageCamera.transform.SetLocalEulerAnglesX(36f);
        stageCamera.fieldOfView = 50f;

        // The glide ends at the same pose ChaseStageCamera uses (x, defCameraPosY, z - 5), so the
        // hand-off to following is seamless.
        iTween.MoveTo(stageCamera.gameObject, iTween.Hash(
            "x", eraserObj[nowTurnPlayerNo].transform.position.x,
            "y", defCameraPosY,
            "z", eraserObj[nowTurnPlayerNo].transform.position.z - 5f,
            "delay", 3.5f,
            "time", 2f,
            "oncomplete", nameof(OnCompleteStartCameraMove),
            "oncompletetarget", gameObject
        ));

        Invoke(nameof(ChangeStartCameraInfo), 3.6f);
        SingletonCustom<GoEraserFloorManager>.Instance.MoveFloor(eraserObj[nowTurnPlayerNo].transform.position);
    }

    /// <summary>
    /// ゲームスタート時に消しゴムをドロップさせるときのカメラの設定を変更する
    /// </summary>
    void ChangeStartCameraInfo()
    {
        // Pitch eases from 36 to 50 and field of view from 50 to 70 over 1 second. The callbacks
        // are looked up by string name, so those method names must not change.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 36f,
            "to", 50f,
            "time", 1f,
            "easetype", iTween.EaseType.easeOutQuart,
            "onupdate", "UpdateCameraRot",
            "onupdatetarget", gameObject
        ));

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 50f,
            "to", 70f,
            "time", 1f,
            "easetype", iTween.EaseType.easeOutQuart,
            "onupdate", "UpdateCameraFieldOfView",
            "onupdatetarget", gameObject
        ));
    }

    /// <summary>
    /// イージング中にカメラの角度を変更させる
    /// </summary>
    void UpdateCameraRot(float _value)
    {
        stageCamera.transform.SetLocalEulerAnglesX(_value);
    }

    /// <summary>
    /// イージング中にカメラの画角を変更させる
    /// </summary>
    /// <param name="_value">Value.</param>
    void UpdateCameraFieldOfView(float _value)
    {
        stageCamera.fieldOfView = _value;
    }

    /// <summary>
    /// スタート時に表示する喋る吹き出しを再生
    /// </summary>
    void PlayStartWordBobble()
    {
        // Collects every character number from 0 to startBobbleChara.Length except the selected
        // sub character. With five portraits and sub character 2, that gives 0, 1, 3, 4, 5.
        int j = 0;
        int[] charaNos = new int[5];//選ばれているサブキャラを除いたキャラの番号を求める
        for (int i = 0; i < startBobbleChara.Length + 1; i++)
        {
            if (i != stageManager.GetSubCharacterNo())
            {
                charaNos[j] = i;
                j++;
            }
        }

        //吹き出しの画像をシャッフルする
        j = charaNos.Length;
        // Fisher-Yates shuffle: the integer Random.Range excludes its upper bound, so k falls in
        // 0..j.
        while (j > 1)
        {
            j--;
            var k = UnityEngine.Random.Range(0, j + 1);
            var value = charaNos[k];
            charaNos[k] = charaNos[j];
            charaNos[j] = value;
        }

        // The first startBobbleChara.Length shuffled numbers choose the portraits.
        for (int i = 0; i < startBobbleChara.Length; i++)
        {
            startBobbleChara[i].SetSprite("sub_chara_" + charaNos[i]);
        }

        for (int i = 0; i < startWordBobble.Length; i++)
        {
            startWordBobble[i].transform.SetLocalScaleY(0f);
        }

        // The second bubble's height depends on the selected sub character.
        startWordBobble[1].transform.SetLocalPositionY(subCharaData[stageManager.GetSubCharacterNo()].startWordBubblePosY);

        // Bubble 0 opens at 0.5 seconds and closes at 1.2 seconds. Bubble 1 opens at 1.5 and
        // closes at 2.2, finishing before the 2.7-second hop.
        iTween.ScaleTo(startWordBobble[0], iTween.Hash(
            "y", 1f,
            "delay", 0.5f,
            "time", 0.5f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutBack
        ));
        iTween.ScaleTo(startWordBobble[0], iTween.Hash(
            "y", 0f,
            "delay", 1.2f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInBack
        ));
        iTween.ScaleTo(startWordBobble[1], iTween.Hash(
            "y", 1f,
            "delay", 1.5f,
            "time", 0.5f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutBack
        ));
        iTween.ScaleTo(startWordBobble[1], iTween.Hash(
            "y", 0f,
            "delay", 2.2f,
            "time", 0.3f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInBack
        ));
    }

    /// <summary>
    /// ゲームスタート時の消しゴム君のアニメーションを再生
    /// </summary>
    void DelayStartAnim()
    {
        float rot = 0;
        for (int i = 0; i < eraserObj.Length; i++)
        {
            //rigidbodyの制約を変更する
            eraserObj[i].rigidbody.constraints = RigidbodyConstraints.FreezeRotationX;
            eraserObj[i].rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
            // Each eraser gets a small upward impulse and opposite yaw torques: -0.022 for player
            // 0, and the sub character's startAnimRot for player 1.
            eraserObj[i].rigidbody.AddForce(0f, 0.4f, 0f, ForceMode.Impulse);
            if (i == 0)
            {
                rot = 0.022f;
            }
            else
            {
                rot = subCharaData[stageManager.GetSubCharacterNo()].startAnimRot;
            }
            eraserObj[i].rigidbody.AddTorque(0f, rot * (i == 0 ? -1f : 1f), 0f, ForceMode.Impulse);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
        }
    }

    /// <summary>
    /// カメラが移動し終わった時に呼ばれるコールバック
    /// </summary>
    void OnCompleteStartCameraMove()
    {
        // Holds the current eraser in place once the intro camera glide finishes.
        eraserObj[nowTurnPlayerNo].rigidbody.constraints = RigidbodyConstraints.FreezePosition;
    }

    /// <summary>
    /// ステージカメラの動かし方を指定
    /// </summary>
    void ChaseStageCamera(Vector3 pos)
    {
        if (!isMovePlayerCamera)
        {
            // Hard follow: the camera snaps every frame to 5 units behind the eraser at the
            // default height.
            stageCamera.transform.position = new Vector3(pos.x, defCameraPosY, pos.z - 5f);
        }
    }

    //カメラを現在プレイヤーのいるところまで動かす
    public void MovePlayerCamera()
    {
        // No tween runs if any eraser has a confirmed drop, has reached the goal, or leads past
        // the wait distance; per-frame chasing simply continues.
        for (int i = 0; i < eraserObj.Length; i++)
        {
            if ((eraserObj[i].IsDrop() && isDrop[i]) || isGoal[i] || IsOverWaitDistance(i))
            {
                return;
            }
        }

        // Suspends ChaseStageCamera until the tween's completion callback clears the flag.
        isMovePlayerCamera = true;
        Vector3 targetPos = eraserObj[nowTurnPlayerNo].transform.position;
        iTween.MoveTo(stageCamera.gameObject, iTween.Hash(
            "position", new Vector3(targetPos.x, defCameraPosY, targetPos.z - 5f),
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad,
            "oncomplete", nameof(OnCompleteMovePlayerCamera),
            "oncompletetarget", gameObject
        ));
    }

    /// <summary>
    /// カメラを現在のプレイヤーに寄せ終わった時に実行されるコールバック
    /// </summary>
    void OnCompleteMovePlayerCamera()
    {
        isMovePlayerCamera = false;
    }

    //  --------------------------------------------------
    //  クリアー時のアニメーションを再生する
    //  --------------------------------------------------
    void PlayClearAnimation()
    {
        //リザルト画面を表示した後にタップしたらアニメーションを飛ばす
        //　バグ対応
        if (Scene_GoEraser.isShowResult)
        {
            // Skipped once the result screen is showing, so the erasers stop hopping there.
            return;
        }

        for (int i = 0; i < eraserObj.Length; i++)
        {
            if (isGoal[i])
            {
                // Each eraser at the goal is turned to 180 degrees yaw. It hops first after 0.9
                // seconds, then at random intervals between 0.9 and 1.2 seconds.
                eraserObj[i].transform.SetLocalEulerAngles(0f, 180f, 0f);
                clearAnimTimeCount[i] += Time.deltaTime;

                if (clearAnimTimeCount[i] >= clearAnimTimeInterval[i])
                {
                    //rigidbodyの制約を変更する
                    eraserObj[i].rigidbody.constraints = RigidbodyConstraints.FreezePositionX;
                    eraserObj[i].rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                    eraserObj[i].rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                    eraserObj[i].rigidbody.AddForce(0f, 0.4f, 0f, ForceMode.Impulse);
                    clearAnimTimeCount[i] = 0f;
                    clearAnimTimeInterval[i] = UnityEngine.Random.Range(0.9f, 1.2f);
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
                }
            }
        }

        //タップしたら結果に遷移させる
        if (SingletonCustom<TouchManager>.Instance.CheckTouchDown())
        {
            // Any new touch marks the result transition, which is read through IsTransitionResult.
            isTransitionResult = true;
        }
    }

    //クリア時にクリア消しゴムのところまで動かす
    void MoveClearCamera()
    {
        iTween.MoveTo(stageCamera.gameObject, iTween.Hash(
            "position", clearCameraPos,
            "time", 0.8f
        ));
    }
    //  --------------------------------------------------
    //  ロングタップ時に途中で出てくる消しゴムの演出
    //  --------------------------------------------------
    public void STATE_CONTINUE_ERASER_APPEAR()
    {
        // Erasers not at the goal return to their second-last pose with all motion zeroed. Player
        // 0 is put in standby and player 1 in stop-check.
        for (int i = 0; i < 2; i++)
        {

            if (!isGoal[i])
            {
                if (i == 0)
                {
                    eraserObj[0].STATE_STANDBY();
                }
                else
                {
                    eraserObj[1].STATE_STOP_CHECK();
                }
                eraserObj[i].transform.position = secondLastEraserPos[i];
                eraserObj[i].rigidbody.velocity = Vector3.zero;
                eraserObj[i].rigidbody.angularVelocity = Vector3.zero;
                eraserObj[i].transform.rotation = secondLastEraserRot[i];
            }
        }

        /*どっちかがゴールしていたら表示しない、していなかったらもう一人のを表示しない*/
        if (isGoal[0])
        {
            eraserObj[0].STATE_STOP_CHECK();
            eraserObj[1].STATE_STANDBY();
        }
        else if (isGoal[1])
        {
            eraserObj[0].STATE_STANDBY();
            eraserObj[1].STATE_STOP_CHECK();
        }
        // Resets turn, drop latches and touch state, and clears the start flag. mGameEndFlg and
        // isGoal keep their values.
        Start();
    }

    /// <summary>
    /// 消しゴムを設定
    /// </summary>
    /// <param name="_eraser">Eraser.</param>
    public void SetEraser(EraserKunScript[] _eraser)
    {
        // Stores the caller's array itself. Both entries must be filled before Update runs past
        // the start flag.
        eraserObj = _eraser;
    }

    /// <summary>
    /// 消しゴムを取得
    /// </summary>
    public EraserKunScript GetEraser(int _no)
    {
        return eraserObj[_no];
    }

    /// <summary>
    /// ゲームオーバーフラグ取得
    /// </summary>
    public bool GetGameOverFlg()
    {
        return mGameOverFlg;
    }

    /// <summary>
    /// ゲームクリアフラグ取得
    /// </summary>
    public bool GetGameClearFlg()
    {
        return mGameClearFlg;
    }

    /// <summary>
    /// ゲームのスタートフラグを設定
    /// </summary>
    /// <param name="_flg">If set to <c>true</c> flg.</param>
    public void SetGameStartFlg(bool _flg)
    {
        mGameStartFlg = _flg;
    }

    /// <summary>
    /// ゲームのスタートフラグを取得
    /// </summary>
    public bool GetGameStartFlg()
    {
        return mGameStartFlg;
    }

    /// <summary>
    /// ガイド先の長さを伸ばす
    /// </summary>
    public void GuideLineLengthen(float _mag)
    {
        // Compounds: calling twice with 2 turns the default 6 into 24.
        GUIDE_LINE_CHECK_LENGTH *= _mag;
    }

    /// <summary>
    /// 現在のプレイヤー番号を指定
    /// </summary>
    /// <param name="_no">No.</param>
    public void SetNowTurnNo(int _no)
    {
        nowTurnPlayerNo = _no;
    }

    /// <summary>
    /// 現在のプレイヤー番号を取得
    /// </summary>
    /// <returns>The now turn no.</returns>
    public int GetNowTurnNo()
    {
        return nowTurnPlayerNo;
    }

    /// <summary>
    /// 試合終了フラグを指定
    /// </summary>
    /// <param name="_value">If set to <c>true</c> value.</param>
    public void SetGameEndFlg(bool _value)
    {
        mGameEndFlg = _value;
    }

    /// <summary>
    /// 試合終了フラグを取得
    /// </summary>
    /// <returns><c>true</c>, if game end flg was gotten, <c>false</c> otherwise.</returns>
    public bool GetGameEndFlg()
    {
        return mGameEndFlg;
    }

    /// <summary>
    /// プレイヤーが移動すべきか指定
    /// </summary>
    /// <param name="_flg">If set to <c>true</c> flg.</param>
    public void SetEraserMoveFlg(int _playerNo, bool _flg)
    {
        isMove[_playerNo] = _flg;
    }

    /// <summary>
    /// プレイヤーが移動すべきか取得
    /// </summary>
    /// <returns><c>true</c>, if eraser move flg was gotted, <c>false</c> otherwise.</returns>
    public bool GetEraserMoveFlg(int _playerNo)
    {
        return isMove[_playerNo];
    }

    /// <summary>
    /// 消しゴムのステータス状態を待機状態に指定
    /// </summary>
    /// <param name="_eraserNo">Eraser no.</param>
    public void SetEraserStandBy(int _eraserNo)
    {
        // Acts on eraserObj[nowTurnPlayerNo]; the argument is not read.
        eraserObj[nowTurnPlayerNo].STATE_STANDBY();
    }

    /// <summary>
    /// 消しゴムのステータス状態を待機状態に指定しているかどうかを返す
    /// </summary>
    /// <returns><c>true</c> if this instance is eraser stand by the specified _eraserNo; otherwise, <c>false</c>.</returns>
    /// <param name="_eraserNo">消しゴム番号</param>
    public bool IsEraserStandBy(int _eraserNo)
    {
        // Reports standby for eraserObj[nowTurnPlayerNo]; the argument is not read.
        return eraserObj[nowTurnPlayerNo].IsStandby();
    }

    /// <summary>
    /// プレイヤーのゴール状態を指定
    /// </summary>
    public void SetGoalFlg(int _playerNo, bool _value)
    {
        isGoal[_playerNo] = _value;
    }

    /// <summary>
    /// ゴールしているかどうか
    /// </summary>
    /// <returns><c>true</c> if this instance is goal the specified _playerNo; otherwise, <c>false</c>.</returns>
    public bool IsGoal(int _playerNo)
    {
        return isGoal[_playerNo];
    }

    /// <summary>
    /// クリア時のカメラの位置を指定
    /// </summary>
    /// <param name="_pos">Position.</param>
    public void SetClearCameraPos(Vector3 _pos)
    {
        clearCameraPos = _pos;
    }

    /// <summary>
    /// リザルトを表示するのか取得するのか
    /// </summary>
    /// <returns><c>true</c>, if transition result was ised, <c>false</c> otherwise.</returns>
    public bool IsTransitionResult()
    {
        return isTransitionResult;
    }

    /// <summary>
    /// 消しゴムのジャンプ状態を指定
    /// </summary>
    /// <param name="_flg">If set to <c>true</c> flg.</param>
    public void SetJumpFlg(bool _flg)
    {
        this.isJump = _flg;
    }

    /// <summary>
    /// 消しゴムがジャンプしているかどうか
    /// </summary>
    /// <returns><c>true</c> if this instance is jump flg; otherwise, <c>false</c>.</returns>
    public bool IsJumpFlg()
    {
        return this.isJump;
    }

    //  --------------------------------------------------
    //  矢印ガイドを設定
    //  --------------------------------------------------
    public void PuckArrowSetting(Vector3 _pos)
    {
        //ワールド座標を投影の矢印表示用に変換
        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(_pos));

        eraserArrow.transform.position = CalcManager.mCalcVector3;
        // The scale shrinks as the field of view widens. When the field of view equals
        // Define.CAMERA_DEF_SIZE, it stays at the base scale.
        arrowDefScale = arrowDefScaleBuf / (stageCamera.fieldOfView / Define.CAMERA_DEF_SIZE);
    }

    /// <summary>
    /// ガイドラインを表示
    /// </summary>
    public void ShowGuideLine()
    {
        mGuideLineColorTime += Time.deltaTime;
        mGuideLineColor.a = 0.2f + Mathf.Abs(Mathf.Cos(mGuideLineColorTime * 2f)) * 0.6f;
        mGuideLineColor.a = 0;

        mGuideLineStartPos = eraserObj[nowTurnPlayerNo].transform.position;
        mGuideLineStartPos.y += 0.05f;

        // The drag angle from the touch-down point to the current touch is turned into an x/z unit
        // direction. It is then negated so it points along the shot, opposite the pull.
        CalcManager.mCalcVector3.y = Mathf.Atan2(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).y - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).y, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MOVE).x - SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).x);
        CalcManager.mCalcVector3.x = Mathf.Cos(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.z = Mathf.Sin(CalcManager.mCalcVector3.y);
        CalcManager.mCalcVector3.y = 0f;
        CalcManager.mCalcVector3 *= -1f;

        // The eraser and a probe point GUIDE_LINE_CHECK_LENGTH ahead are both projected onto the
        // overlay. The arrow is rotated about z to the screen angle between them plus 90 degrees.
        mEraserScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(eraserObj[nowTurnPlayerNo].transform.position));
        mGuideHitScreenPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(mGuideLineStartPos + CalcManager.mCalcVector3 * GUIDE_LINE_CHECK_LENGTH));
        eraserArrow.transform.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(mEraserScreenPos.y - mGuideHitScreenPos.y, mEraserScreenPos.x - mGuideHitScreenPos.x) + 90f);
    }

    //  --------------------------------------------------
    //  消しゴムのタッチ処理の処理を行う
    //  --------------------------------------------------
    private void TouchEraser()
    {
        // Repositions the arrow over the eraser on every standby frame.
        PuckArrowSetting(eraserObj[nowTurnPlayerNo].transform.position);

        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN))
        {
            isTouch = true;
            // Only a touch-down sets the first position. The current position below is refreshed
            // on every call, and GetEraserRot reads both.
            mFirstTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX);
        }

        mNowTouchPos = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX);

        // Preview rotation runs only for player 0, or for player 1 with sub character 0 or 5. It
        // uses the same velocity formula as the shot and turns the eraser from +z toward the
        // launch direction.
        if (nowTurnPlayerNo == 0 || (nowTurnPlayerNo == 1 && stageManager.GetSubCharacterNo() == 0) || (nowTurnPlayerNo == 1 && stageManager.GetSubCharacterNo() == 5))
        {
            if (eraserArrow.gameObject.activeSelf)
            {
                //現在のゲームで消しゴムの矢印を動かすようにする
                CalcManager.mCalcVector3 = SingletonCustom<TouchManager>.Instance.MoveDir(0);
                CalcManager.mCalcVector3 *= Mathf.Pow(SingletonCustom<TouchManager>.Instance.MoveLength() > ERASER_SPEED ? ERASER_SPEED : SingletonCustom<TouchManager>.Instance.MoveLength(), 2f);
                CalcManager.mCalcVector3 *= -ERASER_OFFSET_SPEED;
                CalcManager.mCalcVector3.z = CalcManager.mCalcVector3.y;
                CalcManager.mCalcVector3.y = 0f;
                eraserObj[nowTurnPlayerNo].transform.localRotation = Quaternion.FromToRotation(new Vector3(0f, 0f, 0.00001f), CalcManager.mCalcVector3);/*90度傾けた状態で設置*/
            }
        }
    }

    //  --------------------------------------------------
    //  消しゴムの段階手他エフェクトを削除させる
    //  --------------------------------------------------
    public System.Collections.IEnumerator DestroyEraserEffect(float _waitTime = 0)
    {
        // A coroutine, so it must be run through StartCoroutine. It waits, then tells each eraser
        // to destroy its effects.
        yield return new WaitForSeconds(_waitTime);
        for (int i = 0; i < eraserObj.Length; i++)
        {
            eraserObj[i].DestroyEffect();
        }
    }

    float GetEraserRot()
    {
        Vector3 v, p;
        // v is the drag direction (first touch minus current touch), and p points from the current
        // touch to the eraser's overlay position. Update multiplies their cross product from
        // CalcManager.Vec2Cross by -ERASER_ROT and clamps the result.
        Vector3 c = mFirstTouchPos - mNowTouchPos;
        v = c.normalized;
        c = (SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().camera.ScreenToWorldPoint(stageCamera.WorldToScreenPoint(eraserObj[nowTurnPlayerNo].gameObject.transform.position)) - mNowTouchPos);
        p = c.normalized;

        //ベクトルの外積を求める
        CalcManager.mCalcFloat = (float)CalcManager.Vec2Cross(v, p);
        return CalcManager.mCalcFloat;
    }

    public void SetNowDistance(int _value)
    {
        // Shows the magnitude with a cm suffix, so -35 displays as 35cm.
        nowDistanceText.text = Mathf.Abs(_value).ToString() + "cm";
    }

    ///ポーズを解除するときの処理を行う
    public void ResumePause()
    {
        // Delegates to the scene manager.
        sceneGoEraser.ResumePause();
    }

    /// <summary>
    /// 現在の試合時間を獲得
    /// </summary>
    /// <returns>The now time.</returns>
    public string GetNowTime()
    {
        // The match time text comes from the scene manager.
        return sceneGoEraser.GetNowTime();
    }

    /// <summary>
    /// 消しゴムが動いた距離を取得
    /// </summary>
    public int GetMovementDistance()
    {
        // Refreshed on every active Update frame from the acting eraser's z.
        return movementDistance;
    }

    /// <summary>
    /// 消しゴムの現在座標を保管するかを指定
    /// </summary>
    void SaveObj(bool _flg)
    {
        // Only Update calls this: false each frame, true when a shot fires.
        isSaveObj = _flg;
    }

    /// <summary>
    /// 消しゴムの現在座標を保管するかを指定を取得
    /// </summary>
    /// <returns><c>true</c> if this instance is save object; otherwise, <c>false</c>.</returns>
    public bool IsSaveObj()
    {
        // True only between a shot and the next active Update frame.
        return isSaveObj;
    }
}
