/*
 * Runs the endless-mode result screen after a failed run as a state machine built on
 * StateBaseClass. Init stores the run's area as the best record when it is higher, shows the
 * current and best areas and the earned points, shows ads, and switches into the new-record
 * animation when a saved flag asks for it. Half a second later it starts a chain of dialogs
 * announcing newly unlocked sub characters, one at a time. The buttons return to the title, retry,
 * open the leaderboard, share, or open a point dialog, and each does nothing while SceneManager is
 * fading. Progress and flags are kept in PlayerPrefs and GameSaveData.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

// クラス基本情報
// クラス名     : ResultEndlessFailedManager
// 概要         : エンドレスモードの失敗時の管理クラス
// 注意         : 

/// <summary>
/// ResultEndlessFailedManagerクラスの定義
/// </summary>
public class ResultEndlessFailedManager : StateBaseClass {

    /// <summary>
    /// Prefix of one PlayerPrefs key per sub character, with the index appended: index 3 uses
    /// PREF_OPEN_UNLOCK_DIALOG3. A value of 1 means that character's dialog has been shown.
    /// </summary>
    private const string PREF_OPEN_UNLOCK_DIALOG = "PREF_OPEN_UNLOCK_DIALOG";

	#region public 変数
	
    /// <summary>
    /// Indexed by platformNo, which Init sets to 0, so element 0 must exist here and in mHanamaru
    /// and mGetPointNum.
    /// </summary>
    public tk2dSpriteController[] mTextNewRecord;       // ニューレコード対応の文字

    /// <summary>
    /// Overwritten in StateNewRecordInit with the text's rotation at that moment, which becomes the
    /// angle the spin ends on.
    /// </summary>
    public Vector3 mTextNewRecordDefRot;                // 倒す前のニューレコードの文字の向き

    public tk2dSpriteController[] mHanamaru;            // 花丸の演出

    public GameObject[] mConfettiEffect;                // 花吹雪の演出

    public TextMesh mNowStageNum;                       // 今回のスコア
    public TextMesh mMaxStageNum;                       // 最大スコア

    public NumberExpandEffect mNumberEffectPref;               // 数字演出のプレファブ
    private NumberExpandEffect mNumberEffect;                  // 数字演出

    public NumberSpriteManager[] mGetPointNum;          // 取れたポイントの数値マネージャ
	#endregion

	#region プライベート 変数
	
    // インデックス No
    private int platformNo;

    // ニューレコードの流れるまでの時間
    public float NEW_RECORD_ROT_DELAY = 0.5f;

    // ニューレコードの流れる時間
    public float NEW_RECORD_ROT_TIME = 1.0f;

    // ニューレコードの回転方向
    public float NEW_RECORD_ROT = 360.0f;

    // アイコン広告表示フラグ
    private bool mIconAdFlg;

    // リザルトオブジェクトのアンカー
    [SerializeField]
    private GameObject[] resultObjectAnchor;

    // サブキャラ名前
    private string[] subCharaName = new string[6] { "いちごちゃん", "定規くん", "エンピツくん", "赤エンピツくん", "ふでばこくん", "イナズマン" };

	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

	#endregion

	#region  パブリック メソッド
	
    /// <summary>
    /// 再開時に呼ばれます
    /// </summary>
    /// <remarks></remarks>
    public override void Resume()
    {
        base.Resume();
        ShowImobileIconAd();
    }

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickMovieAdButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        SingletonCustom<PointGetManager>.Instance.OpenDialog();

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    // 初期状態にする
    public override void Init()
    {
        platformNo = 0;

        // The best record only rises: with a run reaching 12 and a stored best of 9, 12 is saved.
        // It is saved before ShowEndlessStageNum so the best shown includes this run.
        if (GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData())
        {
            GameSaveData.SaveEndlessClearData(GameSaveData.LoadEndlessNowData());
        }

        ShowEndlessStageNum();

        // 広告を出す
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        AdManager.Instance.iMobileSetPercentage(30);
        AdManager.Instance.ShowInterstitial(1);

        CloseImobileIconAd();

        // Index 0 is marked as shown every time, and the loop also skips index 0, so it never gets
        // a dialog. The check of the remaining characters starts 0.5 s later through a method-name
        // Invoke.
        SetUnlockDialogFlg(0);

        // サブキャラの解放を確認する
        Invoke(GetDelegateName.GetName(ShowSubCharaUnlockDialog), 0.5f);
    }

    void OnDisable()
    {
        // Cancels a pending dialog check, so the chain stops when the screen is turned off.
        CancelInvoke();
    }

    /// <summary>
    /// サブキャラの解放をダイアログで表示する
    /// </summary>
    void ShowSubCharaUnlockDialog()
    {
        for( int i = 0; i < subCharaName.Length; i++ )
        {
            // Only the first character that is unlocked and not yet shown opens a dialog; the
            // break leaves the rest for the next pass.
            if (GameSaveData.IsUnlockSubCharaEraser(i) && !IsOpenUnlockDialog(i) && i != 0)
            {
                SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog(subCharaName[i] + 
                    "が" + System.Environment.NewLine + "仲間になりました！" + System.Environment.NewLine + "「進め！消しゴムくん」で" + 
                    System.Environment.NewLine + "使用できます", new GameObject[] { gameObject },
                    new string[] { GetDelegateName.GetName(CloseSubCharaUnlockDialog) }, new string[] { "閉じる" }, 8, true);

                // Marked as shown when the dialog opens, before it is closed, so each character is
                // announced at most once even if the screen goes away meanwhile.
                SetUnlockDialogFlg(i);

                break;
            }
        }
    }

    /// <summary>
    /// サブキャラの解放ダイアログが閉じられた時に呼ばれます
    /// </summary>
    void CloseSubCharaUnlockDialog()
    {
        // Closing schedules another pass 0.8 s later, which opens the next pending character. When
        // none remain, the pass opens nothing and the chain ends.
        Invoke(GetDelegateName.GetName(ShowSubCharaUnlockDialog), 0.8f);
    }

    /// <summary>
    /// サブキャラ解放のダイアログが閉じられたかフラグを立てる
    /// </summary>
    /// <param name="_subCharaNo"></param>
    void SetUnlockDialogFlg(int _subCharaNo)
    {
        PlayerPrefs.SetInt(PREF_OPEN_UNLOCK_DIALOG + _subCharaNo, 1);
        // Saved immediately, so the shown mark survives if the app closes while the dialog is
        // open.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// サブキャラ解放のダイアログ表示フラグを取得する
    /// </summary>
    /// <param name="_subCharaNo"></param>
    bool IsOpenUnlockDialog(int _subCharaNo)
    {
        // Absent keys read as 0, so a character never recorded counts as not shown.
        return PlayerPrefs.GetInt(PREF_OPEN_UNLOCK_DIALOG + _subCharaNo, 0) == 1 ? true : false;
    }

    /// <summary>
    /// エンドレスの最大ランク番号を表示
    /// </summary>
    public void ShowEndlessStageNum()
    {
        mNowStageNum.text = "エリア " + Scene_Main.GetEndlessStageNum();

        mMaxStageNum.text = "エリア " + GameSaveData.LoadEndlessClearData();

        // Points shown are ten per cleared area from AREA_CLEAR_NUM: 7 areas display 70, and none
        // displays 0.
        mGetPointNum[platformNo].SetNumber((PlayerPrefs.GetInt("AREA_CLEAR_NUM" , 0) * 10).ToString() , 0.3f , NumberSpriteManager.FONT_TYPE.MAX);

        // The new-record effects play only when the saved flag is set; otherwise the screen stays
        // without them.
        if( GetNewRecordFlg() )
        {
            SetState(StateNewRecordInit, StateNewRecord, false);
        }
    }

    /// <summary>
    /// ニューレコードの初期化
    /// </summary>
    private void StateNewRecordInit()
    {
        mTextNewRecord[platformNo].gameObject.SetActive(true);
        mHanamaru[platformNo].gameObject.SetActive(true);

        // All confetti objects are enabled, not only the one for platformNo.
        for (int i = 0; i < mConfettiEffect.Length; i++)
        {
            mConfettiEffect[i].SetActive(true);
        }

        iTween.ScaleTo(mTextNewRecord[platformNo].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0.8f,
                                                                     iTween.PARAM_LIST.Y, 0.8f,
                                                                     iTween.PARAM_LIST.TIME, NEW_RECORD_ROT_TIME));

        iTween.ScaleTo(mHanamaru[platformNo].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0.4f,
                                                                     iTween.PARAM_LIST.Y, 0.4f,
                                                                     iTween.PARAM_LIST.TIME, NEW_RECORD_ROT_TIME));

        // The current rotation is kept as the rest angle that the spin in StateNewRecord counts
        // back to.
        mTextNewRecordDefRot = mTextNewRecord[platformNo].transform.rotation.eulerAngles;

        
        StartCoroutine(_StartShake(NEW_RECORD_ROT_TIME));

        AdManager.Instance.ShowReviewDialog();
    }

    /// <summary>
    /// ニューレコードの処理
    /// </summary>
    private void StateNewRecord()
    {
        CalcManager.mCalcVector3 = mTextNewRecord[platformNo].transform.rotation.eulerAngles;
        // The z angle runs from rest minus NEW_RECORD_ROT back to rest as mStateTime goes from 0
        // to NEW_RECORD_ROT_TIME. With 360 and 1.0 s, it is rest-360 at 0, rest-180 at 0.5 s and
        // rest at 1.0 s.
        CalcManager.mCalcVector3.z = mTextNewRecordDefRot.z - NEW_RECORD_ROT * (1.0f - mStateTime / NEW_RECORD_ROT_TIME);

        // Once the time is up, the state moves to the empty StatePause and the angle is snapped to
        // exactly the rest value, so overshoot from a long frame does not leave the text tilted.
        if (mStateTime >= NEW_RECORD_ROT_TIME)
        {
            SetState(StatePause, true);
            CalcManager.mCalcVector3 = mTextNewRecordDefRot;
        }

        mTextNewRecord[platformNo].transform.rotation = Quaternion.Euler(CalcManager.mCalcVector3);
    }

    /// <summary>
    /// 停止状態
    /// </summary>
    private void StatePause()
    {
    }

    /// <summary>
    /// ニューレコードを表示するフラグを設定する
    /// </summary>
    public void SetNewRecordFlg(bool _flg)
    {
        PlayerPrefs.SetInt("MAIN_NEW_RECORD_FLG" , _flg ? 1 : 0);
    }

    /// <summary>
    /// ニューレコードを表示するフラグを取得する
    /// </summary>
    public bool GetNewRecordFlg()
    {
        // Stored as 1 or 0; a missing key reads as false.
        return PlayerPrefs.GetInt("MAIN_NEW_RECORD_FLG" , 0) == 1 ? true : false;
    }

    public IEnumerator _ShowClearTextEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public IEnumerator _ShowStageNum(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    public IEnumerator _StartShake(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

	/// <summary>
	/// スコアのシェイクのスターとエフェクト
	/// </summary>
	/// <param name="_waitTime"></param>
	/// <returns></returns>
	public IEnumerator _ShowStarEffect(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
	}
	
	/// <summary>
	/// ボタンを押されたら呼び出されます
	/// </summary>
	public void ClickTitleButton()
	{
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE , LoadingManager.FADE_TYPE.OUT , false);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);

        // The per-run cleared-area count is reset so the next run's points start from zero.
        PlayerPrefs.SetInt("AREA_CLEAR_NUM", 0);
        PlayerPrefs.Save();

        CloseImobileIconAd();
	}

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Retry clears the continue flag and restarts the saved endless progress at the stored
        // retry start area (0 if none). It also records whether that is the first area.
        PlayerPrefs.SetInt("CONTINUE_FLG", 0);
        PlayerPrefs.Save();

        GameSaveData.SaveEndlessNowData(PlayerPrefs.GetInt("PREF_RETRY_START_AREA" , 0));

        // 最初のエリアからかどうか
        if (PlayerPrefs.GetInt("PREF_RETRY_START_AREA", 0) == 0)
        {
            Scene_SingleAreaSelect.SetStartFirstAreaFlg(true);
        }
        else
        {
            Scene_SingleAreaSelect.SetStartFirstAreaFlg(false);
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN , LoadingManager.FADE_TYPE.OUT , false);

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SCHOOL_CHIME);

        PlayerPrefs.SetInt("AREA_CLEAR_NUM", 0);
        PlayerPrefs.Save();

        CloseImobileIconAd();
    }

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickRankingButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // A score is only submitted when the run started from the first area.
        if (Scene_SingleAreaSelect.GetStartFirstAreaFlg())
        {
            GameCenterManagerCustom.instance.SubmitLeaderBoard(GameSaveData.ENDLESS_DATA_LEADER_BOARD_NO, GameSaveData.LoadEndlessNowData());
        }

        if (GameCenterManagerCustom.instance.IsConnect())
        {
            if (Scene_SingleAreaSelect.GetStartFirstAreaFlg())
            {
                GameCenterManagerCustom.instance.SubmitLeaderBoard(GameSaveData.ENDLESS_DATA_LEADER_BOARD_NO, GameSaveData.LoadEndlessNowData());
            }

            GameCenterManagerCustom.instance.ShowLeaderBoard(0);
        }
        else
        {
            // Without a connection, this click only asks to connect; the board is not shown until
            // a later click.
            GameCenterManagerCustom.instance.Connect();
        }

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickTwitterButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Share text is passed to AdManager; the fade check above keeps it from opening during a
        // transition.
        AdManager.Instance.ShowShareTwitter("パーティーに特化した消しゴム落とし"
            + System.Environment.NewLine + "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine
            + "アプリURL : https://play.google.com/store/apps/details?id=com.example.eraserparty");

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickLineButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        AdManager.Instance.ShowShareLine("パーティーに特化した消しゴム落とし"
            + System.Environment.NewLine + "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine
            + "アプリURL : https://play.google.com/store/apps/details?id=com.example.eraserparty");
        
        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

    }

    private void ShowImobileIconAd()
    {
    }

    private void CloseImobileIconAd()
    {
    }
	#endregion
}
