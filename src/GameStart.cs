/*
 * Runs the game-start sequence as StateBaseClass states. STATE_START scales the start letters in
 * one after another and lets their rigidbodies fall. Next the erasers move in; in battle mode they
 * collide and bounce away while the letters keep falling. Finally the first turn is chosen, the
 * letters fade out, and letters and erasers are hidden. The turn choice depends on the
 * SINGLE_MODE_FLG and DEFINE_BATTLE player preferences.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------
//ゲームスタート
//-----------------------------------
public class GameStart : StateBaseClass
{
    //-----------------------------------
    //メンバ変数
    //-----------------------------------
    public tk2dSpriteController[] mStartText; //文字

    public tk2dSpriteController[] mStartEraser;    //消しゴム
    public tk2dSpriteController[] crashEffect;     //ヒットエフェクト

    public float FADE_TIME  = 0.3f;             //文字出現の時間
    public float FADE_DELAY = 0.2f;             //文字登場間隔
    public float FALL_SPEED = 5000.0f;          //文字落下速度
    public float FALL_TIME  = 1.0f;             //文字落下時間
    public float ERASER_MOVE_SPEED  = 3.0f;     //消しゴム移動速度
    public float ERASER_MOVE_TIME   = 2.0f;     //消しゴム移動時間
    public float DELETE_TIME    = 0.5f;
    public float DELETE_DELAY   = 0.5f;         //文字退場速度
    private Vector3 mEraserTargetPos;           //消しゴム終着点

    private bool    eraserCrashFlg;             //消しゴム衝突フラグ



    //-----------------------------------
    //メンバ関数
    //-----------------------------------
    //初期化・終了
    public override void Init()
    {
    }

    //---------------------文字登場---------------------//
    //初期化
    public void STATE_START()
    {
        SetState(StateFallTextInit, StateFallText, false);
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Letters are made fully opaque again, since StateDestroy fades them to zero.
            mStartText[i].ColorA = 1.0f;
        }
        mEraserTargetPos = mStartEraser[0].gameObject.transform.position * -1f;
    }
    //文字拡大表示
    private void StateFallTextInit()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Each letter grows to full scale over FADE_TIME, starting FADE_DELAY later than the
            // one before; with the defaults the fourth letter starts at 0.6 seconds.
            iTween.ScaleTo(mStartText[i].gameObject, iTween.Hash(
                            iTween.PARAM_LIST.X, 1,
                            iTween.PARAM_LIST.Y, 1,
                            iTween.PARAM_LIST.TIME, FADE_TIME,
                            iTween.PARAM_LIST.DELAY, FADE_DELAY * i
                           ));
        }
    }
    //文字落下
    private void StateFallText()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Downward force is applied to every letter on each frame, both in this state and in
            // StateEraserCrash.
            mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);
        }

        // After FALL_TIME in this state, the erasers start moving.
        if (mStateTime >= FALL_TIME)
        {
            SetState(StateEraserCrashInit, StateEraserCrash, false);
        }
    }

    //---------------------消しゴム・文字の処理---------------------//
    //初期化
    private void StateEraserCrashInit()
    {
    }
    //処理
    private void StateEraserCrash()
    {
        // eraserCrashFlg switches this state from approach to bounce; only the collision check
        // below sets it.
        if (!eraserCrashFlg)
        {
            //消しゴム１移動
            CalcManager.mCalcVector3 = mStartEraser[0].gameObject.transform.position;
            CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
            mStartEraser[0].gameObject.transform.position = CalcManager.mCalcVector3;

            // Only in battle mode does the second eraser move in from the other side. Otherwise
            // only the first eraser moves left and no collision is detected.
            if (PlayerPrefs.GetInt("DEFINE_BATTLE") == 1)
            {
                //消しゴム２移動
                CalcManager.mCalcVector3 = mStartEraser[1].gameObject.transform.position;
                CalcManager.mCalcVector3.x += ERASER_MOVE_SPEED * Time.deltaTime;
                mStartEraser[1].gameObject.transform.position = CalcManager.mCalcVector3;

                //衝突判定
                if (mStartEraser[1].gameObject.transform.localPosition.x > 0)
                {
                    eraserCrashFlg = true;
                    for (int i = 0; i < crashEffect.Length; ++i)
                    {
                        crashEffect[i].gameObject.SetActive(true);

                        // Crash effects appear and shrink to nothing in 0.1 seconds.
                        iTween.ScaleTo(crashEffect[i].gameObject, iTween.Hash(
                                            iTween.PARAM_LIST.X, 0,
                                            iTween.PARAM_LIST.Y, 0,
                                            iTween.PARAM_LIST.TIME, 0.1f,
                                            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInCubic
                                           ));
                    }
                }
            }
        }
        //跳ね返り
        else 
        {
            //消しゴム１移動
            CalcManager.mCalcVector3 = mStartEraser[0].gameObject.transform.position;
            // After the crash, both erasers drift up and apart at half the approach speed,
            // spinning in opposite directions at 1000 degrees per second.
            CalcManager.mCalcVector3.x += ERASER_MOVE_SPEED * Time.deltaTime * 0.5f;
            CalcManager.mCalcVector3.y += ERASER_MOVE_SPEED * Time.deltaTime * 0.5f;
            mStartEraser[0].gameObject.transform.position = CalcManager.mCalcVector3;
            mStartEraser[0].gameObject.transform.Rotate(0, 0, -1000 * Time.deltaTime);

            //消しゴム２移動
            CalcManager.mCalcVector3 = mStartEraser[1].gameObject.transform.position;
            CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime * 0.5f;
            CalcManager.mCalcVector3.y += ERASER_MOVE_SPEED * Time.deltaTime * 0.5f;
            mStartEraser[1].gameObject.transform.position = CalcManager.mCalcVector3;
            mStartEraser[1].gameObject.transform.Rotate(0, 0, 1000 * Time.deltaTime);
        }

        for (int i = 0; i < mStartText.Length; ++i)
        {
            mStartText[i].gameObject.rigidbody.AddForce(Vector3.down.normalized * FALL_SPEED * Time.deltaTime, ForceMode.Force);

        }

        //終了
        if (mStateTime > ERASER_MOVE_TIME)
        {
            SetState(StateDestroyInit, StateDestroy, false);
        }
    }

    //---------------------処理終了---------------------//
    //初期化
    private void StateDestroyInit()
    {
        // In single mode on the main scene, player 1 always starts with eraser 0. In single mode
        // on any other scene, no turn is set here.
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.MAIN))
            {
                SingletonCustom<MainEraserManager>.Instance.SetNowTurn(MainEraserManager.PLAYER_TYPE.PLAYER_1);
                SingletonCustom<MainEraserManager>.Instance.SetEraserStandBy(0);
            }
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so with two players this yields 0 or
            // 1. The result is used both as the turn and as the eraser index.
            CalcManager.mCalcInt = Random.Range(0, SingletonCustom<MainEraserManager>.Instance.GetPlayerNum());
            SingletonCustom<MainEraserManager>.Instance.SetNowTurn((MainEraserManager.PLAYER_TYPE)CalcManager.mCalcInt);
            SingletonCustom<MainEraserManager>.Instance.SetEraserStandBy(CalcManager.mCalcInt);
        }
        // The turn cut-in appears only outside single mode.
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn(SingletonCustom<MainEraserManager>.Instance.GetNowTurn());
        }

        if (PlayerPrefs.GetInt("DEFINE_BATTLE") == 1)
        {
            // Player 0's online word shows at once and player 1's 0.2 seconds later.
            for (int i = 0; i < 2; i++)
            {
                StartCoroutine(_ShowWord(i, i * 0.2f));
            }
        }
    }
    //処理
    private void StateDestroy()
    {
        for (int i = 0; i < mStartText.Length; ++i)
        {
            // Letters fade out over DELETE_TIME, and the state ends when the fade is done.
            mStartText[i].ColorA = 1.0f - mStateTime / DELETE_TIME;
        }

        //処理終了
        if (mStateTime >= DELETE_TIME)
        {
            // Letters and both erasers are hidden when the fade completes.
            for (int i = 0; i < mStartText.Length; ++i)
            {
                mStartText[i].gameObject.SetActive(false);	
                mStartEraser[0].gameObject.SetActive(false);	
                mStartEraser[1].gameObject.SetActive(false);	
            }
             
            SetState(StateEndInit, StateEnd, false);
        }
    }
    //初期化
    private void StateEndInit()
    {
    }
    //終了
    private void StateEnd()
    {
    }

    //演出時間取得
    public float GetDirectionTime()
    {
        // With the defaults this gives 0.3 + 1.0 + 0.5 + 0.5 = 2.3 seconds. The letter stagger is
        // counted as five delays, whatever the length of mStartText.
        return FADE_TIME + FADE_DELAY * 5 + DELETE_DELAY + DELETE_TIME;    
    }

    /// <summary>
    /// Waits _waitTime seconds, then asks MainScreenManager to show the online word for _playerNo.
    /// </summary>
    public IEnumerator _ShowWord(int _playerNo, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        SingletonCustom<MainScreenManager>.Instance.ShowOnlineWord(_playerNo);
    }
}
