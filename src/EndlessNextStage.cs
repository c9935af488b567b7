/*
 * Plays the banner shown between endless-mode stages. START_DIRECTION picks one of two sequences
 * from the stage number. One is a "next stage" banner whose texts and numbers slide to their
 * anchors while fading in, then fade out. The other, on every fifth stage, is a warning whose
 * frames slide apart while its text and backdrop fade in and out. Each sequence is a chain of
 * state pairs run through StateBaseClass, with mStateTime as the time spent in the current state.
 * Both chains end by returning to StatePause.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessNextStage : StateBaseClass
{
    public float FADE_IN_TIME = 1f;
    public float DIRECTION_DELAY = 0.5f;
    public float FADE_OUT_TIME = 1f;

    public float DEF_ALPHA = 0.5f;

    // 通常演出
    public TextMesh[]               mNextText;
    public NumberSpriteManager[]    mStageNum;
    public tk2dSpriteController     mAreaBack;
    public Transform                mMoveAnhor;
    public Transform                mAreaTextAnchor;
    public Transform                mStageNumAnchor;

    // 5ステージ毎
    public tk2dSpriteController mWarningText;
    public tk2dSpriteController[] mWarningFrame = new tk2dSpriteController[2];
    public Transform[] mWarningFrameAnchor =new Transform[2];
    public float WARNING_FRAME_SPEED    = 10f;
    public float WARNING_FADEIN_TIME    = 1f;
    public float WARNING_FADEOUT_TIME   = 1f;
    public float WARNING_DELAY_TIME     = 1f;

    public tk2dSpriteController mWarningBack;
    public float WARNING_BACK_ALPHA = 0.75f;

    /// <summary>
    /// Starts idle; nothing shows until START_DIRECTION is called.
    /// </summary>
    public override void Init()
    {
        SetState(StatePause, true);
    }

    public override void Resume()
    {
    }

    public void START_DIRECTION(int _areaNum, int _stageNum)
    {
        // Multiples of five, including 0, take the warning branch: stage 7 gets the normal banner
        // and stage 10 gets the warning.
        if (_stageNum % 5 != 0)
        {
            // 座標調整
            CalcManager.mCalcVector3 = mMoveAnhor.position;
            CalcManager.mCalcVector3.y = mNextText[0].transform.position.y;
            CalcManager.mCalcVector3.z = mNextText[0].transform.position.z;
            mNextText[0].transform.position = CalcManager.mCalcVector3;
            CalcManager.mCalcVector3.y = mStageNum[0].transform.position.y;
            CalcManager.mCalcVector3.z = mStageNum[0].transform.position.z;
            mStageNum[0].transform.position = CalcManager.mCalcVector3;
            // Mirror the x about this object's x: with this object at 0 and the anchor at 10, the
            // second pair starts at -10. Both arrays therefore need at least two elements.
            CalcManager.mCalcVector3.x = transform.position.x + (transform.position.x - CalcManager.mCalcVector3.x);
            // y and z here are still those of mStageNum[0]; they are only replaced afterwards, for
            // mNextText[1].
            mStageNum[1].transform.position = CalcManager.mCalcVector3;
            CalcManager.mCalcVector3.y = mNextText[1].transform.position.y;
            CalcManager.mCalcVector3.z = mNextText[1].transform.position.z;
            mNextText[1].transform.position = CalcManager.mCalcVector3;

            for (int i = 0; i < mNextText.Length; i++)
            {
                mNextText[i].gameObject.SetActive(true);
                // Text starts black at DEF_ALPHA, but StateFadeIn overwrites the alpha from its
                // first frame.
                mNextText[i].color = new Color(0, 0, 0, DEF_ALPHA);
            }

            for(int i = 0; i < mStageNum.Length; i++)
            {
                mStageNum[i].gameObject.SetActive(true);
                // Areas 0 to 2 all get the blue font; any other area number leaves the font as it
                // was.
                switch (_areaNum)
                {
                    case 0:
                        mStageNum[i].SetFont(NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
                        break;
                    case 1:
                        mStageNum[i].SetFont(NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
                        break;
                    case 2:
                        mStageNum[i].SetFont(NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
                        break;

                }
                mStageNum[i].SetNumber(_stageNum.ToString(), 0.8f);
                mStageNum[i].SetAlpha(DEF_ALPHA);
            }

            mAreaBack.gameObject.SetActive(true);
            SetState(StateFadeInInit, StateFadeIn, false);
        }
        else
        {
            // Warning text and backdrop start invisible while the frames start opaque at their
            // anchors, so every run begins from the same layout.
            mWarningText.ColorA = 0f;
            mWarningBack.ColorA = 0f;
            for (int i = 0; i < mWarningFrame.Length; i++)
            {
                mWarningFrame[i].transform.position = mWarningFrameAnchor[i].transform.position;
                mWarningFrame[i].ColorA = 1f;
            }
            SetState(StateWarningFadeInInit, StateWarningFadeIn, false);
        }
    }

    void StateFadeInInit()
    {
        for (int i = 0; i < mNextText.Length; i++)
        {
            // Both texts move to the same anchor x from mirrored starting sides, so they meet
            // there; the numbers below do the same.
            iTween.MoveTo(mNextText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, mAreaTextAnchor.position.x, iTween.PARAM_LIST.TIME, FADE_IN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }

        for (int i = 0; i < mStageNum.Length; i++)
        {
            iTween.MoveTo(mStageNum[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, mStageNumAnchor.position.x, iTween.PARAM_LIST.TIME, FADE_IN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.NEXT_AREA);
    }
    void StateFadeIn()
    {
        for (int i = 0; i < mNextText.Length; i++)
        {
            // Alpha grows linearly with time in the state: at 0.5 seconds with FADE_IN_TIME 1 it
            // is 0.5.
            mNextText[i].color = new Color(0, 0, 0, mStateTime / FADE_IN_TIME);
        }
        for (int i = 0; i < mStageNum.Length; i++)
        {
            mStageNum[i].SetAlpha(mStateTime / FADE_IN_TIME);
        }

        mAreaBack.ColorA = mStateTime / FADE_IN_TIME;

        // The fade-in ends once mStateTime reaches FADE_OUT_TIME. All alphas are then pinned to
        // exactly 1, so the fade-out starts from full opacity.
        if (mStateTime >= FADE_OUT_TIME)
        {
            for (int i = 0; i < mNextText.Length; i++)
            {
                mNextText[i].color = new Color(0, 0, 0, 1f);
            }
            for (int i = 0; i < mStageNum.Length; i++)
            {
                mStageNum[i].SetAlpha(1f);
            }
            mAreaBack.ColorA    = 1f;

            SetState(StateFadeOutInit, StateFadeOut, false);
            mIntervalTime = DIRECTION_DELAY;
        }
    }

    void StateFadeOutInit()
    {
    }
    void StateFadeOut()
    {
        for (int i = 0; i < mNextText.Length; i++)
        {
            // Mirror of the fade-in: alpha is 1 minus the elapsed share of FADE_OUT_TIME, so with
            // the default of 1 it is 0.25 at 0.75 seconds.
            mNextText[i].color = new Color(0, 0, 0, 1f - mStateTime / FADE_OUT_TIME);
        }
        for (int i = 0; i < mStageNum.Length; i++)
        {
            mStageNum[i].SetAlpha(1f - mStateTime / FADE_OUT_TIME);
        }

        mAreaBack.ColorA = 1f - mStateTime / FADE_OUT_TIME;

        // Pinning to 0 hides the banner exactly; its objects stay active for the next call.
        if (mStateTime >= FADE_OUT_TIME)
        {
            for (int i = 0; i < mNextText.Length; i++)
            {
                mNextText[i].color = new Color(0, 0, 0, 0f);
            }
            for (int i = 0; i < mStageNum.Length; i++)
            {
                mStageNum[i].SetAlpha(0f);
            }
            mAreaBack.ColorA    = 0f;
            SetState(StatePause, true);
        }
    }

    void StateWarningFadeInInit()
    {
        // The boss warning sound plays once, on entering the fade-in.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BOSS_WARNING);
    }
    void StateWarningFadeIn()
    {
        // Frame 0 moves right and frame 1 moves left at WARNING_FRAME_SPEED units per second,
        // scaled by frame time. The same movement continues through the fade-out.
        CalcManager.mCalcVector3 = mWarningFrame[0].transform.position;
        CalcManager.mCalcVector3.x += WARNING_FRAME_SPEED * Time.deltaTime;
        mWarningFrame[0].transform.position = CalcManager.mCalcVector3;

        CalcManager.mCalcVector3 = mWarningFrame[1].transform.position;
        CalcManager.mCalcVector3.x -= WARNING_FRAME_SPEED * Time.deltaTime;
        mWarningFrame[1].transform.position = CalcManager.mCalcVector3;

        mWarningText.ColorA = mStateTime / FADE_IN_TIME;
        // The backdrop follows the same ramp but is capped at WARNING_BACK_ALPHA; with the
        // defaults it reaches 0.75 after 0.75 seconds and stays there.
        mWarningBack.ColorA = mStateTime / FADE_IN_TIME;
        if (mWarningBack.ColorA >= WARNING_BACK_ALPHA)
        {
            mWarningBack.ColorA = WARNING_BACK_ALPHA;
        }
        if (mStateTime >= FADE_IN_TIME)
        {
            mWarningText.ColorA = 1f;
        }
        // The fade-out begins after WARNING_DELAY_TIME in this state, independently of the text's
        // alpha check above.
        if (mStateTime >= WARNING_DELAY_TIME)
        {
            SetState(StateWarningFadeOutInit, StateWarningFadeOut, false);
        }
    }

    public void StateWarningFadeOutInit()
    { 
    }
    public void StateWarningFadeOut()
    {
        CalcManager.mCalcVector3 = mWarningFrame[0].transform.position;
        CalcManager.mCalcVector3.x += WARNING_FRAME_SPEED * Time.deltaTime;
        mWarningFrame[0].transform.position = CalcManager.mCalcVector3;

        CalcManager.mCalcVector3 = mWarningFrame[1].transform.position;
        CalcManager.mCalcVector3.x -= WARNING_FRAME_SPEED * Time.deltaTime;
        mWarningFrame[1].transform.position = CalcManager.mCalcVector3;


        mWarningText.ColorA = 1f - mStateTime / FADE_OUT_TIME;
        // Scaling by WARNING_BACK_ALPHA lets the backdrop continue from its cap: with the defaults
        // it is 0.75 at the switch, 0.375 halfway through and 0 at the end.
        mWarningBack.ColorA = (1f - mStateTime / FADE_OUT_TIME)* WARNING_BACK_ALPHA;
        for (int i = 0; i < mWarningFrame.Length; i++)
        {
            mWarningFrame[i].ColorA = 1f - mStateTime / FADE_OUT_TIME;
        }
        // Text and frames are pinned to 0 before returning to idle.
        if (mStateTime >= FADE_OUT_TIME)
        {
            mWarningText.ColorA = 0f;

            for (int i = 0; i < mWarningFrame.Length; i++)
            {
                mWarningFrame[i].ColorA = 0f;
            }
            SetState(StatePause, true);
        }
    }

    /// <summary>
    /// Idle state; it does nothing each frame.
    /// </summary>
    public void StatePause()
    { 
    }
}
