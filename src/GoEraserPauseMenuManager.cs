/*
 * Pause menu buttons. On Resume the menu shows a sound button texture matching the sound-effect
 * flag, stops BGM when sound is off, plays a click and shows the bottom banner. Each click handler
 * does nothing while SceneManager reports a fade. The sound button flips the BGM and sound-effect
 * flags together. Retry fetches a challenge stage over the network before reloading the mode. The
 * title buttons load the title scene.
 */
using UnityEngine;
using System;

public class GoEraserPauseMenuManager : StateBaseClass
{
    public tk2dButtonController mSoundButton = null;

    /// <summary>
    /// The texture follows only the sound-effect flag, and an English variant is picked when
    /// Define.IsEnglishLanguage is true; BGM is stopped when sound is off but not restarted when it
    /// is on.
    /// </summary>
    public override void Resume()
    {
        //サウンド状況確認
        if ( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
        {
            if ( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName = "btn_sound_off_english";
            }
            else
            {
                mSoundButton.TextureName = "btn_sound_off";
            }
            SingletonCustom<AudioManager>.Instance.BgmStop();
        }
        else
        {
            if ( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName = "btn_sound_on_english";
            }
            else
            {
                mSoundButton.TextureName = "btn_sound_on";
            }
        }

        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );

        //広告表示
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM );
    }

    public void ClickResumeButton()
    {
        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
        // Closing hides the menu before clearing the pause level and resuming the player manager.
        base.gameObject.SetActive( false );
        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
        SingletonCustom<GoEraserPlayerManager>.Instance.ResumePause();
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP, false );
        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM );
    }
    public void ClickHelpButton()
    {
        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
        SingletonCustom<HelpDialog>.Instance.Open( HelpDialog.HelpType.ADVANCE_MOVE, null, false, SceneManager.SCENE_TYPE.TITLE );
    }

    public void ClickSoundButton()
    {
        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        // Both flags flip together, then the button texture follows the new sound-effect flag and
        // BGM restarts with MAIN_00 when sound is on.
        SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
        SingletonCustom<AudioManager>.Instance.ReverseSeFlg();

        //サウンド状況確認
        if ( !SingletonCustom<AudioManager>.Instance.GetSeFlg() )
        {
            if ( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName = "btn_sound_off_english";
            }
            else
            {
                mSoundButton.TextureName = "btn_sound_off";
            }
            SingletonCustom<AudioManager>.Instance.BgmStop();
        }
        else
        {
            if ( Define.IsEnglishLanguage() )
            {
                mSoundButton.TextureName = "btn_sound_on_english";
            }
            else
            {
                mSoundButton.TextureName = "btn_sound_on";
            }
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0, 0.5f);
        }
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
    }

    public void ClickTitleButton()
    {
        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT );
    }

    public void ClickRetryButton()
    {
        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) return;
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
        // The pause level is cleared before the request, while the menu is still shown.
        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
        SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge( new NiftyNetwork.CallBackData(( NiftyNetwork.ReturnData _data )
        => {
            //通信失敗
            if ( _data.result == NiftyNetwork.RESULT.FALSE )
            {
                Debug.Log("通信失敗");
                // On failure a dialog opens, with ToTitle named as the handler on this object;
                // taking the name from a delegate keeps it in step if the method is renamed.
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(
                                                "通信に失敗しました"
                                                + System.Environment.NewLine
                                                + "タイトルへ戻ります",
                                                     gameObject,
                                                    new System.Action( ToTitle ).Method.Name
                                                       );
            }
            else
            {
                Debug.Log("通信成功");
                // The fetched stage data is stored before NextScene loads the mode.
                GameSaveData.SetGoEraserStageData( _data.challengeStage.stageData );
                SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT );
            }
        } ) );
    }

    private void ToTitle()
    {
        // The dialog's handler loads the title scene without the fade check or click sound.
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT );
    }
}
