/*
 * Runs one challenge round as a chain of states built on StateBaseClass. Init starts music and ads
 * and sizes a screenshot texture. StateCreateStage builds the stage and picks one of three routes,
 * depending on a retry flag kept in PlayerPrefs: a help dialog, the start direction, or straight
 * into play. During play, StateCheckGameEnd polls the stage manager, and StateGameFinishInit
 * settles multiplayer ranks and creates the result objects that the clear or failed state then
 * shows. The pause, screenshot and retry buttons share the same lazily created prefabs, and retry
 * writes the flag that the next load of this scene reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_Challenge : StateBaseClass
{
    public Camera m3DCamera;
    public Vector3 m3DCameraPntBackUp;

    GameObject mPauseObjectPref;
    GameObject mPauseObject;
    Challenge_Result mResultObjectPref;
    Challenge_Result mResultObject;
    PartyBattle_Result mPartyBattleResultPref;
    PartyBattle_Result mPartyBattleResult;
    Challenge_Start mStartDirectionPref;
    Challenge_Start mStartDirection;

    Texture2D mScreenShotTex;

    public GameObject mScreenShotButton;
    public GameObject mRetryButton;

    /// <summary>
    /// The retry flag is stored as 1 or 0 under this key and saved at once, so it survives the
    /// scene reload started by ClickRetryButton.
    /// </summary>
    private static readonly string PREF_CHALLENGE_RETRY = "PREF_CHALLENGE_RETRY";
    /// <summary>
    /// Copy of gsChallengeRetry taken at stage creation, because the stored flag is reset to false
    /// right after it is read.
    /// </summary>
    bool challengeRetry;
    public static bool gsChallengeRetry
    {
        get
        {
            return PlayerPrefs.GetInt(PREF_CHALLENGE_RETRY, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PREF_CHALLENGE_RETRY, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    [System.NonSerialized]
    public bool IsRoot = true;


    /// <summary>
    /// True if any one of four things holds: the start flag is set, the game has failed, the game
    /// is cleared, or the game has had its once-fail.
    /// </summary>
    public static bool IsDuringGame()
    {
        return SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()
            || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
            || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
            || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile();
    }
    public override void Init() {
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);

        SetState(StateCreateStage);

        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0f, 0.5f, 1f);

        SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP,false);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        AdManager.Instance.FelloActive(false);

        // Sized from the screen at Init and later passed by ref to ScreenShotManager.Shot, which
        // receives this texture for each capture.
        mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

        // カメラ設定
        SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(m3DCamera);


        // The retry button is offered only in the SINGLE challenge type.
        mRetryButton.SetActive(Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE));
    }

    public void StateCreateStage()
    {
        // ステージ作成
        SingletonCustom<Challenge_StageManager>.Instance.CreateStage();
        // The camera height comes from the stage manager, so it is read only after CreateStage has
        // run.
        m3DCamera.transform.SetLocalPositionY(SingletonCustom<Challenge_StageManager>.Instance.GetCameraPosY());
        
        Debug.Log("ステージ生成");
        // プレイヤーにカメラセット
        SingletonCustom<Challenge_PlayerManager>.Instance.SetCamera(m3DCamera);
        SingletonCustom<Challenge_PlayerManager>.Instance.APPEAR_ERASER();

        challengeRetry = gsChallengeRetry;

        // On a retry, the help dialog is skipped. If the stage asks for a restart direction, the
        // start direction plays. Otherwise the turn cut-in is shown with no delay and play begins
        // at once. A first run opens the help dialog.
        if (gsChallengeRetry)
        {
            mIntervalTime = 1f;
            if (SingletonCustom<Challenge_StageManager>.Instance.IsRestartDirection())
            {
                mIntervalTime = 0.5f;
                SetState(StateStartDirectionInit, StateStartDirection);
            }
            else
            {
                SingletonCustom<Challenge_PlayerManager>.Instance.ShowTurnCutIn(-1, 0f);
                SetState(StateCheckGameEndInit, StateCheckGameEnd);
            }
            // Cleared here so that a later normal entry to the scene shows the help again; the
            // local copy in challengeRetry keeps the value for FadeOutPlayerMark.
            gsChallengeRetry = false;
        }
        else
        {
            mIntervalTime = 0.5f;
            SetState(StateHelpWaitInit, StateHelpWait);
        }
    }

    public void StateHelpWaitInit()
    {
        // Gives the dialog this object and the method name ClickHelpOK as its handler.
        // StateHelpWait does nothing in the meantime.
        SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(SingletonCustom<Challenge_StageManager>.Instance.GetExplanation(), this.gameObject, "ClickHelpOK", -1f);
    }

    public void StateHelpWait()
    {

    }

    public void ClickHelpOK()
    {
        mIntervalTime = 0.5f;
        SetState(StateStartDirectionInit, StateStartDirection);
    }


    public void StateStartDirectionInit()
    {
        // The prefab is loaded and instantiated only once, at this object's position plus the
        // prefab's own offset, and parented here so a restart direction reuses it.
        if (mStartDirection == null)
        {
            if(mStartDirectionPref == null)
            {
                mStartDirectionPref = (Resources.Load("Challenge/Direction/StartDirection") as GameObject).GetComponent<Challenge_Start>();
            }
            mStartDirection = Instantiate(mStartDirectionPref, transform.position + mStartDirectionPref.transform.position, Quaternion.identity) as Challenge_Start;
            mStartDirection.transform.parent = this.transform;
        }

        mStartDirection.STATE_START(SingletonCustom<Challenge_StageManager>.Instance.GetStartDelayTime());
        // The cut-in is scheduled one second before the direction ends. For example, a direction
        // time of 3 gives a delay of 2.
        SingletonCustom<Challenge_PlayerManager>.Instance.ShowTurnCutIn(-1, mStartDirection ? mStartDirection.GetDirectionTime() - 1f : 0f);
    }


    public void StateStartDirection()
    {
        if(mStartDirection.IsGameStart())
        {
            SetState(StateCheckGameEndInit, StateCheckGameEnd);
        }
    }

    public void StateCheckGameEndInit()
    {
        SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);

        SingletonCustom<Challenge_PlayerManager>.Instance.SetGameStartFlg(true);
        SingletonCustom<Challenge_PlayerManager>.Instance.FadeOutPlayerMark(challengeRetry);

        // Adds AutoDestroyMaterials, with IsRoot false, to the object of every child renderer and
        // particle system. StateGameEndWait returns to StateCheckGameEnd through the one-argument
        // SetState, which names no init method.
        if (IsRoot)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.gameObject.AddComponent<AutoDestroyMaterials>().IsRoot = false;
            }

            ParticleSystem[] particleSystem = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particleSystem)
            {
                p.gameObject.AddComponent<AutoDestroyMaterials>().IsRoot = false;
            }
        }
    }

    public void StateCheckGameEnd()
    {
        // A once-fail ends the round at once, going straight to the failed result. A plain fail or
        // a clear first waits in StateGameEndWait.
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
            SetState(StateGameFinishInit, StateGameFailed);
            mIntervalTime = 1f;
            Debug.Log("即終了");
        }
        else if ( SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() )
        {
            SetState(StateGameEndWait);
        }
    }

    public void StateGameEndWait()
    {


        // The timer is reset for as long as IsStopCheck on the eraser returned by GetMyEraser(-1)
        // is true. The 1.0 checks below therefore need a full second with it false.
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopCheck())
        {
            mStateTime = 0f;
        }
            

        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
        {
            if (mStateTime >= 1.0f)
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
                SetState(StateGameFinishInit, StateGameClear);
            }
        }
        else if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed())
        {
            if (mStateTime >= 1.0f)
            {
                Debug.Log("終了");
                SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(true);
                SetState(StateGameFinishInit, StateGameFailed);
            }
        }
        else
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameEnd(false);
            SetState(StateCheckGameEnd);
        }
    }

    public void StateGameFinishInit()
    {
        // In multiplayer types, if the last rank slot still holds playerNo -1, it is given the one
        // player number not yet used. Numbers 0 to n-1 sum to n(n-1)/2; for example, with 4
        // players and 0, 2 and 3 placed, 6 - 5 = 1 is passed to SetPlayerRank for index 3. Entries
        // still at -1 are left out of the sum.
        if(!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
        {
            if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1].playerNo == -1)
            {
                int playerNoTotal = 0;
                for (int p = 0; p < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); ++p)
                {
                    if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[p].playerNo != -1)
                    {
                        playerNoTotal += SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[p].playerNo;
                    }
                }
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1, ((1 + (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1)) * (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1) / 2) - playerNoTotal);
            }

            // Visits every pair with roop1 below roop0. When two entries have different players
            // but the same rank, and the later entry has the lower player number, only the
            // playerNo values are swapped. For example, index 1 (player 3, rank 2) and index 2
            // (player 1, rank 2) become player 1 and player 3, with ranks unchanged.
            for (int roop0 = SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1; roop0 >= 0; --roop0)
            {
                for (int roop1 = SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1; roop1 >= 0; --roop1)
                {
                    if (roop1 < roop0)
                    {
                        if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].playerNo != SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop1].playerNo)
                        {
                            if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].rank == SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop1].rank)
                            {
                                if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].playerNo < SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop1].playerNo)
                                {
                                    Challenge_StageManager.PlayerRankData playerRankData = new Challenge_StageManager.PlayerRankData();
                                    playerRankData.playerNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].playerNo;
									playerRankData.rank = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].rank;
                                    SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop0].playerNo = SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop1].playerNo;
                                    SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[roop1].playerNo = playerRankData.playerNo;
                                }
                            }
                        }
                    }
                }
            }
        }

        // The party battle result is created only in PARTY_MODE_BATTLE, and only when the current
        // state is StateGameClear, the clear route set in StateGameEndWait.
        if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE) && IsState(StateGameClear))
        {
            if (mPartyBattleResult == null)
            {
                if (mPartyBattleResultPref == null)
                {
                    mPartyBattleResultPref = (Resources.Load("Challenge/UI/PartyBattleResult") as GameObject).GetComponent<PartyBattle_Result>();
                }
                mPartyBattleResult = (PartyBattle_Result)Instantiate(mPartyBattleResultPref, transform.position + mPartyBattleResultPref.transform.position, Quaternion.identity);
                mPartyBattleResult.transform.parent = transform;
            }
        }

        // Created on first finish only and reused afterwards. StateGameFailed and StateGameClear
        // depend on it existing before they run.
        if (mResultObject == null)
        {
            if (mResultObjectPref == null)
            {
                mResultObjectPref = (Resources.Load("Challenge/UI/ResultAnchor") as GameObject).GetComponent<Challenge_Result>();
            }
            mResultObject = Instantiate(mResultObjectPref, transform.position + mResultObjectPref.transform.position, Quaternion.identity) as Challenge_Result;
            mResultObject.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Hides the screenshot button, shows the failed result, then calls SetState(null) so that no
    /// state method is left set.
    /// </summary>
    public void StateGameFailed()
    {
        Debug.Log("StateGameFailed");
        mScreenShotButton.SetActive(false);
        mResultObject.gameObject.SetActive(true);
        mResultObject.ChallengeFailed();
        SetState(null);
    }

    public void StateGameClear()
    {
        // Waits while a party battle result exists and IsInProduction is true; with no party
        // result, it goes ahead on the first call.
        if (mPartyBattleResult == null || !mPartyBattleResult.IsInProduction())
        {
            Debug.Log("StateGameClear");
            mScreenShotButton.SetActive(false);
            mResultObject.gameObject.SetActive(true);
            mResultObject.ChallengeClear();
            SetState(null);
            }
    }

	public void ClickPauseButton()
	{
        // Pause is refused once the stage manager reports the game as ended. The pause prefab is
        // then created once and reactivated on later presses.
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd()) return;

		if (mPauseObject == null)
		{
            if (mPauseObjectPref == null)
            {
                mPauseObjectPref = Resources.Load("Challenge/UI/PauseAnchor") as GameObject;
            }
			mPauseObject = Instantiate(mPauseObjectPref, transform.position + mPauseObjectPref.transform.position, Quaternion.identity) as GameObject;
			mPauseObject.transform.parent = this.transform;
		}
        mPauseObject.SetActive(true);
        Debug.Log("mPauseObject.SetActive(true)");
        SetPauseFlg(PAUSE_LEVEL.GAME);
    }

    public void ClickScreenShotButton()
    {
        SetPauseFlg(PAUSE_LEVEL.GAME);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
        
        // Ads are hidden only if the result panel was visible. The panel is hidden in both cases
        // so it is left out of the capture.
        if (mResultObject != null)
        {
            if (mResultObject.gameObject.activeSelf)
            {
                AdManager.Instance.ShowIMobileIcon(0, false);
                AdManager.Instance.ShowIMobileIcon(1, false);
                AdManager.Instance.HideNativeAd(true);
            }
            mResultObject.gameObject.SetActive(false);
        }
        StartCoroutine(ScreenShot());
    }

    IEnumerator ScreenShot()
    {
        // The capture waits for the end of the frame, so it takes a fully rendered frame without
        // the panel. Shot returns the saved path, which is handed over after one more frame.
        yield return new WaitForEndOfFrame();

        string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");
        yield return new WaitForEndOfFrame();
        SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);
        SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
        // The result panel comes back unless a party battle result is still in production. The
        // hidden ads are not shown again here.
        if (mResultObject != null)
        {
            if (mPartyBattleResult == null)
            {
                mResultObject.gameObject.SetActive(true);
            }else if(!mPartyBattleResult.IsInProduction())
            {
                mResultObject.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs the base update first. Escape, which Unity also reports for the Android back button,
    /// then opens the pause.
    /// </summary>
    void Update() {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickPauseButton();
        }
    }

	public void ClickRetryButton()
	{
        // A retry is ignored only when the game has ended and a scene fade is in progress.
        // Otherwise it reloads the CHALLENGE scene, hides the ads and sets the flag that
        // StateCreateStage reads.
        if(SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd() && SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false);

        AdManager.Instance.ShowIMobileIcon(0, false);
        AdManager.Instance.ShowIMobileIcon(1, false);
        AdManager.Instance.HideNativeAd(true);

        gsChallengeRetry = true;
    }
}
