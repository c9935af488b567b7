/*
 * Runs the title screen: it plays a looping eraser-clash animation, keeps sound and button state
 * in step with saved settings, and sends button taps to game modes, help dialogs, store pages or
 * outside links. Init does one-time setup, and Resume resets positions, tweens, ads and counters
 * each time the screen is shown. The animation is a chain of iTween moves, and each move's
 * completion callback starts the next, so stopping the tweens in OnDisable ends the loop. Every
 * button except the VR confirm returns early while a scene fade is running. PlayerPrefs holds the
 * cross-session state: first-visit help flags, rotating display counters and the mode flags read
 * by later scenes.
 */
using UnityEngine;
using System.Collections;

public class Scene_Title : StateBaseClass
{
    enum TITLE_ERASER_TYPE
    {
        GREEN,
        RED,
        BIG
    }
    public float ERASER_ANIM_INTERVAL = 1.0f;
    public float ERASER_FIRST_INTERVAL = 1.0f;
    public float MOVE_TIME = 1.0f;
	public float CLASH_TIME = 1.0f;
	public float DELAY_TIME = 1.0f;
	public float ROT_ANGLE = 360.0f;
	public float LIGHT_EXPAND_TIME = 1.0f;
	public float LIGHT_REDUCE_TIME = 1.0f;
    public int BIGERASER_APPER_PROBABILITY = 30;
    private const int EVENT_PRESENT_POINT = 3000;

    private int[] eraserAnimDir = new int[4]
    {
        0,
        1,
        0,
        1
    };

    /// <summary>
    /// Resume moves eraserSprite[i] back to eraserDefPos[i], so the two arrays must stay in the
    /// same order and eraserSprite must have no more than four entries.
    /// </summary>
    public Vector3[] eraserDefPos = new Vector3[4]
    { 
        new Vector3(-100, -660, -7),
        new Vector3(194, -494, -4),
        new Vector3(-160, -530, -6),
        new Vector3(131, -365, -3),
    };

    /// <summary>
    /// The animation addresses indices 0 to 3 directly. Sprites 0 and 1 strike each other, and so
    /// do sprites 2 and 3.
    /// </summary>
    public GameObject[] eraserSprite;
    /// <summary>
    /// Effect 0 flashes for the 0/1 pair and effect 1 for the 2/3 pair. Only CompleteHitEffect0 and
    /// CompleteHitEffect1 exist to hide them.
    /// </summary>
    public GameObject[] eraserHitEffect;

    public GameObject mEraserMoveAnchor;
    public GameObject mEraserFlipAnchor;

    float mEraserAnimInterval;
    TITLE_ERASER_TYPE mEraserCrashType;

    Vector3 mBackEraserDefPos;
    Vector3 mFrontEraserDefPos;
    Quaternion mEraserDefRot;

    public NumberSpriteManager mEndlessData;
    public tk2dButtonController mSoundButton;
    public GameObject mContinueAnchor;
    public NumberSpriteManager mPointdata;

    /// <summary>
    /// Stays false until the first Resume finishes, so the interstitial is skipped on the first
    /// showing and shown on every later one.
    /// </summary>
    private bool mStartFlg;

    [SerializeField] private GameObject eventDialogObj;
    [SerializeField] private tk2dSpriteController gachaExclamationIcon;

    /// <summary>
    /// Modulus for the school series check counter. With 5, the indicator appears when the stored
    /// count is 0: on the 1st, 6th, 11th showing, and so on.
    /// </summary>
    private const int SHOW_EXCLAMATION_COUNT_NUM = 5;
    
    // 学校シリーズボタン揺れ戻し用
    [SerializeField] private tk2dButton schoolSeriesButton;

    // 学校シリーズボタン回転用変数
    private Vector3 schoolSeriesButtonDefoRot;

	/// <summary>
	/// showAppIconNo is picked once in Init and read by both SettingShowAppIcon and
	/// ClickAppIconButton, so the icon shown and the link opened always match.
	/// </summary>
	[Header("アプリアイコン")]
	// URLを開く
	[SerializeField] tk2dButtonController appIcon;

	// 誘導を開く番号
	int showAppIconNo = 0;

	[Header("学校シリーズチェック")]
    // 学校シリーズボタンの表示回数
    [SerializeField] private tk2dSpriteController schoolSeriesCheck;

    [SerializeField] private GameObject inviteButton;
    [SerializeField] private Ranking ranking;
    [SerializeField] private RankingEntryManager rankingEntryManager;

    [Header("VRダイアログ")]
    [SerializeField] private VrHelpDialog vrInfoDialogObj;

    private string PREF_FIRST_ANNIVERSARY_POINT_FLG = "PREF_FIRST_ANNIVERSARY_POINT_FLG";
    private string PREF_TWO_MILLION_FLG = "PREF_TWO_MILLION_FLG";
    private string PREF_CUSTOM_5000 = "PREF_CUSTOM_5000";
    private string PREF_CUSTOM_THOUSAND_2000 = "PREF_CUSTOM_THOUSAND_2000";
    private string PREF_TWO_POINT_FIVE_MILLION_FLG = "PREF_TWO_POINT_FIVE_MILLION_FLG";
    private string PREF_CHRISTMAS_PRESENT_2016 = "PREF_CHRISTMAS_PRESENT_2016";
    private string PREF_CHRISTMAS_PRESENT_2016_SECOND = "PREF_CHRISTMAS_PRESENT_2016_SECOND";
    private string PREF_LARGE_UPDATE_2017 = "PREF_LARGE_UPDATE_2017";
    private string PREF_GACHA_EXCLAMATION_COUNT = "PREF_GACHA_EXCLAMATION_COUNT";
    /// <summary>
    /// Both keys are wrap-around counters advanced in Resume. DROP_ERASER_HOT_CNT cycles 0,1,2,3
    /// and is not read in this class.
    /// </summary>
    private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";
    private string DROP_ERASER_HOT_CNT = "DROP_ERASER_HOT_CNT";

    // 初期化
    override public void Init()
    {
        // Init also records the school series button's starting angle before any shake runs,
        // because Resume and SchoolSeriesButtonShakeEnd restore exactly this value.
        AdManager.Instance.ShowiMobileTextPopUp(0);

        // 学校シリーズボタンの回転用に角度を取っておく
        schoolSeriesButtonDefoRot = schoolSeriesButton.transform.localEulerAngles;
        GameSaveData.UnlockSubCharaEraser(0);

		SettingShowAppIcon ();
    }
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the result is 0, 1 or 2 and one of
	/// the three cases always matches.
	/// </summary>
	void SettingShowAppIcon(){
		showAppIconNo = UnityEngine.Random.Range (0, 3);
		switch (showAppIconNo) {
		case 0:
			appIcon.TextureName = "btn_DropEraser";
			break;
		case 1:
			appIcon.TextureName = "btn_DodgeballOnDesk";
			break;
		case 2:
			appIcon.TextureName = "btn_KyudoOnDesk";
			break;
		}
	}
	/// <summary>
	/// Uses the same 0–2 numbering as SettingShowAppIcon. Any other value falls through and opens
	/// nothing.
	/// </summary>
	void OpenAppIcon(int _no){
		switch (_no) {
		case 0:
			Application.OpenURL(AdManager.Instance.AppURL((int)AdManager.URL_NUM.DROP));
			break;
		case 1:
			Application.OpenURL(AdManager.Instance.AppURL((int)AdManager.URL_NUM.DODGEBALL));
			break;
		case 2:
			Application.OpenURL(AdManager.Instance.AppURL((int)AdManager.URL_NUM.KYUDO));
			break;
		}
	}
    /// ログインボーナスウインドウが閉じたらコールバックするメソッド
    private void CallBackRoginBonusClose()
    {

    }

	// 再度処理
	override public void Resume()
    {
        // The sound button image follows the SE flag only. BGM is stopped in both branches so the
        // title track is never stacked on a track that is already playing.
        if(false == SingletonCustom<AudioManager>.Instance.GetSeFlg())
        {
            mSoundButton.TextureName = "btn_title_sound_off";
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        }
        else
        {
            mSoundButton.TextureName = "btn_title_sound_on";
            // Stopping first means the title BGM restarts from the beginning, with the given fade
            // arguments, each time the screen resumes.
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f);
        }

        // Snaps the erasers back to their defaults. Each tween target is computed from the current
        // position, so leftover offsets from an interrupted cycle would otherwise carry into the
        // new loop.
        for (int i = 0; i < eraserSprite.Length; ++i)
        {
            eraserSprite[i].transform.localPosition = eraserDefPos[i];
        }

        // Hit effects start at zero scale so they stay hidden until PlayHitEffect sets them to
        // full size.
        for (int i = 0; i < eraserHitEffect.Length; ++i )
        {
            eraserHitEffect[i].transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        }

        // Must run after the position reset above, because the first attack targets are taken from
        // the positions at call time.
        EraserAnimation();

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        mContinueAnchor.SetActive(false);

		// Reads the flag before setting it, so only showings after the first request an
		// interstitial, with the percentage value set first.
		if (mStartFlg)
        {
			AdManager.Instance.iMobileSetPercentage(40);
			AdManager.Instance.ShowInterstitial (0);
        }
		mStartFlg = true;

        PlayerPrefs.SetInt("DEFINE_BATTLE", 0);

        // 学校シリーズボタンの回転用
        iTween.Stop(schoolSeriesButton.gameObject);
        schoolSeriesButton.transform.localEulerAngles = schoolSeriesButtonDefoRot;
        iTween.ShakeRotation(schoolSeriesButton.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                        iTween.PARAM_LIST.Z, 5.0f,
                                                                        iTween.PARAM_LIST.TIME, 1.0f,
                                                                        iTween.PARAM_LIST.DELAY, 3.0f,
                                                                        iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop,
                                                                        iTween.PARAM_LIST.CALL_END_METHOD, "SchoolSeriesButtonShakeEnd",
                                                                        iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject));

        // 学校シリーズボタンの表示チェック
        schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);

        // 学校シリーズボタンの表示チェックのカウンタ
        PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0)+1) % SHOW_EXCLAMATION_COUNT_NUM);

        // 落として消しゴムの相関図を表示するカウント
        PlayerPrefs.SetInt(DROP_ERASER_HOT_CNT, (PlayerPrefs.GetInt(DROP_ERASER_HOT_CNT, 0) + 1) % 4);

        // Pop-in for the check indicator. It scales from 0 to 1 over one second, then the
        // coroutine begins a 1.0 to 1.1 ping-pong pulse after 1.25 seconds, which is just after
        // the pop-in ends.
        if (schoolSeriesCheck.gameObject.activeSelf)
        {
            iTween.Stop(schoolSeriesCheck.gameObject);
            schoolSeriesCheck.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
            schoolSeriesCheck.ColorA = 1.0f;
            iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                     iTween.PARAM_LIST.X, 1.0f,
                                                                     iTween.PARAM_LIST.Y, 1.0f,
                                                                     iTween.PARAM_LIST.TIME, 1.0f,
                                                                     iTween.PARAM_LIST.DELAY, 0.0f));

            // The delay is longer than the one-second pop-in so the pulse does not fight the first
            // scale tween.
            StartCoroutine(_LinesObjScaling(1.25f));
        }
    }
    /// <summary>
    /// Named as the shake's end callback. It puts the button back to the angle captured in Init so
    /// the shake leaves no leftover rotation.
    /// </summary>
    void SchoolSeriesButtonShakeEnd()
    {
        schoolSeriesButton.transform.localEulerAngles = schoolSeriesButtonDefoRot;
    }

    /// <summary>
    /// Waits _delay seconds, then loops the indicator scale between its current size and 1.1 with
    /// sine easing, with no end.
    /// </summary>
    private IEnumerator _LinesObjScaling(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                                 iTween.PARAM_LIST.X, 1.1f,
                                                                 iTween.PARAM_LIST.Y, 1.1f,
                                                                 iTween.PARAM_LIST.TIME, 1.0f,
                                                                 iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine,
                                                                 iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
    }

    // 遷移中の処理
    public void OnDisable()
    {
        // CancelInvoke drops the pending AnimAttackEraser3 start if the screen is left within 0.8
        // seconds of Resume.
        CancelInvoke();

        iTween.Stop(schoolSeriesButton.gameObject);

        // The eraser loop lives only in oncomplete callbacks, so stopping every sprite and effect
        // tween here ends the chain until Resume starts it again.
        for(int i = 0 ; i< eraserSprite.Length;i++){
            iTween.Stop(eraserSprite[i]);
        }
        for (int i = 0; i < eraserHitEffect.Length; i++){
            iTween.Stop(eraserHitEffect[i]);
        }
    }

    // イベントチェック
    private void CheckEvent()
    {
        // A stored 0, the default, means the event dialog has not been shown. The key is set to 1
        // and saved, so the dialog opens only once per saved data.
        if (PlayerPrefs.GetInt(PREF_LARGE_UPDATE_2017, 0) == 0)
        {
            // 初回のみカウントする
            PlayerPrefs.SetInt(PREF_LARGE_UPDATE_2017, 1);

            OpenEventDialog();

            // 保存
            PlayerPrefs.Save();            
        }              
    }

    /// <summary>
    /// Delays a particle system's Play by _watiTime seconds. It only works when started with
    /// StartCoroutine.
    /// </summary>
    private IEnumerator _EffectPlay(ParticleSystem _effect, float _watiTime)
    {
        yield return new WaitForSeconds(_watiTime);
        _effect.Play();
    }

    /// <summary>
    /// Starts the two pairs 0.8 seconds apart. Pair 0/1 begins now with a 2-second delay, and pair
    /// 2/3 is invoked later with a 1.6-second delay, so their strikes do not line up.
    /// </summary>
    private void EraserAnimation()
    {
        AnimAttackEraser0();
        Invoke("AnimAttackEraser3", 0.8f);
    }

    private void AnimAttackEraser0()
    {
        // Lunges 120 right and 80 up from wherever the sprite is now, over 0.2 seconds, after a
        // 2-second pause.
        iTween.MoveTo(eraserSprite[0].gameObject, 
            iTween.Hash("x", eraserSprite[0].transform.localPosition.x + 120, "y", eraserSprite[0].transform.localPosition.y + 80, "delay", 2f, "time", 0.2f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteAttackEraser0", "oncompletetarget", gameObject));

    }

    /// <summary>
    /// The strike landing pushes sprite 1 back along the same direction and flashes effect 0.
    /// </summary>
    private void CompleteAttackEraser0()
    {
        AnimReceiveEraser1();
        PlayHitEffect(0);
    }

    private void AnimReceiveEraser0()
    {
        iTween.MoveTo(eraserSprite[0].gameObject,
            iTween.Hash("x", eraserSprite[0].transform.localPosition.x - 120, "y", eraserSprite[0].transform.localPosition.y - 80, "delay", 0.0f, "time", 0.3f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteReceiveEraser0", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// One full cycle brings both sprites back to their start: 0 goes +120/+80 and later −120/−80,
    /// and 1 goes +120/+80 then −120/−80. This keeps the loop from drifting.
    /// </summary>
    private void CompleteReceiveEraser0()
    {
        AnimAttackEraser0();
    }

    /// <summary>
    /// Sprite 1's counter-attack moves it back the way it was pushed, which returns it to its start
    /// position.
    /// </summary>
    private void AnimAttackEraser1()
    {
        iTween.MoveTo(eraserSprite[1].gameObject,
            iTween.Hash("x", eraserSprite[1].transform.localPosition.x - 120, "y", eraserSprite[1].transform.localPosition.y - 80, "delay", 2f, "time", 0.2f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteAttackEraser1", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// The 0/1 pair shares hit effect 0 in both directions.
    /// </summary>
    private void CompleteAttackEraser1()
    {
        AnimReceiveEraser0();
        PlayHitEffect(0);
    }

    private void AnimReceiveEraser1()
    {
        iTween.MoveTo(eraserSprite[1].gameObject,
            iTween.Hash("x", eraserSprite[1].transform.localPosition.x + 120, "y", eraserSprite[1].transform.localPosition.y + 80, "delay", 0.0f, "time", 0.3f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteReceiveEraser1", "oncompletetarget", gameObject));
    }

    private void CompleteReceiveEraser1()
    {
        AnimAttackEraser1();
    }

    private void AnimAttackEraser2()
    {
        // The 2/3 pair mirrors the 0/1 pair with a 1.6-second pre-strike delay instead of 2
        // seconds.
        iTween.MoveTo(eraserSprite[2].gameObject,
            iTween.Hash("x", eraserSprite[2].transform.localPosition.x + 120, "y", eraserSprite[2].transform.localPosition.y + 80, "delay", 1.6f, "time", 0.2f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteAttackEraser2", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// The 2/3 pair shares hit effect 1.
    /// </summary>
    private void CompleteAttackEraser2()
    {
        AnimReceiveEraser3();
        PlayHitEffect(1);
    }

    private void AnimReceiveEraser2()
    {
        iTween.MoveTo(eraserSprite[2].gameObject,
           iTween.Hash("x", eraserSprite[2].transform.localPosition.x - 120, "y", eraserSprite[2].transform.localPosition.y - 80, "delay", 0.0f, "time", 0.3f,
           "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteReceiveEraser2", "oncompletetarget", gameObject));
    }

    private void CompleteReceiveEraser2()
    {
        AnimAttackEraser2();
    }

    private void AnimAttackEraser3()
    {
        // Sprite 3 opens its pair by moving −120/−80, the opposite direction to sprite 0's opening
        // strike.
        iTween.MoveTo(eraserSprite[3].gameObject,
            iTween.Hash("x", eraserSprite[3].transform.localPosition.x - 120, "y", eraserSprite[3].transform.localPosition.y - 80, "delay", 1.6f, "time", 0.2f,
            "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteAttackEraser3", "oncompletetarget", gameObject));
    }

    private void CompleteAttackEraser3()
    {
        AnimReceiveEraser2();
        PlayHitEffect(1);
    }

    private void AnimReceiveEraser3()
    {
        iTween.MoveTo(eraserSprite[3].gameObject,
           iTween.Hash("x", eraserSprite[3].transform.localPosition.x + 120, "y", eraserSprite[3].transform.localPosition.y + 80, "delay", 0.0f, "time", 0.3f,
           "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CompleteReceiveEraser3", "oncompletetarget", gameObject));
    }

    private void CompleteReceiveEraser3()
    {
        AnimAttackEraser3();
    }

    /// <summary>
    /// Shows the effect at full scale. The scale tween starts and ends at 1, so it serves only as a
    /// 0.06-second timer before the completion callback hides the effect.
    /// </summary>
    private void PlayHitEffect(int _no)
    {        
        eraserHitEffect[_no].transform.SetLocalScale(1.0f, 1.0f, 1.0f);
        eraserHitEffect[_no].SetActive(true);

        // The callback name is built as "CompleteHitEffect" plus the index, so a new effect index
        // needs a method with the matching name.
        iTween.ScaleTo(eraserHitEffect[_no], iTween.Hash("x", 1.0f, "y", 1.0f, 
               "time", 0.06f, "easetype", iTween.EaseType.linear, "oncomplete", "CompleteHitEffect" + _no.ToString(), "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Only hides the object. The next PlayHitEffect sets scale and active state again.
    /// </summary>
    private void CompleteHitEffect0()
    {
        eraserHitEffect[0].SetActive(false);
    }

    private void CompleteHitEffect1()
    {
        eraserHitEffect[1].SetActive(false);
    }


    /// <summary>
    /// Plays a sound effect after _waitTime seconds. It only works when started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator _SePlay(AudioManager.SE_INDEX _index, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        SingletonCustom<AudioManager>.Instance.SePlay(_index);
    }

    #region ボタン関連

    /// <summary>
    /// ヘルプボタン押下
    /// </summary>
    public void ClickHelpButton()
    {
        // Taps during a scene fade are ignored, so a second transition cannot start on top of the
        // first.
        if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);

        // Opens the basic help with no close callback, so the player stays on the title
        // afterwards.
        SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.BASIC,null, false, SceneManager.SCENE_TYPE.TITLE);
    }

    public void ClickSoundButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // BGM,SEのオンオフを切り替えて、さらにボタンの画像も切り替えておく
        SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
        SingletonCustom<AudioManager>.Instance.ReverseSeFlg();

        // Both flags were just flipped together. The image and BGM state then follow the SE flag,
        // so on means the title BGM starts again and off means BGM stops.
        if (false == SingletonCustom<AudioManager>.Instance.GetSeFlg())
        {
            mSoundButton.TextureName = "btn_title_sound_off";
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        }
        else
        {
            mSoundButton.TextureName = "btn_title_sound_on";
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0.0f, 0.5f);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    // 学校シリーズボタンが押されたときの処理
    public void ClickSchoolSeriesButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }
		// Opens an outside promotional page, then plays the confirm sound.
		Application.OpenURL ("http://promo.example/Promotional/promo_android");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

	// アプリアイコンボタンが押されたときの処理
	public void ClickAppIconButton()
	{
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}
		// Opens the link that matches the icon chosen in Init.
		OpenAppIcon(showAppIconNo);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
	}

    /// <summary>
    /// ゴーイレイサーボタン押下
    /// </summary>
    public void ClickGoEraserButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Clears the random-stage flag that ClickDebugGoEraserButton sets to 1, so a normal tap
        // always asks for a normal stage.
        PlayerPrefs.SetInt("DEBUG_GOERASER_STAGE_RANDAM", 0);

        // IsFirstSelectMode returns true once the help for this mode has been shown, so this
        // branch skips help and needs only a registered name.
        if (IsFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE) == true)
        {
            Debug.Log("初回モード選択の場合");

            // With no name, IsAttachName has already opened the entry dialog, whose callback
            // continues to ToGoEraserMode. The return also skips the confirm sound below.
            if(IsAttachName() == false)
            {
                return;
            }
            ToGoEraserMode();
        }
        else
        {
            // The flag is saved before the help opens, so closing the help another way still
            // counts as the first visit.
            SetFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE, true);
            SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.ADVANCE_MOVE, GoEraserHelpCallBack, false, SceneManager.SCENE_TYPE.TITLE);
        }

        // Reached in the first-visit branch and after a successful name check, but not when the
        // name dialog was opened instead.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// Runs when the first-visit help closes and applies the same name check as the
    /// returning-player path.
    /// </summary>
    public void GoEraserHelpCallBack()
    {
        if (IsAttachName() == false)
        {
            return;
        }
        ToGoEraserMode();
    }

    /// <summary>
    /// An empty stored user name counts as unregistered. The entry dialog is then opened with
    /// CallBackCompleteEntryName as its completion callback, and false tells callers to stop.
    /// </summary>
    private bool IsAttachName()
    {
        if (GameSaveData.GetKeshigomukunUserName() == string.Empty)
        {
            // 未登録であれば、ランキングに名前も保存するのでランキングも新規登録扱いに
            rankingEntryManager.OpenDialog(CallBackCompleteEntryName, RankingEntryManager.DIALOG_TYPE.USER_NAME);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Called after the name is entered, so the mode starts without a second tap.
    /// </summary>
    private void CallBackCompleteEntryName()
    {
        ToGoEraserMode();
    }

    private void ToGoEraserMode()
    {
        // The scene only changes on success. FALSE shows an error and OLD_VERSION offers the
        // store, and in both cases the player stays on the title.
        SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge((_data) =>
        {

            if (_data.result == NiftyNetwork.RESULT.FALSE)
            {
                Debug.Log("通信失敗");
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました");
            }

            else if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
            {
                Debug.Log("バージョンが古い");
                // The first button is wired by name to ToStore on this object, and the second has
                // no target, so "back" only closes the dialog.
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("新しいバージョンがあります" + System.Environment.NewLine + "アプリを更新してください",
                    new GameObject[2] { this.gameObject, null },
                    new string[2] { "ToStore", string.Empty },
                    new string[] { "更新する", "戻る" });
            }
            else
            {
                Debug.Log("通信成功");

                // Stage data from the response is saved before the scene change so the next scene
                // can read it.
                GameSaveData.SetGoEraserStageData(_data.challengeStage.stageData);
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT);
            }
        });
    }

    // ストアへ飛ぶ
    private void ToStore()
    {
        // Opens this app's store page. It is reached only through the update-prompt button.
        Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty");
    }

    /// <summary>
    /// ゴーイレイサーボタン押下(ランキング)
    /// </summary>
    public void ClickGoEraserRankingButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // ランキング取得
        ranking.Show(0.0f);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// ファイトイレイサーボタン押下
    /// </summary>
    public void ClickFightEraserButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }
        // Players who have seen the fight help go straight to the callback. First-time players see
        // the help, and its close runs the same callback.
        if (IsFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT) == true)
        {
            FightEraserHelpCallBack();
        }
        else
        {
            SetFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, true);
            SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.FIGHT_MODE, FightEraserHelpCallBack, false, SceneManager.SCENE_TYPE.TITLE);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// ヘルプコールバック
    /// </summary>
    private void FightEraserHelpCallBack()
    {
        // 継続フラグが立っていればエンドレスステージ
        if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1)
        {
            // CONTINUE_FLG defaults to 0 when missing, so only a stored 1 offers to continue. Yes
            // and no are handled by ClickYesButton and ClickNoButton.
            OpenContinueDialog();
        }
        else
        {
            // Matches ClickNoButton step for step. Change both together so a fresh run starts the
            // same way from either path.
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
            Scene_Main.SetEndlessStartFlg(false);
            PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
            PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
            GameSaveData.SetRound1Mode(false);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// パーティバトルボタン押下
    /// </summary>
    public void ClickPartyBattleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Must come before IsFirstSelectMode, because the party help flag key includes the current
        // challenge type.
        Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);

        if (IsFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT) == true)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SetFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, true);
            // Unlike the single-player modes, no callback is passed. The scene type and flag
            // arguments are handed to the help dialog instead.
            SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.BATTLE_MODE, null, true, SceneManager.SCENE_TYPE.PARTY_MODE_SELECT);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// パーティーイレイサーボタン押下
    /// </summary>
    public void ClickPartyCoopButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Setting COOP first gives co-op its own first-visit flag, separate from battle.
        Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
        
        if (IsFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT) == true)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SetFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, true);
            SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.COOP_MODE, null, true, SceneManager.SCENE_TYPE.PARTY_MODE_SELECT);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }


    /// <summary>
    /// 落とシリーズボタン押下
    /// </summary>
    public void ClickDropEraserButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }
		// Opens the store page of another app.
		Application.OpenURL("market://details?id=jp.co.dravito.lormerio.droperaser&hl=ja");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// VRボタン押下
    /// </summary>
    public void ClickVRButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Shows the VR information dialog. The scene change happens only through ClickVRokButton.
        vrInfoDialogObj.Open();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
    }

    /// <summary>
    /// VR移動ボタン押下
    /// </summary>
    public void ClickVRokButton()
    {
        // This handler has no fade check and switches to the VR classroom scene at once.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.VR_CLASSROOM, LoadingManager.FADE_TYPE.OUT);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// はい押下
    /// </summary>
    public void ClickYesButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Sets the same mode flags as the no path but skips SetRound1Mode, then loads the main
        // scene with the endless start flag on.
        PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
        PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
        PlayerPrefs.Save();

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
        Scene_Main.SetEndlessStartFlg(true);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    /// <summary>
    /// いいえ押下
    /// </summary>
    public void ClickNoButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Declining the continue offer starts a new run from area selection with the endless start
        // flag off.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
        Scene_Main.SetEndlessStartFlg(false);
        PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 1);
        PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
        GameSaveData.SetRound1Mode(false);
        PlayerPrefs.Save();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }
    #endregion


    /// <summary>
    /// 継続する確認ダイアログを開く
    /// </summary>
    public void OpenContinueDialog()
    {
        // The continue dialog is only this anchor's visibility. Resume hides it again.
        mContinueAnchor.SetActive(true);
    }

    public void OpenEventDialog()
    {
    }

    public void CloseEventDialog()
    {
    }

    private void OnCompleteCloseEventDialog()
    {
    }

    #region デバッグ関連

    /// <summary>
    /// デバッグボタン押下
    /// </summary>
    public void DebugEraserUnLockButton()
    {
        // Asks for confirmation first. On yes, every eraser index from 0 to max−1 gets both its
        // COLOR1 and NORMAL colours opened, and a max of 0 opens nothing.
        int max = SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum();
        DialogManager.Instance.SetLabel("はい", "いいえ", "Close");
        DialogManager.Instance.ShowSelectDialog("全ての消しゴムと色違いを解放します", (result) =>
        {

            if (result == true)
            {
                for (int i = 0; i < max; ++i)
                {
                    GameSaveData.OpenEraser(i, GameSaveData.ERASER_COLOR_TYPE.COLOR1);
                    GameSaveData.OpenEraser(i, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
                }
            }
        });
    }

    /// <summary>
    /// デバッグハイスコア絶対値化
    /// </summary>
    public void ClickDebugGoEraserButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // UnLockRandamFlg用
        if (IsAttachName() == false)
        {
            return;
        }

        // Skips the help and stores the random-stage flag as 1. It stays 1 until
        // ClickGoEraserButton writes 0.
        PlayerPrefs.SetInt("DEBUG_GOERASER_STAGE_RANDAM", 1);
        ToGoEraserMode();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
    }

    #endregion

    /// <summary>
    /// Key prefix for first-visit flags. For example, the fight mode key is PREF_FIRST_SELECT_MODE
    /// followed by SINGLE_AREA_SELECT, and a missing key reads as 0, meaning not yet shown.
    /// </summary>
    const string PREF_FIRST_SELECT_MODE = "PREF_FIRST_SELECT_MODE";
    /// <summary>
    /// 初選択判定
    /// </summary>
    /// <param name="_type"></param>
    public static bool IsFirstSelectMode(SceneManager.SCENE_TYPE _type)
    {
        // Party mode adds the challenge type name, for example
        // PREF_FIRST_SELECT_MODEPARTY_MODE_SELECTPARTY_MODE_BATTLE, so battle and co-op track
        // their help separately. Only a stored 1 returns true.
        if (_type == SceneManager.SCENE_TYPE.PARTY_MODE_SELECT)
        {
            return PlayerPrefs.GetInt(PREF_FIRST_SELECT_MODE + _type.ToString() + Challenge_Data.GetChallengeTye().ToString(), 0) == 1;
        }
        else
        {
            return PlayerPrefs.GetInt(PREF_FIRST_SELECT_MODE + _type.ToString(), 0) == 1;
        }
    }

    /// <summary>
    /// 初選択設定
    /// </summary>
    /// <param name="_type"></param>
    public static void SetFirstSelectMode(SceneManager.SCENE_TYPE _type, bool _flg)
    {
        // Must build the same key as IsFirstSelectMode, including the challenge type for party
        // mode. true stores 1 and false stores 0.
        if (_type == SceneManager.SCENE_TYPE.PARTY_MODE_SELECT)
        {
            PlayerPrefs.SetInt(PREF_FIRST_SELECT_MODE + _type.ToString() + Challenge_Data.GetChallengeTye().ToString(), _flg == false ? 0 : 1);
        }
        else
        {
            PlayerPrefs.SetInt(PREF_FIRST_SELECT_MODE + _type.ToString(), _flg == false ? 0 : 1);
        }
    }
}
