/*
 * Runs one timed stage of this mode as a state machine. Init sets up ads, audio and the stopwatch,
 * then queues stage creation; play moves through the start animation and a loop that shows the
 * elapsed time and waits for the player manager's end flag, then either offers one continue
 * through a video ad or goes to the result. The offset stopwatch keeps a single play time across
 * pause, resume and continue, and that value feeds the on-screen time, the ranking upload and
 * GetStopWatchTime. Dialog buttons, Invoke and iTween reach methods here by their name strings, so
 * renaming those methods breaks those calls. PlayerPrefs keys hold the continue-used flag and the
 * restart flag.
 */
using System.Collections;

using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Wraps a Stopwatch and adds a fixed TimeSpan to its reading, so a count can resume from an
/// earlier total; with a 30 s offset, five running seconds read as 35 s.
/// </summary>
public class StopWatchWithOffset
{
	private System.Diagnostics.Stopwatch _stopwatch;
	private TimeSpan _offsetTimeSpan;

	/// <summary>
	/// Initializes a new instance of the <see cref="StopWatchWithOffset"/> class.
	/// </summary>
	/// <param name="offsetElapsedTimeSpan">Elapsed time span offset.</param>
	public StopWatchWithOffset(TimeSpan offsetElapsedTimeSpan)
	{
		this._offsetTimeSpan = offsetElapsedTimeSpan;
		this._stopwatch = new System.Diagnostics.Stopwatch();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		this._stopwatch.Start();
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop()
	{
		this._stopwatch.Stop();
	}

	/// <summary>
	/// Gets or sets the elapsed time span.
	/// </summary>
	/// <value>The elapsed time span.</value>
	public TimeSpan ElapsedTimeSpan
	{
		// The getter adds the measured time to the offset. The setter replaces only the offset and
		// leaves the running measure alone, so setting 10 s while 5 s has been measured reads 15
		// s.
		get { return this._stopwatch.Elapsed + this._offsetTimeSpan; }
		set { this._offsetTimeSpan = value; }
	}
}

public class Scene_GoEraser : StateBaseClass
{

    // 今何の報酬を受け取ってるかの判別に使う
    enum REWARD_RULER_NO
    {
        EASY = 14,
        NORMAL = 15,
        HARD = 16,
    }

    enum RetryType
    {
        HEART,	// ライフ
        POINT	// ポイント
    }

    /// <summary>
    /// Key for the restart flag, stored as 1 or 0; SetChallengeStartFlg writes it and
    /// IsChallengeStartFlg reads it with a default of 0, which means false.
    /// </summary>
    public const string GO_ERASER_RESTART_FLG = "GO_ERASER_RESTART_FLG";

    /// <summary>サーバー通信待機中の最低経過時間</summary>
    private const float MIN_CONNECTING_TIME = 2;
    /// <summary>現在時間テキスト座標(挑戦モード)</summary>
    private const float NOWTIME_POS_CHALLENGE = 478f;
    /// <summary>現在時間テキスト座標(エンドレス)</summary>
    private const float NOWTIME_POS_NOT_CHALLENGE = 582f;

    [Header("ステージカメラ")] [SerializeField]
    private Camera stageCamera = null;

    /// <summary>
    /// Prefab loaded once from Resources; the field below holds its single instance, which is
    /// created on first use and reused on later starts.
    /// </summary>
    private GoEraserStart startDirectionPref = null;    //ゲーム開始演出
    private GoEraserStart startDirection = null;    //ゲーム開始演出

    /// <summary>
    /// Set once the player manager reports the end of the game. It blocks the menu button, Escape
    /// and the screenshot button, and ContinueVideoAd clears it again.
    /// </summary>
    private bool mGameEndFlg = false;

    public tk2dButtonController mPauseBtn;

	/// <summary>
	/// Allocated in Init at the current screen size and passed by ref to every capture, so one
	/// texture is reused for all shots.
	/// </summary>
	private Texture2D mScreenShotTex = null;

    public static bool mEndlessFlg;   // エンドレスかどうか

    public GoEraserStageManager stageManager;

    public GameObject screenObject;

    public GameObject mHelpObject;
    public GameObject mHelpFade;

    [SerializeField] private tk2dSpriteController fadeSprite;
    [SerializeField] private TextMesh bestTimeText;
    [SerializeField] private TextMesh nowTimeText;

    /// <summary>
    /// Created with a zero offset in Init; it runs only between StartStopWatch or ResumePause and a
    /// Stop call.
    /// </summary>
    private StopWatchWithOffset stopWatch;

    /// <summary>
    /// Lets ResumePause restart timing only after the run has really started; ContinueVideoAd
    /// clears it so StartStopWatch can start the watch again.
    /// </summary>
    private bool isStartStopwatch = false;

    [SerializeField] private GameObject nowTimeObject;

    /// <summary>
    /// Update counts the interval down with unscaled time, so the limit text refreshes about once
    /// per second even when the time scale changes.
    /// </summary>
    private const float STAGE_LIMIT_TIME_UPDATE_INTERVAL = 1f;
    [SerializeField] private GameObject limitTimeObject;
    [SerializeField] private TextMesh limitTimeText;

    private RetryType retryType;

    /// <summary>
    /// 0 means the continue is still available in this scene; ContinueVideoAd sets 1, and
    /// TransitionResult offers the continue only while the value is 0.
    /// </summary>
    public static string PREF_CONTINUE_VIDEO_AD = "PREF_CONTINUE_VIDEO_AD";

    private float connectStartTime;

    private string[] stageLimitTimeStr;


    private string nowTimeStr = string.Empty;

    private float stageLimitTimeUpdateInterval;

    public static bool isNewRecord;

    [Header("UIアンカー")][SerializeField] private Transform UIAnchor = null;
    private GoEraserPauseMenuManager pauseMenu = null;
    [SerializeField] private OnlineAccessDialog accessDialog = null;

    /// <summary>
    /// Set true on every frame the idle StatePause runs; Init and ContinueVideoAd reset it.
    /// </summary>
    public static bool isShowResult;
    private bool isTransitionResult;
    /// <summary>
    /// Non-null once a result screen exists; IsShowResult depends on this.
    /// </summary>
    private GoEraserResultManager resultObj = null;

    /// <summary>
    /// SetState queues the first state, StateCreateStage. The HUD, pause button and limit time stay
    /// hidden until StateCheckGameEndInit shows them, and the limit text is filled once right away.
    /// </summary>
    public override void Init()
    {
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        AdManager.Instance.FelloActive(false);


		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(stageCamera);

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        SetState(StateCreateStage);

		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true);

        mGameEndFlg = false;

		mScreenShotTex = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);

		fadeSprite.gameObject.SetActive (false);
		fadeSprite.ColorA = 0f;

		// Reset on each scene load so every new run can offer the video continue once.
		PlayerPrefs.SetInt (PREF_CONTINUE_VIDEO_AD, 0);

		stopWatch = new StopWatchWithOffset(new TimeSpan());

		SingletonCustom<AudioManager>.Instance.SeStop (AudioManager.SE_INDEX.SCHOOL_CHIME);

        isShowResult = false;

        nowTimeObject.SetActive(false);

        mPauseBtn.gameObject.SetActive(false);
        limitTimeObject.SetActive(false);

        UpdateStageLimitTime();
    }

    void OnDisable()
    {
        // Drops pending delayed calls such as TransitionResult, DelayClearSe and DelayResult, so
        // they don't fire after the object is disabled.
        CancelInvoke();

        // The audio singleton is checked because it may already be gone while the scene is torn
        // down.
        if (SingletonCustom<AudioManager>.Instance != null)
        {
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ONLINE_WIN);
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.GAME_OVER);
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.GAME_CLEAR);
        }
    }

    /// <summary>
    /// Idle state that waits for dialogs or callbacks to pick the next state.
    /// </summary>
    void StatePause()
    {
        isShowResult = true;
    }

    public void ClickMenuButton()
    {
        // Presses are ignored after the game ends, before it starts, or while a network access,
        // fade or dialog is in progress.
        if (mGameEndFlg)
        {
            return;
        }

        if (!SingletonCustom<GoEraserPlayerManager>.Instance.GetGameStartFlg())
        {
            return;
        }

        if (!IsButtonActive())
        {
            return;
        }

        // Pausing stops the stopwatch, so paused time is not counted; ResumePause starts it again.
        SetPauseFlg(PAUSE_LEVEL.GAME);
        stopWatch.Stop();

        // The menu prefab is created once under UIAnchor; after that it is only shown or hidden.
        if (pauseMenu == null)
        {
            pauseMenu = Instantiate<GoEraserPauseMenuManager>(
                        (Resources.Load<GameObject>("PauseGoEraser") as GameObject).GetComponent<GoEraserPauseMenuManager>(),
                                                            UIAnchor.position, Quaternion.identity);
            pauseMenu.transform.parent = UIAnchor;
        }
        ShowPauseMenu(true);
    }

    /// <summary>
    /// ポーズメニューの表示の切替
    /// </summary>
    private void ShowPauseMenu(bool _flg)
    {
        if (pauseMenu != null)
        {
            pauseMenu.gameObject.SetActive(_flg);
        }
    }

    /// <summary>
    /// ポーズメニューが表示されているか
    /// </summary>
    private bool IsShowPauseMenu()
    {
        if (pauseMenu == null)
        {
            return false;
        }

        return pauseMenu.gameObject.activeSelf;
    }

    public void ResumePause()
    {
        if (isStartStopwatch)
        {
            stopWatch.Start();
        }
    }

    void Update()
    {
        base.Update();

		// Escape goes through the same path as the on-screen menu button.
		if (!mGameEndFlg && Input.GetKeyDown(KeyCode.Escape) && IsButtonActive())
        {
			ClickMenuButton();
		}

		stageLimitTimeUpdateInterval -= Time.unscaledDeltaTime;
		if (stageLimitTimeUpdateInterval <= 0f) {
			UpdateStageLimitTime ();
			stageLimitTimeUpdateInterval = STAGE_LIMIT_TIME_UPDATE_INTERVAL;
		}
    }

    void OnApplicationPause()
    {
        // Sending the app to the background opens the pause menu through the same guards.
        ClickMenuButton();
    }

    /// <summary>
    /// 初期化できるかチェック
    /// </summary>
    private void StateCreateStage()
    {

        // Builds the stage and makes the erasers appear, then moves to the start animation; its
        // init step runs once and its update step is polled.
        stageManager.CreateStage();

        SingletonCustom<GoEraserPlayerManager>.Instance.STATE_ERASER_APPER();

        SetState(StateStartDirectionInit, StateStartDirection);
        mIntervalTime = 0.8f;
    }

    /// <summary>
    /// ゲーム開始時に演出
    /// </summary>
    public void StateStartDirectionInit()
    {

        if (startDirection == null) {

            if (startDirectionPref == null) {
                startDirectionPref = (Resources.Load("GoEraserStartDirection") as GameObject).GetComponent<GoEraserStart>();
            }

            // The spawn position adds the prefab's own position to this object's, so the prefab's
            // offset is kept relative to the scene object.
            startDirection = (GoEraserStart)GameObject.Instantiate(startDirectionPref,
                                                                   transform.position + startDirectionPref.transform.position,
                                                                   Quaternion.identity);
            startDirection.transform.parent = transform;
        }

        startDirection.STATE_START();

    }

    /// <summary>
    /// ゲーム開始時に演出
    /// </summary>
    public void StateStartDirection()
    {
        // Polled each frame until the start animation reports that play can begin.
        if (startDirection.IsGameStart())
        {
            SetState(StateCheckGameEndInit, StateCheckGameEnd);
        }
    }

    /// <summary>
    /// ゲーム開始状態
    /// </summary>
    private void StateCheckGameEndInit()
    {
        // Also reached again through ContinueVideoAd, which shows the play HUD again after a
        // continue.
        SingletonCustom<GoEraserPlayerManager>.Instance.SetGameStartFlg(true);
        nowTimeObject.SetActive(true);
        mPauseBtn.gameObject.SetActive(true);

        limitTimeObject.SetActive(true);
    }

    /// <summary>
    /// ゲームの終了を待機状態
    /// </summary>
    private void StateCheckGameEnd() {

        // After more than one second in this state, the elapsed time is redrawn each frame as
        // mm:ss.ff; 75.456 s shows as "01:15.45". Hours are not shown, so 61 minutes shows as
        // "01".
        if (mStateTime > 1f)
        {
            SingletonCustom<GoEraserPlayerManager>.Instance.SetGameStartFlg(true);
            nowTimeText.text = new DateTime(0).Add(stopWatch.ElapsedTimeSpan).ToString("mm:ss.ff");
        }

        if (SingletonCustom<GoEraserPlayerManager>.Instance.GetGameEndFlg())
        {
            stopWatch.Stop();
            mGameEndFlg = true;

            // If either goal 0 or goal 1 is missed, the result path starts at once; a continue may
            // still be offered there.
            if (!SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) ||    // ゴール出来なかったなら即終了
                !SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))
            {
                mIntervalTime = 2.0f;
                TransitionResult();
            }
            else
            {
                // ゴールでできたら終了
                Invoke(((Action)DelayClearSe).Method.Name, 0.6f);
                Invoke(((Action)TransitionResult).Method.Name, 5.0f);

                // リザルト遷移のチェック
                SetState(StateResultCheck);
            }
        }
    }

    /// <summary>
    /// リザルトに遷移するかチェック
    /// </summary>
    private void StateResultCheck()
    {
        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsTransitionResult())
        {
            // リザルト遷移
            CancelInvoke(((Action)TransitionResult).Method.Name);
            TransitionResult();
        }
    }

    private void TransitionResult()
    {
        // If a goal was missed and the continue is unused, the scene idles and the video dialog
        // opens after one second when a network is reachable; when offline it goes straight to the
        // result. Clears, and runs that already used the continue, go to the result.
        if (PlayerPrefs.GetInt(PREF_CONTINUE_VIDEO_AD) == 0)
        {
            if(!SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) ||    // ゴール出来なかったならコンティニュー出来る
                !SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))
            {
                SetState(StatePause);
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Invoke("ShowContinueVideoAdDialog", 1f);
                }
                else
                {
                    SetState(StateResultInit, StateResult);
                }
            }
            else if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) &&    // 両方クリアしてるならたまたま両方達成して
                SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))           // ビデオ広告を見ていなかったらリザルトに行く
            {
                SetState(StateResultInit, StateResult);
            }
        }
        else
        {
            SetState(StateResultInit, StateResult);
        }
    }

    // ゲームクリアsetを少し待ってから鳴らす
    private void DelayClearSe()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR);
    }

    /// <summary>
    /// ビデオ広告を見てコンティニューするかのダイアログ
    /// </summary>
    private void ShowContinueVideoAdDialog()
    {
        // Buttons map by index to targets and method names: "はい" calls PlayVideoAdContinue on this
        // object, and "いいえ" calls NoContinue.
        SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
            "動画を見て" + System.Environment.NewLine+"コンティニューしますか？",
            new GameObject[] { gameObject, gameObject },
            new string[] { "PlayVideoAdContinue", "NoContinue" },
            new string[] { "はい", "いいえ" }, -1, false, 0.3f);
    }

    /// <summary>
    /// ビデオ広告再生
    /// </summary>
    private void PlayVideoAdContinue()
    {
        // Being offline or having no ad ready both open the failure dialog, whose button calls
        // FailedVideoAd and leads to the result.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // ビデオ広告の受信出来てるかチェック
            if (AdManager.Instance.IsCanPlayVideAd())
            {
                AdManager.Instance.PlayVideoAd(true, CallBackCompleteVideoAdContinue);
            }
            else
            {
                Tk2dDialogManager.Instance.OpenDialog("通信に失敗しました", gameObject, "FailedVideoAd", -1, false, 1.0f);
            }
        }
        else
        {
            Tk2dDialogManager.Instance.OpenDialog("通信に失敗しました", gameObject, "FailedVideoAd", -1, false, 1.0f);
        }
    }

    /// <summary>
    /// ビデオ広告再生成功時のコールバック
    /// </summary>
    private void CallBackCompleteVideoAdContinue()
    {
        ContinueVideoAd();
    }

    /// <summary>
    /// ビデオ広告送信失敗時(リトライ含む)
    /// </summary>
    private void FailedVideoAd()
    {
        SetState(StateResultInit, StateResult);
    }

    /// <summary>
    /// いいえを押したらリザルト画面
    /// </summary>
    private void NoContinue()
    {
        // The result is shown 0.6 s after the dialog is declined.
        Invoke("DelayResult", 0.6f);
    }

    private void DelayResult()
    {
        SetState(StateResultInit, StateResult);
    }

    /// <summary>
    /// リザルトの初期化
    /// </summary>
    private void StateResultInit()
    {
        // Fixes the final time string from the stopwatch and hides the pause menu so that
        // StateResult can go on.
        nowTimeStr = new DateTime(0).Add(stopWatch.ElapsedTimeSpan).ToString("mm:ss.ff");

        ShowPauseMenu(false);
    }

    // リザルト
    private void StateResult()
    {
        // Runs once and always ends in StatePause. If the pause menu is still visible, no result
        // is shown.
        if (!IsShowPauseMenu())
        {
            isNewRecord = false;
            if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) &&
                SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))
            {
                // The best-score check compares the text currently shown in nowTimeText, not
                // nowTimeStr.
                isNewRecord = SingletonCustom<NiftyNetwork>.Instance.IsBestScore(nowTimeText.text);

                if (isNewRecord)
                {
                    SendScoreRanking();
                }
                else
                {
                    ShowResult();
                }
            }
            else
            {
                ShowResult();
            }

            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_00);
        }

        SetState(StatePause);
    }

    /// <summary>
    /// リザルト結果画面を表示
    /// </summary>
    private void ShowResult()
    {
        // Each call makes a new result instance under UIAnchor at its local origin; the win or
        // game-over sound depends on whether both goals were reached.
        resultObj = Instantiate<GoEraserResultManager>((Resources.Load<GameObject>("GoEraserResult") as GameObject).GetComponent<GoEraserResultManager>(),
            Vector3.zero, Quaternion.identity);
        resultObj.transform.parent = UIAnchor;
        resultObj.transform.localPosition = Vector3.zero;

        SetState(StatePause);

        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) &&
            SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))
        {
            // 両方ゴール出来たら勝利
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_OVER);
        }
    }

    /// <summary>
    /// ランキング送信
    /// </summary>
    private void SendScoreRanking()
    {
        // Sends the elapsed time as mm:ss.ff with the user name and sub-character number. FALSE
        // opens a retry dialog whose "はい" calls this method again and whose "いいえ" shows the
        // result. SUCCESS and CHANGE_DAY open a one-button dialog that leads to
        // CompleteCloseScoreDialog; any other result only restores the banner.
        DateTime dt = new DateTime(0).Add(stopWatch.ElapsedTimeSpan);
        SingletonCustom<NiftyNetwork>.Instance.CallSendChallengeRank(GameSaveData.GetKeshigomukunUserName(), dt.ToString("mm:ss.ff"), stageManager.GetSubCharacterNo(),
        (NiftyNetwork.ReturnData _data) => {

            if (_data.result == NiftyNetwork.RESULT.FALSE) {
                Debug.Log("通信失敗");
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "スコアを再送信しますか?",
                                                       new GameObject[] { gameObject, gameObject },
                                                       new string[] { ((Action)SendScoreRanking).Method.Name, ((Action)NoSendScore).Method.Name },
                                                       new string[] { "はい", "いいえ" }, -1, false, 0.3f); // 「はい」「いいえ」
				AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
                return;
            }

            if (_data.result == NiftyNetwork.RESULT.SUCCESS) {
                Debug.Log("通信成功");
                Tk2dDialogManager.Instance.OpenDialog("新記録達成！" + System.Environment.NewLine + "スコアを送信しました！",
                                                       gameObject, "CompleteCloseScoreDialog", -1, true, 1f);
            } else if (_data.result == NiftyNetwork.RESULT.CHANGE_DAY) {
				Debug.Log("日付変更");
                Tk2dDialogManager.Instance.OpenDialog("今日のステージが" + System.Environment.NewLine + "終了しましたので" + System.Environment.NewLine + "スコアを送信でき" + System.Environment.NewLine + "ませんでした",
                                                       gameObject, "CompleteCloseScoreDialog", -1, true, 1f);
            }
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        });

        // Runs right after the request starts, so the bottom banner stays hidden until the
        // callback shows it again.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
    }

    /// <summary>
    /// スコア送信ダイアログを閉じて少ししてリザルト表示
    /// </summary>
    private void CompleteCloseScoreDialog()
    {
        // The result appears half a second after the score dialog closes.
        Invoke(((Action)ShowResult).Method.Name, 0.5f);
    }

    /// <summary>
    /// スコアを送信しない時
    /// </summary>
    private void NoSendScore()
    {
        ShowResult();
    }

    public void SetNowTime(string _time) {
        // StateResultInit also writes this field, so the later write wins.
        nowTimeStr = _time;
    }
    
    public string GetNowTime() {
        return nowTimeStr;
    }

    /// <summary>
    /// リトライボタンを押した時
    /// </summary>
    public void ClickRetryButton()
    {
        RetryStage();
    }

    private void PlayVideoAdChallenge()
    {
    }

    private void CallBackCompleteVideoAdRetry()
    {
    }

    /// <summary>
    /// タイトルに戻る
    /// </summary>
    private void ReturnTitle()
    {
        StartCoroutine(_ReturnTitle());
    }

    /// <summary>
    /// ダイアログを閉じてからタイトルに戻る
    /// </summary>
    private IEnumerator _ReturnTitle()
    {
        // Checks once per frame and changes scene only after every dialog has closed.
        while (Tk2dDialogManager.Instance.IsOpenDialog())
        {
            yield return null;
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
    /// ステージリトライを待ってからステージリトライ
    /// </summary>
    private IEnumerator _StageRetry()
    {
        // The do-while yields at least one frame, then keeps waiting until MIN_CONNECTING_TIME
        // real seconds have passed since connectStartTime.
        do {
            yield return null;
        }
        while (Time.realtimeSinceStartup - connectStartTime <= MIN_CONNECTING_TIME);

        RetryStage();
    }

    /// <summary>
    /// ステージリトライ
    /// </summary>
    private void RetryStage(float _loadingDelay = 0)
    {
        // Reloads this mode's scene with a fade, plays the OK sound and stops the chime.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
    }

    private void UpdateStageLimitTime () {
        // The four label pieces are split once and indexed 0 to 3 around the hours, minutes and
        // seconds.
        if (stageLimitTimeStr == null || stageLimitTimeStr.Length == 0) {
            // ステージ制限時間以下、静的なもの
            // (0) 残り？
            // (1) 時間表示
            // (2) 分表示
            // (3) 秒表示
            stageLimitTimeStr = "|時間|分|秒".Split ('|');
        }

        // Each part is padded to two digits, so 1 h 5 m 9 s left reads 01, 05 and 09.
        // TimeSpan.Hours is only the hours component, so whole days are not shown.
        limitTimeText.text =
            stageLimitTimeStr [0] +
            SingletonCustom<NiftyNetwork>.Instance.GetTimeLeft ().Hours.ToString ("D2") +
            stageLimitTimeStr [1] +
            SingletonCustom<NiftyNetwork>.Instance.GetTimeLeft ().Minutes.ToString ("D2") +
            stageLimitTimeStr [2] +
            SingletonCustom<NiftyNetwork>.Instance.GetTimeLeft ().Seconds.ToString ("D2") +
            stageLimitTimeStr [3];
    }

    public void StartStopWatch()
    {
        // Repeated calls do nothing until ContinueVideoAd clears the flag.
        if (!isStartStopwatch)
        {
            stopWatch.Start();
            isStartStopwatch = true;
        }
    }

    public void StopTime()
    {
        stopWatch.Stop();
    }

    /// <summary>
    /// 現在の挑戦モードでクリアするまでにかかっている秒数を取得
    /// </summary>
    public double GetStopWatchTime()
    {
        // Truncated to two decimals, so 12.349 s gives 12.34.
        return ToRoundDown(stopWatch.ElapsedTimeSpan.TotalSeconds, 2);
    }

    /// <summary>
    /// ビデオ広告視聴後にゲームを再開
    /// </summary>
    private void ContinueVideoAd()
    {
        // Clears both end flags, returns to the play states and makes the erasers reappear. The
        // stopwatch was only stopped, so its total carries on when timing starts again. The
        // continue is marked as used, so the next end goes to the result.
        mGameEndFlg = false;
        SingletonCustom<GoEraserPlayerManager>.Instance.SetGameEndFlg(false);
        SetState(StateCheckGameEndInit, StateCheckGameEnd);
        SingletonCustom<GoEraserPlayerManager>.Instance.STATE_CONTINUE_ERASER_APPEAR();
        isStartStopwatch = false;

        PlayerPrefs.SetInt(PREF_CONTINUE_VIDEO_AD, 1);

        isShowResult = false;
    }

    /// <summary>
    /// フェードイン開始
    /// </summary>
    private void StateFadeIn()
    {
		fadeSprite.gameObject.SetActive (true);
		// Tweens alpha from 0 to 1 over 0.5 s, and iTween calls SetValueFade by name on each step.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.5f, "onupdate", "SetValueFade"));
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    private void StateFadeOut()
    {
        // Runs one result pass, then fades alpha from 1 to 0; OnCompleteFade hides the sprite at
        // the end.
        StateResult();
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "SetValueFade", "oncomplete", "OnCompleteFade", "oncompletetarget", gameObject));
    }

	private void SetValueFade(float _alpha) {
		fadeSprite.ColorA = _alpha;
	}

	private void OnCompleteFade() {
		fadeSprite.gameObject.SetActive (false);
	}

    public static int GetEndlessStageNum()
    {
        return GameSaveData.LoadEndlessNowData();
    }

    public bool IsChallengeStartFlg() {
        // Any stored non-zero value counts as true.
        return Convert.ToBoolean (PlayerPrefs.GetInt (GO_ERASER_RESTART_FLG, 0));
    }

    public static void SetChallengeStartFlg(bool _flg) {
        if (_flg) {
            PlayerPrefs.SetInt (GO_ERASER_RESTART_FLG, 1);
        } else {
            PlayerPrefs.SetInt(GO_ERASER_RESTART_FLG, 0);
        }
        // Save writes the preferences at once instead of waiting for the app to quit.
        PlayerPrefs.Save ();
    }

    public void SetNewRecordFlg(bool _value)
    {
        isNewRecord = _value;
    }

    public bool IsNewRecord()
    {
        return isNewRecord;
    }

    /// <summary>
    /// ボタンが押せる状態か
    /// </summary>
    private bool IsButtonActive()
    {
        // Buttons work only when no network access, scene fade or dialog is active.
        return (!SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() &&
                !SingletonCustom<SceneManager>.Instance.GetFadeFlg() &&
                !SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
    }

    // キャプチャ
    public void ClickScreenShotButton () {

        if (!SingletonCustom<GoEraserPlayerManager>.Instance.GetGameStartFlg())
        {
            return;
        }

        if (mGameEndFlg) {
            return;
        }

        if (!IsButtonActive()) {
            return;
        }

        // Pauses before the capture; the coroutine ends through ClickMenuButton, which checks the
        // guards again and stops the stopwatch.
        SetPauseFlg(PAUSE_LEVEL.GAME);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        StartCoroutine(ScreenShot());
    }

    private IEnumerator ScreenShot()
    {
        // Reading the screen is only valid after the frame has finished rendering.
        yield return new WaitForEndOfFrame ();	// フレームの終了を待つ必要がある

		// Fills the shared texture and returns the path that is later handed back for display.
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

		yield return new WaitForEndOfFrame();

		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);

		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);

        ClickMenuButton();
    }

    public void ClickResultScreenShotButton()
    {
    }

    private IEnumerator ScreenShotResult()
    {
        // Same capture as ScreenShot, but it does not open the pause menu afterwards.
        yield return new WaitForEndOfFrame();   // フレームの終了を待つ必要がある

        string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

        yield return new WaitForEndOfFrame();

        SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);

        SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
    }

    private IEnumerator ScreenShotTwitter()
    {
        yield return new WaitForEndOfFrame();   // フレームの終了を待つ必要がある

        // Captures the screen and stores its path in the same way as the other capture routines.
        string screenShotPath = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");

        yield return new WaitForEndOfFrame();

        SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(screenShotPath);

        if (Define.IsEnglishLanguage ()) {
        }
    }

    public void ClickTwitterButton()
    {
    }

    double ToRoundDown(double dValue, int iDigits)
    {
        // Truncates toward zero at iDigits decimals: (2.567, 2) gives floor(256.7) / 100 = 2.56,
        // and -2.567 gives ceiling(-256.7) / 100 = -2.56.
        double dCoef = System.Math.Pow(10, iDigits);
        return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
            System.Math.Ceiling(dValue * dCoef) / dCoef;
    }

    /// <summary>
    /// ステージクリアのリザルト結果が表示されているか
    /// </summary>
    public bool IsShowResult()
    {
        return (resultObj != null);
    }

    //デバック用
    public void ClickDebugOpenCharaButton(){
        // The inclusive bound unlocks six indices, 0 through 5.
        for (int i = 0; i <= 5; ++i) {
            GameSaveData.UnlockSubCharaEraser (i);
        }

    }

}
