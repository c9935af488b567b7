/*
 * Runs the pause panel of a challenge. Start relabels the menu button for party battle or coop.
 * Each activation (OnEnable) matches the sound button image to the audio manager's SE flag, plays
 * a pause sound and shows a bottom banner. Every Click method is wired to a panel button and first
 * returns without effect while SceneManager reports a fade, so presses during a transition do
 * nothing. Resume deactivates this GameObject and clears the pause level, which is why OnEnable
 * runs again on the next pause. The other buttons leave through SceneManager.NextScene with a fade
 * out.
 */
using UnityEngine;

public class Challenge_Pause : MonoBehaviour 
{
	/// <summary>
	/// Its TextureName is switched between on and off images, with English variants, in both
	/// OnEnable and ClickSoundButton, so those two places must pick images the same way.
	/// </summary>
	public tk2dButtonController mSoundButton;

	//メニューに戻るテキスト
	[SerializeField][Header("メニューに戻るボタンテキスト")] private TextMesh mMenuButtonText;

	//-------------------------------------------------.
	//	初期化
	//-------------------------------------------------.
	private void Start()
	{
		//ボタンテキスト書き換え
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE))
		{
			// The two mode checks are independent. In single mode neither matches and the text set
			// in the scene is kept. The smaller character size is applied only together with the
			// two-line label.
			mMenuButtonText.text = "対戦" + System.Environment.NewLine + "セレクト";
			mMenuButtonText.characterSize = 8.0f;
		}
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP))
		{
			mMenuButtonText.text = "協力" + System.Environment.NewLine + "セレクト";
			mMenuButtonText.characterSize = 8.0f;
		}
	}

	//-------------------------------------------------.
	//	有効化時処理
	//-------------------------------------------------.
	public void OnEnable()
	{
		//サウンドボタンの設定.
		if (!SingletonCustom<AudioManager>.Instance.GetSeFlg())
		{
			// Sound off: the button shows the off image and BGM is stopped with the MAX_NUM index,
			// the same call ClickSoundButton makes when sound is turned off.
			if(Define.IsEnglishLanguage()) mSoundButton.TextureName = "btn_sound_off_english";
			else mSoundButton.TextureName = "btn_sound_off";
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		}
		else
		{
			// Sound on: only the image changes here, and BGM is not restarted, unlike in
			// ClickSoundButton.
			if (Define.IsEnglishLanguage()) mSoundButton.TextureName = "btn_sound_on_english";
			else mSoundButton.TextureName = "btn_sound_on";
		}

		//ポーズ音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//広告の表示.
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);
	}

	//-------------------------------------------------.
	//	更新
	//-------------------------------------------------.
	private void Update()
	{
		//フェード中じゃない.
		if( !SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			//エスケープキー押下，ゲームに戻る
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				// Escape, which Unity also reports for the Android back key, resumes through the
				// same method as the button, so the sound and banner changes happen there as well.
				ClickResumeButton();
			}
		}
	}

	//-------------------------------------------------.
	//	セレクトボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickSteseleButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//1人プレイの場合.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
		{
			//タイトル画面へ.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}
		//協力/対戦プレイの場合.
		else
		{
			//パーティーセレクト画面へ.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}

	//-------------------------------------------------.
	//	ゲームに戻るボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickResumeButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//ポーズを解除する.
		gameObject.SetActive(false);
		// Once the panel is deactivated its Update stops polling Escape, and the next activation
		// for a pause reruns OnEnable.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);

		//広告の非表示.
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		// After resume the top banner is hidden and the bottom banner is shown again.
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	//-------------------------------------------------.
	//	もう一度挑戦するボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickRetryButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//チャレンジ画面へ戻る.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false);
		// A static flag, so it outlives this panel when the CHALLENGE scene is loaded.
		Scene_Challenge.gsChallengeRetry = true;
	}

	//-------------------------------------------------.
	//	ヘルプボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickHelpButton()
	{
		//フェード中の場合.
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//対戦プレイの場合.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE))
		{
			//対戦プレイヘルプ画面を開く.
			SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.BATTLE_MODE, null,false,SceneManager.SCENE_TYPE.TITLE);
		}
		else
		{
			//協力プレイヘルプ画面を開く.
			SingletonCustom<HelpDialog>.Instance.Open(HelpDialog.HelpType.COOP_MODE, null, false, SceneManager.SCENE_TYPE.TITLE);
		}
	}

	//-------------------------------------------------.
	//	サウンドボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickSoundButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//bgm, seフラグ反転処理.
		SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
		// Both the BGM and SE flags are flipped, but only the SE flag is read afterwards to pick
		// the new state, so the two act as one sound switch.
		SingletonCustom<AudioManager>.Instance.ReverseSeFlg();

		//BGMを鳴らすかのフラグを見る.
		if (SingletonCustom<AudioManager>.Instance.GetSeFlg()==false)
		{
			// The image choice mirrors OnEnable so the button matches the new state.
			if (Define.IsEnglishLanguage()) mSoundButton.TextureName = "btn_sound_off_english";
			else mSoundButton.TextureName = "btn_sound_off";

			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		}
		else
		{
			if (Define.IsEnglishLanguage()) mSoundButton.TextureName = "btn_sound_on_english";
			else mSoundButton.TextureName = "btn_sound_on";
			// Turning sound back on starts BGM with MAIN_00, not with whichever track was playing
			// before.
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true);
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	//-------------------------------------------------.
	//	タイトルボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickTitleButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//タイトル画面へ.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	//-------------------------------------------------.
	//	チャレンジボタンが押された時の処理
	//-------------------------------------------------.
	public void ClickChallengeButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
		{
			return;
		}

		//ボタン音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		//1人プレイの場合.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE))
		{
			//タイトル画面へ.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}
		//協力/対戦プレイの場合.
		else
		{
			//パーティーセレクト画面へ.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}
}
