using UnityEngine;

/// <summary>
/// ゴー消しゲーム開始演出用
/// </summary>
public class GoEraserStart : StateBaseClass
{
    /// <summary>
    /// スタート演出に使用する文字のスプライト
    /// </summary>
    public tk2dSpriteController[] mStartText;
    /// <summary>
    /// スタート演出に使用する消しゴムくんのスプライト
    /// </summary>
    public tk2dSpriteController mStartEraser;

    /// <summary>
    /// 消しゴムくんのターゲット位置
    /// </summary>
    Vector3 mEraserTargetPos;

    ///<summary>
    ///文字を降らすまでのディレイ
    ///</summary>
    float mStartDirectionDelay;

    ///<summary>
    ///ゲーム開始フラグ
    ///</summary>
    bool mIsGameStart = false;

    /// <summary>
    /// テキスト出現に掛けるフェードの時間
    /// </summary>
    public float FADE_TIME = 0.3f;
    /// <summary>
    /// テキスト出現に掛けるフェードのディレイ時間
    /// </summary>
    public float FADE_DELAY = 0.2f;

    /// <summary>
    /// テキストが落下する速度
    /// </summary>
    public float FALL_SPEED = 5000.0f;
    /// <summary>
    /// テキストが落下する時間
    /// </summary>
    public float FALL_TIME = 1.0f;

    /// <summary>
    /// 消しゴムくんが後ろに移動する速度
    /// </summary>
    public float ERASER_MOVE_SPEED = 3.0f;
    /// <summary>
    /// 消しゴムくんが後ろに移動している時間
    /// </summary>
    public float ERASER_MOVE_TIME = 2.0f;

    /// <summary>
    /// テキストが消えるのにかける時間
    /// </summary>
    public float DELETE_TIME = 0.5f;
    /// <summary>
    /// テキストが消えるディレイ時間
    /// </summary>
    public float DELETE_DELAY = 0.5f;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDisable()
    {
        // Cancels the pending whistle from DelayStartSE, so it cannot play after this object has
        // been disabled.
        CancelInvoke();
    }

    /// <summary>
    /// 開始演出開始
    /// </summary>
    /// <param name="_delay">落ちる演出までのディレイ</param>
    public void STATE_START( float _delay = 0.0f)
    {
        // mStateTime is measured from each SetState call, so the fall timing below starts here.
        mIntervalTime = 3.5f;
        mStartDirectionDelay = _delay;

        //最初に降るテキスト演出の初期化と文字のフェードイン
        SetState(StateFallTextInit, StateFallText);
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // The letters are made fully opaque at once; only their scale is tweened in
            // StateFallTextInit.
            mStartText[i].ColorA = 1.0f;
        }

        // This is the eraser's start position mirrored through the origin, for example (2, 1, 0)
        // becomes (-2, -1, 0).
        mEraserTargetPos = mStartEraser.gameObject.transform.position * -1f;
    }

    /// <summary>
    /// 文字落下の初期化
    /// </summary>
    void StateFallTextInit()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Each letter starts its scale tween FADE_DELAY later than the one before: 0, 0.2, 0.4
            // s with the defaults.
            iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_DELAY * i));
        }
    }

    /// <summary>
    /// 文字落下の状態
    /// </summary>
    void StateFallText()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // The force is scaled by frame time, so the push per second does not depend on the
            // frame rate.
            mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);
        }

        // Falling lasts FALL_TIME plus the start delay, for example 1.0 + 0.5 = 1.5 s.
        if (FALL_TIME + mStartDirectionDelay <= mStateTime)
        {
            SetState(StateEraserCrashInit, StateEraserCrash);
        }
    }

    /// <summary>
    /// 消しゴムくん移動の初期化
    /// </summary>
    void StateEraserCrashInit()
    {
        // IsGameStart turns true here, when the eraser starts moving, not when the whole opening
        // ends.
        mIsGameStart = true;
        // The whistle plays 0.15 s after the eraser starts; OnDisable cancels it if the object
        // goes inactive first.
        Invoke("DelayStartSE", 0.15f);
    }

    private void DelayStartSE()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE, false);
    }

    /// <summary>
    /// 消しゴムくん移動の状態
    /// </summary>
    void StateEraserCrash()
    {
        // CalcManager.mCalcVector3 is shared scratch, so it is read, changed and written back
        // within this step.
        CalcManager.mCalcVector3 = mStartEraser.gameObject.transform.position;
        // The eraser slides along -x at ERASER_MOVE_SPEED per second, about 3 * 2 = 6 units with
        // the defaults.
        CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
        mStartEraser.gameObject.transform.position = CalcManager.mCalcVector3;

        for (int i = 0; i < mStartText.Length; ++i)
        {
            // The letters keep falling while the eraser moves.
            mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);
        }

        if (ERASER_MOVE_TIME < mStateTime)
        {
            SetState(StateDestroyInit, StateDestroy);
        }
    }

    /// <summary>
    /// テキスト破棄の初期化
    /// </summary>
    void StateDestroyInit()
    {
    }

    /// <summary>
    /// テキスト破棄の状態
    /// </summary>
    void StateDestroy()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Alpha falls linearly over DELETE_TIME, 0.5 s with the defaults, and the loop below
            // then sets it to exactly 0.
            mStartText[i].ColorA = 1.0f - ( mStateTime / DELETE_TIME );
        }

        if (DELETE_TIME < mStateTime)
        {
            for (int i = 0; i < mStartText.Length; ++i)
            {
                //消しゴムくんとテキスト群を透明にする
                mStartText[i].ColorA = 0.0f;
                mStartEraser.ColorA = 0.0f;
            }
            SetState(StateEndInit, StateEnd);
        }
    }

    /// <summary>
    /// 終了の初期化
    /// </summary>
    void StateEndInit()
    {
    }

    /// <summary>
    /// 終了の状態
    /// </summary>
    void StateEnd()
    {
    }

    /// <summary>
    /// 開始演出の時間取得
    /// </summary>
    /// <returns>開始演出の時間</returns>
    public float GetDirectionTime()
    {
        // With the defaults this is 0.3 + 0.2 * 5 + 0.5 + 0.5 = 2.3 s.
        return FADE_TIME + FADE_DELAY * 5.0f + DELETE_DELAY + DELETE_TIME;
    }

    /// <summary>
    /// ゲームが開始か取得
    /// </summary>
    /// <returns>ゲーム開始フラグ</returns>
    public bool IsGameStart()
    {
        return mIsGameStart;
    }
}
