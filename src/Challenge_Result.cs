/*
 * Drives the challenge result screen. ChallengeClear or ChallengeFailed sets up the result art,
 * buttons and sounds, and Update then fades the chosen mark in after a 0.6 second delay that
 * matches the iTween scale-in delay. In party battle a clear shows a prefab loaded from Resources
 * and parented to the result anchor; other modes show the tilted clear mark plus cracker and
 * confetti effects. Update also shows or hides the native icon ad as fades, dialogs and the
 * screenshot dialog come and go, with mIconAdFlg recording the last request. Navigation buttons
 * ignore input during fades and while the collabo stage guard holds.
 */
using UnityEngine;
using System.Collections;

public class Challenge_Result : MonoBehaviour
{
    /// <summary>
    /// Activated by ChallengeClear (non-battle modes) and ChallengeFailed respectively.
    /// </summary>
    public GameObject mClearAnchor;
	public GameObject mFailedAnchor;

	public tk2dSpriteController mClearMark;
	public tk2dSpriteController mFailedMark;

	public GameObject mOpenErasrDialogBack;
	public tk2dButtonController mEveryPlayRecordButton;

	/// <summary>
	/// Set by ChallengeClear or ChallengeFailed. It picks which mark Update fades and is one
	/// condition of IsCBCollaboClear.
	/// </summary>
	bool	mClearFlg;

	/// <summary>
	/// Enabled per result: a coop clear gets Next, and every other clear or failure gets Retry.
	/// </summary>
	public	GameObject	mRetryButton;
	public	GameObject	mNextButton;

	//メニューに戻るテキスト
	[SerializeField][Header("メニューに戻るボタンテキスト")] private TextMesh mMenuButtonText;

	//クラッカーエフェクト
	[SerializeField][Header("クラッカーエフェクト")] private ParticleSystem mCrackerEffect;
	[SerializeField][Header("紙吹雪エフェクト")] private ParticleSystem mConfettiEffect;

	//パーティーバトルのデータ.
	GameObject	mPartyBattleRankData;
	/// <summary>
	/// Holds either the draw prefab or the multi-winner prefab; the single-winner rank prefab goes
	/// to mPartyBattleRankData instead.
	/// </summary>
	GameObject	mPartyBattleDraw;

	//リザルトアンカー
	[SerializeField][Header("リザルトアンカー")]private Transform mResultAnchor;

	private static readonly string PREF_OPEN_ERASER = "PREF_OPEN_ERASER";

	/// <summary>
	/// Seconds for a mark's alpha to go from 0 to 1 once the 0.6 s delay has passed. For example,
	/// at mTime 0.725 the alpha is (0.725 - 0.6) / 0.25 = 0.5, and it reaches 1 at 0.85.
	/// </summary>
	float FADE_IN_TIME = 0.25f;

	/// <summary>
	/// Seconds accumulated from the first Update of this component.
	/// </summary>
	float mTime;

	//-------------------------------------------------.
	//	初期化.
	//-------------------------------------------------.
	private void Start()
	{
		//ボタンテキスト書き換え
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE))
		{
			mMenuButtonText.text = "対戦" + System.Environment.NewLine + "セレクト";
		}
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP))
		{
			mMenuButtonText.text = "協力" + System.Environment.NewLine + "セレクト";
		}
	}

	//---------------------------------------.
	//	更新処理.
	//---------------------------------------.
	public void Update()
	{
		mTime += Time.deltaTime;
		// For the first 0.6 s nothing fades and the icon ad is not toggled. This is the same delay
		// given to the iTween scale-in, so the fade and the scale start together.
		if( mTime < 0.6f )
		{
			return;
		}

		// The clear mark fades while the flag is set and its alpha is below 1; otherwise the other
		// branch fades the failed mark. The ratio exceeds 1 after 0.85 s and is clamped.
		if( mClearFlg && mClearMark.ColorA < 1.0f )
		{
			mClearMark.ColorA = (mTime-0.6f) / FADE_IN_TIME;
			if( mClearMark.ColorA > 1.0f )
			{
				mClearMark.ColorA = 1.0f;
			}
		}
		else
		{
			mFailedMark.ColorA   = (mTime-0.6f) / FADE_IN_TIME;
			if( mFailedMark.ColorA > 1.0f )
			{
				mFailedMark.ColorA = 1.0f;
			}
		}

		//フェード中かつダイアログ表示時、またはペイント時はアイコン消す
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() &&
			SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ||
			SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() )
		{
			// && binds tighter than ||, so the icon is hidden either when a fade coincides with an
			// open dialog or whenever the screenshot dialog is up. mIconAdFlg keeps Hide from
			// being called every frame.
			if( mIconAdFlg )
			{
				CloseImobileIconAd();
			}
		}
        else if(!mIconAdFlg)
		{
			// Otherwise the icon ad is shown again, once, after the hiding condition clears.
			ShowImobileIconAd();
		}
	}

	//---------------------------------------.
	//	挑戦成功時の処理.
	//---------------------------------------.
	public void ChallengeClear()
	{
		//クリア音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_CLEAR, false);

		// Set before the mode branches, because IsCBCollaboClear and Update both read it.
		mClearFlg = true;

		//独自処理.
		//パーティーバトルの場合
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE))
		{
			//引き分けの場合.
			if (SingletonCustom<Challenge_StageManager>.Instance.IsDraw())
			{
				// Instantiated at the anchor's position and then parented. Assigning
				// transform.parent keeps the world position.
				mPartyBattleDraw = (GameObject)Object.Instantiate(Resources.Load("Challenge/UI/PartyBattleDraw"), mResultAnchor.position, Quaternion.identity);
				mPartyBattleDraw.transform.parent = mResultAnchor;
			}
			//複数人クリアの場合.
			else if (SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNoNum() > 0)
			{
				mPartyBattleDraw = (GameObject)Object.Instantiate(Resources.Load("Challenge/UI/PartyBattleMultiWinPlayer"), mResultAnchor.position, Quaternion.identity);
				mPartyBattleDraw.transform.parent = mResultAnchor;
			}
			//単独クリアの場合.
			else
			{
				// The prefab path ends with the player count: for example, 3 players loads
				// PartyBattleRankData3, so a prefab must exist for each player count that can
				// reach here.
				mPartyBattleRankData = (GameObject)Object.Instantiate(Resources.Load("Challenge/UI/PartyBattleRankData/PartyBattleRankData" + SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()), mResultAnchor.position, Quaternion.identity);
				mPartyBattleRankData.transform.parent = mResultAnchor;
			}

			//リトライボタンの表示.
			mRetryButton.SetActive(true);
		}
		else
		{
			// マーカーを傾ける.
			mClearMark.ColorA = 0.0f;
			// Random.Range with int arguments excludes the upper bound, so the tilt is -10 to 9
			// degrees.
			mClearMark.transform.SetLocalEulerAnglesZ(Random.Range(-10, 10));
			// The mark scales from 3x down to its own size over 0.5 s after a 0.6 s delay. Its
			// alpha starts at 0, and Update begins fading it in at the same 0.6 s mark.
			iTween.ScaleFrom(mClearMark.gameObject, iTween.Hash(
				iTween.PARAM_LIST.X, 3.0f,
				iTween.PARAM_LIST.Y, 3.0f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart,
				iTween.PARAM_LIST.DELAY, 0.6f));
            mClearAnchor.SetActive(true);
			// Particles and cracker sounds start at 1.0 s, just before the scale-in ends at 1.1 s.
			StartCoroutine(_PlayCrackerEffect(1.0f));
		}

		//協力プレイの場合.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP))
		{
			//ネクストボタンの表示.
			mNextButton.SetActive(true);

			//最新のクリア状態を保存する(※選んだチャレンジをプレイできるフラグ)
			Challenge_Data.SetChallengeClearData(
													Challenge_Data.GetChallengeTye(),
													Challenge_Data.GetSelectChallengeAreaNo(),
													Challenge_Data.GetSelectChallengeNo(),
													true
												);
        }
        else
        {
			//リトライボタンの表示.
			mRetryButton.SetActive(true);
		}

		//ネイティブアイコン広告表示
		ShowImobileIconAd();
		// The native icon ad is shown at once; the interstitial follows 1.5 s later through
		// _ShowAd.
		StartCoroutine(_ShowAd());
	}

	//--------------------------.
	//	アニメーション終了時.
	//--------------------------.
	private IEnumerator _PlayCrackerEffect(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);

		mCrackerEffect.Play();
		mConfettiEffect.Play();

		// Two cracker sounds play, at 0 and 0.25 s after the particles start, each on its own
		// coroutine so they overlap the remaining wait.
		for (int i = 0; i < 2;++i )
		{
			StartCoroutine(_PlayCrackerSE(i * 0.25f));
		}

		//レビューダイアログ表示
		yield return new WaitForSeconds(1.0f);
		// The review dialog comes 1 s after the particles, about 2 s after ChallengeClear.
		AdManager.Instance.ShowReviewDialog();
	}

	//--------------------------.
	//	アニメーション終了時.
	//--------------------------.
	private IEnumerator _PlayCrackerSE(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);

		//クリア音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER, false);
	}

	//---------------------------------------.
	//	挑戦失敗時の処理.
	//---------------------------------------.
	public void ChallengeFailed()
	{
		//失敗音.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_FAILED, false);

		// マーカーを傾ける.
		mFailedMark.ColorA = 0.0f;
		mFailedMark.transform.SetLocalEulerAnglesZ(Random.Range(-10, 10));
		iTween.ScaleFrom(mFailedMark.gameObject, iTween.Hash(
			iTween.PARAM_LIST.X, 3.0f,
			iTween.PARAM_LIST.Y, 3.0f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart,
			iTween.PARAM_LIST.DELAY, 0.6f));

		// Clearing the flag makes Update fade the failed mark and switches off the collabo guard.
		mClearFlg = false;
		mFailedAnchor.SetActive(true);
			
		//リトライボタンの表示.
		mRetryButton.SetActive(true);

		//ネイティブアイコン広告表示
		ShowImobileIconAd();

		StartCoroutine(_ShowAd());
    }

	//-------------------------------------------------.
	//	タイトル画面ボタンが押された時の処理.
	//-------------------------------------------------.
	public void ClickTitleButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//シーン遷移中CB協力ステージチェック
		if(IsCBCollaboClear())
		{
			return;
		}

		//シーン遷移.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		
		//決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
		//Result画面鳴ってるジングルを止める
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
     }

    //-------------------------------------------------.
    //	リトライボタンが押された時.
    //-------------------------------------------------.
    public void ClickRetryButton()
    {
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//シーン遷移中CB協力ステージチェック
		if(IsCBCollaboClear())
		{
			return;
		}

		//シーン遷移.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false);

		//決定音.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
		//Result画面鳴ってるジングルを止める
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
		
		// A static flag, so it outlives this screen when the CHALLENGE scene is loaded.
		Scene_Challenge.gsChallengeRetry = true;
    }

    //-------------------------------------------------.
    //	Twitterシェアボタンが押された時.
    //-------------------------------------------------.
	public void ClickTwitterButton()
    {
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//Twitter起動
		AdManager.Instance.ShowShareTwitter("パーティーに特化した消しゴム落とし" + System.Environment.NewLine + "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine + "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.eraserparty");

		//決定音.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    //-------------------------------------------------.
    //	Lineシェアボタンが押された時.
    //-------------------------------------------------.
	public void ClickLineButton()
    {
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//Line起動
		AdManager.Instance.ShowShareLine("パーティーに特化した消しゴム落とし" + System.Environment.NewLine + "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine + "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.eraserparty");

		//決定音.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

	//-------------------------------------------------.
	//	チャレンジボタンが押された時の処理.
	//-------------------------------------------------.
	public void ClickChallengeButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//シーン遷移中CB協力ステージチェック
		if(IsCBCollaboClear())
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

    //--------------------------.
    //	ネクストボタンが押された時.
    //--------------------------.
    public void ClickNextButton()
    {
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//シーン遷移中CB協力ステージチェック
		if(IsCBCollaboClear())
		{
			return;
		}

		//同じ面の5個目でなければ次のセットに進める.
		if (Challenge_Data.GetSelectChallengeNo() < Challenge_Data.CHALLENGE_ONESET_NUM - 1)
		{
			//次のセットに移行
			Challenge_Data.SetSelectChallengeNo(Challenge_Data.GetSelectChallengeNo() + 1);

			//シーン遷移.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT, false);
		}
		//全てチャレンジをクリアしていたらセレクト画面へ戻る.
		else
		{
			//シーン遷移.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}

		//決定音.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
		//Result画面鳴ってるジングルを止める
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);
	}

	/// <summary>
	/// Records whether the native icon ad was last shown (true) or hidden. OnDisable hides the ad
	/// without changing it.
	/// </summary>
	bool mIconAdFlg;

	//imobileアイコン広告表示
	private void ShowImobileIconAd()
	{
		mIconAdFlg = true;
		AdManager.Instance.ShowNativeAd(true);
	}

	//imobileアイコン広告非表示
	private void CloseImobileIconAd()
	{
		mIconAdFlg = false;
		AdManager.Instance.HideNativeAd(true);
	}


	//広告表示処理.
	IEnumerator _ShowAd()
	{
		//表示されている場合
		if (gameObject.activeSelf)
		{
			// Waits 1.5 s, then checks again that the result screen is still active before showing
			// the interstitial.
			yield return new WaitForSeconds(1.5f);
			//インタースティシャル
			if (gameObject.activeSelf)
			{
				AdManager.Instance.iMobileSetPercentage(30);
				AdManager.Instance.ShowInterstitial(1);
			}
		}
	}

	//非表示になった時、念のためネイティブ広告閉じる
	private void OnDisable()
	{
		// Hides the native ad whenever the object is deactivated, whatever mIconAdFlg holds.
		AdManager.Instance.HideNativeAd(true);
	}

	/// <summary>
	/// コラボガシャダイアログ表示
	/// </summary>
	/// <returns></returns>
	public IEnumerator ShowCBCollaboDialog(float _time = 0.0f)
	{
		//指定時間待つ(他のダイアログが被らないように)
		yield return new WaitForSeconds(_time);

		//ダイアログ表示
		SingletonCustom<ClusterBattleCollaboDialog>.Instance.Open();
	}

	//CBコラボステージ実行中かどうか
	private bool IsCBCollaboClear()
	{
		// True only after a clear on the collabo stage number while
		// ClusterBattleCollaboDialog.isCBDialogOpen is false. The navigation and screenshot
		// buttons return early while it holds, so none of them leaves until that static flag
		// becomes true.
		return (mClearFlg && !ClusterBattleCollaboDialog.isCBDialogOpen && Challenge_Data.GetSelectChallengeNo() == Challenge_Data.CB_COLLABO_STAGE_NO);
	}

	/// <summary>
	/// スクリーンショットオプションボタンを押した時.
	/// </summary>
	public void ClickScreenShotButton()
	{
		//フェード中の場合.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		//シーン遷移中CB協力ステージチェック
		if(IsCBCollaboClear())
		{
			return;
		}

		// SendMessage calls ClickScreenShotButton on every component of the parent GameObject, and
		// by default logs an error if none of them has that method.
		transform.parent.gameObject.SendMessage("ClickScreenShotButton");
	}
}
