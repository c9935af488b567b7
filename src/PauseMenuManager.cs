/*
 * Runs the pause menu. Resume syncs the sound button's texture to the sound-effect flag and shows
 * a banner. In single mode it also records a new endless best and enables saving only when eraser
 * 0 or 2 is standing by. Each button handler returns early while a scene fade is running, then
 * plays the OK sound and acts. Resuming clears the pause level and hides the menu, saving writes
 * the stage and game info through MainEraserManager and sets CONTINUE_FLG, and the other buttons
 * request a scene change.
 */
using UnityEngine;
using Facebook.MiniJSON;


public class PauseMenuManager : StateBaseClass {

    public tk2dButtonController mSoundButton;      //サウンド切替ボタン
    public tk2dButtonController mSaveButton;        //セーブボタン
    public NumberSpriteManager mEndlessStageMax;
    public NumberSpriteManager mEndlessStageNum;

    public GameObject mSaveAnchor;


    /// <summary>
    /// Button textures come in English and default variants; the English one is chosen when Define
    /// reports English.
    /// </summary>
    public override void Resume () {
        //共通
        //SE
        if(!SingletonCustom<AudioManager>.Instance.GetSeFlg())
        {
            if(Define.IsEnglishLanguage()){
                mSoundButton.TextureName = "btn_sound_off_english";
            } else {
                mSoundButton.TextureName = "btn_sound_off";
            }
            // When sound is off, music is also stopped on entering the pause menu.
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        }
        else
        {
            if(Define.IsEnglishLanguage()){
                mSoundButton.TextureName = "btn_sound_on_english";
            } else {
                mSoundButton.TextureName = "btn_sound_on";
            }
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        //シングルプレイの場合
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            // The endless best is raised to the current stage only when the run started from the
            // first area; for example, a current stage of 7 with a best of 5 saves 7.
            if (GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData() && Scene_SingleAreaSelect.GetStartFirstAreaFlg())
            {
                GameSaveData.SaveEndlessClearData(GameSaveData.LoadEndlessNowData());
            }

            // Saving needs eraser 0 or 2 in standby; otherwise the button is dimmed to 0.3 alpha
            // and its button component is disabled.
            if (SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(0) || SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(2))
            {
                mSaveButton.ColorA = 1;
                mSaveButton.Button.enabled = true;
            }else{
                mSaveButton.ColorA = 0.3f;
                mSaveButton.Button.enabled = false;
            }
            // Hides the saved confirmation left over from an earlier save.
            mSaveAnchor.SetActive(false);
        }

        //SINGLE_ROUNDの場合

        if (GameSaveData.IsRound1Mode())
        {
            // セーブはできない
            mSaveButton.gameObject.SetActive(false);
        }

    }
    
    /// <summary>
    /// The current stage is shown one higher than the stored value, so a stored 0 displays as 1;
    /// the best is shown as stored.
    /// </summary>
    public void SetEndlessStageData()
    {
        mEndlessStageMax.SetNumber(GameSaveData.LoadEndlessClearData().ToString(), 0.45f, NumberSpriteManager.FONT_TYPE.MAX);
        mEndlessStageNum.SetNumber((GameSaveData.LoadEndlessNowData() + 1).ToString(), 0.45f, NumberSpriteManager.FONT_TYPE.MAX);
    }

    //ボタンが押された時の処理
    //再開ボタンが押された
    public void ClickResumeButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);

        // Deactivating the menu object and setting PAUSE_LEVEL.NONE returns control to the game;
        // the top banner is then hidden and the bottom one kept.
        base.gameObject.SetActive(false);

        SetPauseFlg(PAUSE_LEVEL.NONE);

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }


    //Retryボタンが押された
    public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

        PlayerPrefs.Save();
    }

    public void ClickHelpButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);

        //　遊び方ダイアログを表示
        SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.FIGHT_MODE, null, false, SceneManager.SCENE_TYPE.TITLE);
    }

    //SoundON/OFF
    public void ClickSoundButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        // BGM and SE flags are flipped together, and the icon follows the new SE flag, so the two
        // flags are expected to stay in step.
        SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
        SingletonCustom<AudioManager>.Instance.ReverseSeFlg();

        //SE
        if (!SingletonCustom<AudioManager>.Instance.GetSeFlg())
        {
            if(Define.IsEnglishLanguage()){
                mSoundButton.TextureName = "btn_sound_off_english";
            } else {
                mSoundButton.TextureName = "btn_sound_off";
            }
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        }
        else
        {
            if(Define.IsEnglishLanguage()){
                mSoundButton.TextureName = "btn_sound_on_english";
            } else {
                mSoundButton.TextureName = "btn_sound_on";
            }
            // Turning sound back on restarts the MAIN_00 track rather than resuming what was
            // playing.
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00,true ,0, 0.5f, 1);
        }


        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
    }

    //Titleボタンが押された
    public void ClickTitleButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
        // Leaving for the title from single mode resets endless progress to stage 0.
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            GameSaveData.SaveEndlessNowData(0);
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
    }


    //対戦：Retryボタンが押された
    public void ClickMultiRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

        // Clearing the endless flag, the single-mode flag and the endless start flag makes the
        // reloaded main scene start as a multiplayer match.
        PlayerPrefs.SetInt("ENDLESS_STAGE_FLG", 0);
        PlayerPrefs.SetInt("SINGLE_MODE_FLG", 0);
        PlayerPrefs.Save();

        Scene_Main.SetEndlessStartFlg(false);
    }




    //Saveボタンが押された
    public void ClickSaveButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        // This is the same standby check as in Resume, so a call while the button is disabled
        // still does nothing.
        if(SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(0) || SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(2))
        {
            //SE
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);

            //セーブ
            SingletonCustom<MainEraserManager>.Instance.GetStageManager().SaveGameObject();
            // Stage objects are saved before the game info; CONTINUE_FLG is then set to 1, and
            // PlayerPrefs.Save flushes it.
            SingletonCustom<MainEraserManager>.Instance.SaveGameInfo();

            //コンテニューフラグ
            PlayerPrefs.SetInt("CONTINUE_FLG", 1);
            PlayerPrefs.Save();
            
            mSaveAnchor.SetActive(true);
        }
    }


    /// <summary>
    /// Saves exactly as ClickSaveButton does, then leaves for the title; if neither eraser is
    /// standing by, nothing happens and the menu stays open.
    /// </summary>
    public void ClickOKButton()
    {
        if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        if (SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(0) || SingletonCustom<MainEraserManager>.Instance.IsEraserStandBy(2))
        {
            //SE
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);

            //セーブ
            SingletonCustom<MainEraserManager>.Instance.GetStageManager().SaveGameObject();
            SingletonCustom<MainEraserManager>.Instance.SaveGameInfo();

            //コンテニューフラグ
            PlayerPrefs.SetInt("CONTINUE_FLG", 1);
            PlayerPrefs.Save();
            
            
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
        }
    }

}
