/*
 * Plays the endless-mode clear screen each time it is enabled. The clear text is snapped to zero
 * scale and grown back, and particles are started. Then the stage number for the current area pops
 * in and shrinks, and the backdrop shakes. Coroutines using WaitForSeconds stagger these steps
 * from the same public timing fields: with the defaults, the surrounding particles start at 0.8 s,
 * the number appears and starts shrinking at 1.8 s, and the shake starts at 2.3 s. Two buttons
 * change scene unless a fade is running.
 */
using UnityEngine;
using System.Collections;

// クラス基本情報
// クラス名     : ResultEndlessClearManager
// 概要         : エンドレスモードのクリア時の管理クラス
// 注意         : 

/// <summary>
/// ResultEndlessClearManagerクラスの定義
/// </summary>
public class ResultEndlessClearManager : MonoBehaviour {

	#region public 変数
	
	public GameObject mClearText;				// クリアの文字
    public ParticleSystem mClearTextApperEffect;        // クリア文字の演出
    public ParticleSystem mClearTextEffect;     // クリアの文字の周囲のパーティクル

    public GameObject mClearBack;               // クリアの演出対象の親オブジェクト

    /// <summary>
    /// Indexed by the area number from Scene_Main, so it needs an entry for every value that number
    /// can take.
    /// </summary>
    public NumberSpriteManager[] mStageNum;     // 数値POP

	#endregion

	#region プライベート 変数
	
	// エリア番号
    private int mAreaNo;
	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

    // 拡大時間
    public float SCALE_TIME = 0.5f;

    // 星のスケール
    public float STAR_SCALE = 0.3f;

    // 拡大開始時間
    public float SCALE_DELAY = 0.3f;

    // 方向回転時間
    public float DIRECTION_DELAY = 0.5f;

    // クリア文字が拡大しきるまでの時間
    public float CLEAR_TEXT_EXPAND_TIME = 1.0f;

    // 揺れの強さ
    public float SHAKE_POWER = 5.0f;

	#endregion

	#region  パブリック メソッド
	
	/// <summary>
	/// 画面がアクティブされたときに呼び出されます
	/// </summary>
	/// <remarks></remarks>
	public void OnEnable()
	{
		// The zero-time tween resets the scale first, so the grow-in below replays from nothing on
		// every enable.
		iTween.ScaleTo(mClearText.gameObject , iTween.Hash(
									iTween.PARAM_LIST.X , 0,
									iTween.PARAM_LIST.Y , 0,
									iTween.PARAM_LIST.TIME , 0));
		
		iTween.ScaleTo(mClearText.gameObject , iTween.Hash(
									iTween.PARAM_LIST.X , 1,
									iTween.PARAM_LIST.Y , 1,
									iTween.PARAM_LIST.TIME , CLEAR_TEXT_EXPAND_TIME));

        mClearTextApperEffect.Play();

        // Uses 0.8 of the expand time: the default 1.0 s gives 0.8 s, so the surrounding particles
        // start just before the text reaches full size.
        StartCoroutine(_ShowClearTextEffect(CLEAR_TEXT_EXPAND_TIME * 0.8f));
		
		// mAreaNo must be set before ShowEndlessStageNum, which indexes mStageNum with it.
		mAreaNo = Scene_Main.GetEndlessAreaNum();

        ShowEndlessStageNum();
	}

	/// <summary>
	/// エンドレスの最大ランク番号を表示
	/// </summary>
	public void ShowEndlessStageNum()
	{
		mStageNum[mAreaNo].SetNumber(Scene_Main.GetEndlessStageNum().ToString() , 3.0f , NumberSpriteManager.FONT_TYPE.MAX);
		
		// The number stays hidden at full scale until _ShowStageNum raises its alpha, at the same
		// moment the shrink tween below starts.
		mStageNum[mAreaNo].SetAlpha(0);
		
		iTween.ScaleTo(mStageNum[mAreaNo].gameObject , iTween.Hash(iTween.PARAM_LIST.X , 1.0f ,
                                                                   iTween.PARAM_LIST.Y , 1.0f ,
                                                                   iTween.PARAM_LIST.TIME , 0));

        // The delay is 0.3 + 1.0 + 0.5 = 1.8 s with the defaults. The number then shrinks linearly
        // to STAR_SCALE over SCALE_TIME, ending at 2.3 s when _ShowStarEffect shakes the backdrop.
        iTween.ScaleTo(mStageNum[mAreaNo].gameObject , iTween.Hash(iTween.PARAM_LIST.X , STAR_SCALE , 
                                                                   iTween.PARAM_LIST.Y , STAR_SCALE , 
                                                                   iTween.PARAM_LIST.TIME , SCALE_TIME , 
                                                                   iTween.PARAM_LIST.DELAY , SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY , 
                                                                   iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.linear));

        StartCoroutine(_ShowStageNum(SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));

        StartCoroutine(_ShowStarEffect(SCALE_TIME + SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
	}

    public IEnumerator _ShowClearTextEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);

        mClearTextEffect.Play();
    }

    public IEnumerator _ShowStageNum(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);

        mStageNum[mAreaNo].SetAlpha(1.0f);
    }

	/// <summary>
	/// スコアのシェイクのスターとエフェクト
	/// </summary>
	/// <param name="_waitTime"></param>
	/// <returns></returns>
	public IEnumerator _ShowStarEffect(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);

		iTween.ShakePosition(mClearBack , iTween.Hash("amount" , new Vector3(1 , 1 , 0) * SHAKE_POWER));
	}
	
	/// <summary>
	/// ボタンを押されたら呼び出されます
	/// </summary>
	public void ClickTitleButton()
	{
		// Clicks during a fade are ignored, so a scene change is not requested again
		// mid-transition.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE , LoadingManager.FADE_TYPE.OUT , false);
	}

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickNextButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT, false);
    }
	#endregion
	
}
