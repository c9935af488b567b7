/*
 * Shows the strike cut-in text. StartStrikeCutIn makes the text opaque, grows it from zero scale
 * and starts the delete effect, while Update later fades the text out. The fade waits
 * TEXT_EXPAND_TIME plus FADE_DELAY, then lasts FADE_TIME, so with the defaults the text is gone
 * 1.8 seconds after the start.
 */
using UnityEngine;

//-----------------------------------
//カットインクラス
//-----------------------------------
public class StrikeCutIn : SingletonCustom<StrikeCutIn>
{
    //---------------------カットインメンバ---------------------//
    public tk2dSpriteController mCutInText; //カットイン文字
    private Vector3 mCutInTextDefPos;

    private Color mFadeColor;               //フェード色
    public float TEXT_EXPAND_TIME = 0.8f;   //文字拡大にかかる時間
    public float FADE_DELAY = 0.5f;         //フェードアウト開始待機時間
    public float FADE_TIME = 0.5f;          //フェードアウトにかかる時間

    public ParticleSystem[] mApperEffect;

    private bool mChangeColorFlg;           //色変更フラグ
    private float mChangeColorDelay;        //色変更待機時間
    private float mChangeColorTime;         //色変更時刻

    //---------------------カットインメンバ関数---------------------//
    public void Awake()
    {
        mFadeColor = Color.white;
        mFadeColor.a = 1.0f;
        mChangeColorFlg = false;
    }


    public void Update()
    {
        //色変更待機
        mChangeColorDelay -= Time.deltaTime;

        //色変更処理
        if (mChangeColorFlg && mChangeColorDelay <= 0)
        {
            mChangeColorTime -= Time.deltaTime;
            if (mChangeColorTime <= 0)
            {
                mCutInText.ColorA = 0;
                mChangeColorFlg = false;
            }
            else
            {
                // Alpha is the remaining share of FADE_TIME: 0.25 seconds left of 0.5 gives 0.5.
                mCutInText.ColorA = mChangeColorTime / FADE_TIME;
            }
        }
    }

    //文字カットイン
    public void STATE_STRIKE_CUT_IN()
    {
    }

    //文字カットインを開始
    public void StartStrikeCutIn()
    {
        if (Scene_Main.mEndlessFlg == false)
        {
            // Outside endless mode, the appear effect for the selected area plays, so mApperEffect
            // needs an entry for each area number.
            mApperEffect[Main3DObjectManger.GetSelectAreaNo()].Play();
        }


        mCutInText.ColorA = 1.0f;
        mChangeColorTime = FADE_TIME;
        mChangeColorDelay = TEXT_EXPAND_TIME + FADE_DELAY;
        mChangeColorFlg = true;

        // Snap the text to zero scale at once, then grow it to full size over TEXT_EXPAND_TIME.
        iTween.ScaleTo(mCutInText.gameObject, iTween.Hash(
                       iTween.PARAM_LIST.X, 0,
                       iTween.PARAM_LIST.Y, 0,
                       iTween.PARAM_LIST.TIME, 0
                       ));
        iTween.ScaleTo(mCutInText.gameObject, iTween.Hash(
                        iTween.PARAM_LIST.X, 1,
                        iTween.PARAM_LIST.Y, 1,
                        iTween.PARAM_LIST.TIME, TEXT_EXPAND_TIME
                       ));



        // The delete effect gets the same delay as the fade, so both start together. Endless mode
        // takes its area number from Scene_Main instead of the selected area. The coroutine runs
        // on this object.
        if (Scene_Main.mEndlessFlg == false)
        {
            StartCoroutine(SingletonCustom<DirectionDeleteEffect>.Instance._StartDeleteEffect(Main3DObjectManger.GetSelectAreaNo(), TEXT_EXPAND_TIME + FADE_DELAY));
        }
        else
        {
            StartCoroutine(SingletonCustom<DirectionDeleteEffect>.Instance._StartDeleteEffect(Scene_Main.GetEndlessAreaNum(), TEXT_EXPAND_TIME + FADE_DELAY));
        }

    }
}
