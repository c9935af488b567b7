/*
 * Shows the multiplayer result screen. Init shows ads and switches on win or loss particles
 * according to the winner that MainEraserManager reports, storing a defined battle's outcome in
 * PlayerPrefs. Its buttons start a fade to the title or main scene, unless a fade is already
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class MultiResultManager : StateBaseClass
{
    public GameObject mClearText;
    public ParticleSystem mClearTextApperEffect;
    public ParticleSystem mClearTextEffect;
    public tk2dSpriteController mTextNewRecord;
    public Vector3 mTextNewRecordDefRot;
    private bool mNewRecordFlg;
    public GameObject mClearBack;
    public NumberSpriteManager[] mStageNum;
    private int mAreaNo;
    
    public ParticleSystem[] mConfettiEffect;
    [SerializeField]
    private ParticleSystem mLoseEffect;

    public float SCALE_TIME = 0.5f;
    public float STAR_SCALE = 0.3f;
    public float SCALE_DELAY = 0.3f;
    public float DIRECTION_DELAY = 0.5f;
    public float CLEAR_TEXT_EXPAND_TIME = 1f;
    public float NEW_RECORD_ROT_DELAY = 0.5f;
    public float NEW_RECORD_ROT_TIME = 1f;
    public float NEW_RECORD_ROT = 360f;
    public float SHAKE_POWER = 5f;

	//パーティクルを表示
	public override void Init () {

		
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        AdManager.Instance.iMobileSetPercentage(30);
        AdManager.Instance.ShowInterstitial(1);
        
        // In a defined battle only player 0's result counts. A win stores DEFINE_BATTLE_RESULT as
        // 1 and lights the first four confetti effects; anything else stores 0 and shows the loss
        // effect.
        if(PlayerPrefs.GetInt("DEFINE_BATTLE") == 1)
        {
		  if(SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == 0)
		  {
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT",1);
		  	for(int i=0;i<4;++i)
		  	{
		  		mConfettiEffect[i].gameObject.SetActive(true);
		  	}
		  }else{
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT",0);
		  	mLoseEffect.gameObject.SetActive(true);
		  }
		}else{
			// Outside a defined battle, the winner's number indexes mConfettiEffect directly, so
			// the array needs an entry for every possible winner.
			mConfettiEffect[(int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()].gameObject.SetActive(true);
		}

        // Writes the stored result to disk before the player can leave the screen.
        PlayerPrefs.Save();
    }

    public IEnumerator _StartShake(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }
    public IEnumerator _ShowStarEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
    }

    //ボタンが押された時の処理
	//Titleボタンが押された
	public void ClickTitleButton() {

        // Clicks during a fade are ignored, so a second scene change is not requested.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
	}


	//Retryボタンが押された
	public void ClickRetryButton() {

        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

        //SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1);
	}

	//Recordボタンが押された
	public void ClickRecoedButton () {

	}
}
