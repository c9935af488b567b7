/*
 * Keeps a baseball-style count with strike, ball and out lamp objects. While the game is running
 * and not yet cleared or failed, each shot is judged once, when the player's eraser stops or the
 * ball check reports the ball off the desk. The shot lights the next strike or ball lamp. A lit
 * last strike lamp adds an out and resets the count, or clears the stage if the last out lamp was
 * already lit. A lit last ball lamp fails the stage. The judging is re-armed, and the ball check's
 * flags are reset, when the eraser returns to standby.
 */
using UnityEngine;

public class Challebge_BaseBall : MonoBehaviour
{
    [SerializeField, Header("ボールチェック")]
    private BaseBall_BaseBallCheck mBallCheck;
    

    [SerializeField, Header("ストライクカウント")]
    private GameObject[] mStrikeCount;
    
    [SerializeField, Header("ボールカウント")]
    private GameObject[] mBallCount;

    [SerializeField, Header("アウトカウント")]
    private GameObject[] mOutCount;


    /// <summary>
    /// Guards the judging block so each shot is counted only once. Start sets it so nothing is
    /// judged before the first standby. The judging block sets it after counting, and the eraser
    /// returning to standby clears it.
    /// </summary>
    private bool mCountCheckFlg;

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < mStrikeCount.Length; i++)
        {
            mStrikeCount[i].SetActive(false);
        }
        for (int i = 0; i < mBallCount.Length; i++)
        {
            mBallCount[i].SetActive(false);
        }

        mCountCheckFlg = true;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed())
        {
            return;
        }


        // 消しゴムが画面外に出たらカウント切り替え
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop() || mBallCheck.IsBallOutDesk())
        {
            if(!mCountCheckFlg)
            {
                if (mBallCheck.IsBallOutDesk())
                {
                    if (mBallCheck.IsGameSet())
                    {
                        // 開始線を過ぎた
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
                    }
                    else if (mBallCheck.IsStrike())
                    {
                        // ストライクラインだったらストライクカウント追加
                        AddStrikeCount();
                    }
                    else if (mBallCheck.IsFoul())
                    {
                        // ファウルラインだったらストライクカウント追加
                        AddStrikeCount(true);
                    }
                    else if (mBallCheck.IsWhiffFlg())
                    {
                        // ストライクラインに到達していたらストライクカウント追加
                        AddStrikeCount();
                    }
                    else if (mBallCheck.IsBall())
                    {
                        // ボールラインだったらボールカウント追加
                        AddBallCount();
                    }
                    else
                    {
                        // ストライクライン到達前で止まったらボールカウント追加
                        AddBallCount();
                    }
                }
                else
                {
                    // The eraser stopped with the ball still on the desk, which also counts as a
                    // ball.
                    AddBallCount();
                }


                // アウト判定
                if (mStrikeCount[mStrikeCount.Length - 1].activeSelf)
                {
                    // Reached once the last strike lamp is lit, by this shot or earlier. With the
                    // last out lamp already lit, the stage is cleared and the lamps stay as they
                    // are. Otherwise the first unlit out lamp is lit and every strike and ball
                    // lamp goes dark.
                    if (mOutCount[mOutCount.Length - 1].activeSelf)
                    {
                        // ゲームクリア
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                    }
                    else
                    {
                        for (int i = 0; i < mOutCount.Length; i++)
                        {
                            if (!mOutCount[i].activeSelf)
                            {
                                mOutCount[i].SetActive(true);
                                break;
                            }
                        }
                        for (int i = 0; i < mStrikeCount.Length; i++)
                        {
                            mStrikeCount[i].SetActive(false);
                        }
                        for (int i = 0; i < mBallCount.Length; i++)
                        {
                            mBallCount[i].SetActive(false);
                        }
                    }
                }
                // Checked after the out handling, so when a strikeout resets the lamps this frame
                // the ball lamps read as dark here. Lighting the last ball lamp fails the stage.
                if (mBallCount[mBallCount.Length - 1].activeSelf)
                {
                    // 四球のため歩かされ敗北
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);

                }
                mCountCheckFlg = true;
            }
            
        }




        // Runs on every active frame after the judging block, so re-arming happens only once the
        // eraser is back in standby.
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
        {
            mCountCheckFlg = false;
            mBallCheck.FlgReset();
        }

	}


    /// <summary>
    /// Lights the first unlit strike lamp. A foul stops at index 1 when that lamp is already lit,
    /// so with three lamps a foul never makes the third strike. Trace: lamps on, on, off with a
    /// foul break at i = 1 and stay unchanged.
    /// </summary>
    public void AddStrikeCount(bool _foul = false)
    {
        for(int i = 0; i < mStrikeCount.Length; i++)
        {
            if(!mStrikeCount[i].activeSelf)
            {
                mStrikeCount[i].SetActive(true);
                break;
            }
            else if(_foul && i == 1)
            {
                // ファウル判定だったら
                break;
            }
        }
    }


    /// <summary>
    /// Lights the first unlit ball lamp; when all are already lit, nothing changes.
    /// </summary>
    public void AddBallCount()
    {
        for (int i = 0; i < mBallCount.Length; i++)
        {
            if (!mBallCount[i].activeSelf)
            {
                mBallCount[i].SetActive(true);
                break;
            }
        }

    }
}
