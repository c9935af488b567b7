/*
 * Runs the point-earning dialog: its opening and closing animations, a touch blocker, the shown
 * point total, and the reward and video-ad buttons. Update polls once a second. While the dialog
 * is fully open, each poll asks AdManager for reward points through UpdatePoint, refreshes the
 * total and places the reward button according to whether video ads are available. mDialogShowFlg
 * gates this polling and turns true only 0.5 s after OpenDialog, when the grow tween ends.
 * DialogContract clears it at once and runs the end callback after the 0.5 s shrink.
 */
using System.Collections;
using UnityEngine;

public class PointGetManager : SingletonCustom<PointGetManager>
{
    //アニメーション用オブジェクト
    [SerializeField] GameObject mDialogAnchor;
    //アニメーション用オブジェクトのアンカー
    [SerializeField] GameObject[] mRewradAnchor;
    //ポイント数のオブジェクト
    [SerializeField] NumberSpriteManager mHavePoint;
    [SerializeField] GameObject mTouchBlock;

    [SerializeField] GameObject mRewardObj;
    [SerializeField] GameObject mVideoAdsObj;

    //ダイアログ表示中のフラグ
    bool mDialogShowFlg;

    [SerializeField]
    Object_Stress mRewardButtonStress;

    [SerializeField]
    GameObject mRewardButton;

    float mPointCheckInterval;

    //アニメーション終了後に実行されるメソッド
    System.Action callBackEndProcess;

    public void UpdatePoint(int _value)
    {
        // While the dialog is open, the display shows the sum before the save call. Example: with
        // 120 stored and 30 earned, it shows 150.
        if (mDialogShowFlg)
        {
            mHavePoint.SetNumber("" + (GameSaveData.GetEraserPoint() + _value), -1, NumberSpriteManager.FONT_TYPE.MAX);
        }
        GameSaveData.AddEraserPoint(_value);
    }

    void Update()
    {
        // The button's stress effect runs only while the dialog is open and TouchManager reports
        // no hit on the button.
        mRewardButtonStress.enabled = mDialogShowFlg && !SingletonCustom<TouchManager>.Instance.CheckHitObject(mRewardButton, 0);

        mPointCheckInterval -= Time.deltaTime;
        if (mPointCheckInterval <= 0.0f)
        {
            if (mDialogShowFlg)
            {
                AdManager.Instance.GetRewardPoint(UpdatePoint);
                mHavePoint.SetNumber("" + GameSaveData.GetEraserPoint(), -1, NumberSpriteManager.FONT_TYPE.MAX);

                if (AdManager.Instance.IsVideoAdsEffectively())
                {
                    mVideoAdsObj.SetActive(true);
                    mRewardObj.transform.position = mRewradAnchor[0].transform.position;
                }
                else
                {
                    mVideoAdsObj.SetActive(false);
                    mRewardObj.transform.position = mRewradAnchor[1].transform.position;
                }
            }

            // With the dialog hidden, the point check still runs on the title scene.
            if (!mDialogAnchor.activeSelf && SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE))
            {
                AdManager.Instance.GetRewardPoint(UpdatePoint);
            }

            // Resetting to 1.0 after each check makes the checks run about once a second. The
            // first check runs on the first frame, because the interval starts at 0.
            mPointCheckInterval = 1.0f;
        }
    }

    public bool IsOpenDialog()
    {
        return mDialogAnchor.activeSelf;
    }

    public void OpenDialog()
    {
        mTouchBlock.SetActive(true);
        mDialogAnchor.SetActive(true);

        // mCalcVector3 is a shared scratch vector, and the scale is set to full size before the
        // number is set.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = CalcManager.mCalcVector3.z = 1.0f;
        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;

        //スコア表示をするため、数値を事前に変更しておく
        mHavePoint.SetNumber("" + GameSaveData.GetEraserPoint(), -1, NumberSpriteManager.FONT_TYPE.MAX);

        mRewardButtonStress.Reset();

        // Vector3 is a struct, so this assignment copies the zero vector and setting z leaves
        // mVector3Zero unchanged; the dialog then starts at scale (0, 0, 1).
        CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
        CalcManager.mCalcVector3.z = 1.0f;

        if (AdManager.Instance.IsVideoAdsEffectively())
        {
            mVideoAdsObj.SetActive(true);
            mRewardObj.transform.position = mRewradAnchor[0].transform.position;
        }
        else
        {
            mVideoAdsObj.SetActive(false);
            mRewardObj.transform.position = mRewradAnchor[1].transform.position;
        }

        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;

        //0から1に大きくさせるようにする
        iTween.ScaleTo(mDialogAnchor, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.0f));
        // The first tween sets X and Y to 0 at once, and the second grows them to 1 over 0.5 s
        // with overshoot. The 0.5 s wait in _OpenDialogFinish matches that length.
        iTween.ScaleTo(mDialogAnchor, iTween.Hash(iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, 0.5f,
             iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        StartCoroutine(_OpenDialogFinish());
    }

    public IEnumerator _OpenDialogFinish()
    {
        yield return new WaitForSeconds(0.5f);

        mDialogShowFlg = true;
    }

    //小さくさせるようにするメソッド
    public void DialogContract()
    {
        iTween.ScaleTo(mDialogAnchor, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));

        // The flag is cleared before the shrink starts, so during the whole animation Update stops
        // polling and UpdatePoint stops updating the display.
        mDialogShowFlg = false;

        StartCoroutine(DialogClose());
    }

    public IEnumerator DialogClose()
    {
        yield return new WaitForSeconds(0.5f);
        
        Debug.Log("DialogClose");
        
        mDialogAnchor.SetActive(false);
        mTouchBlock.SetActive(false);
        
        // The callback is not cleared after it runs, so it fires on every later close until it is
        // replaced or reset.
        if (callBackEndProcess != null)
        {
            callBackEndProcess();   
        }
    }

    /// <summary>
    /// ポイント獲得するためのオファーウォールを表示する
    /// </summary>
    public void ClickRewardButton()
    {
        AdManager.Instance.ShowTapjoyOfferWall();
        Debug.Log("ClickRewardButton");
    }

    public void ClickMovieAdButton()
    {
        AdManager.Instance.PlayVideoAd(false, null);
        Debug.Log("ClickMovieAdButton");
    }

    public void SetCallBackEndProcess(System.Action _callBack)
    {
        callBackEndProcess = _callBack;
    }

    public void AddCallBackEndProcess(System.Action _callBack)
    {
        // += chains handlers, and they run in the order they were added; SetCallBackEndProcess
        // replaces them all.
        callBackEndProcess += _callBack;
    }

    public void ResetCallBackEndProcess()
    {
        callBackEndProcess = null;
    }
}
