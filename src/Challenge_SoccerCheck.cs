/*
 * Reports a goal: a target-tagged collider entering this trigger starts a timer and leaving resets
 * it. Once it has stayed CHECK_TIME seconds, the stage is set to cleared on every frame after
 * that.
 */
using UnityEngine;
/// <summary>
/// サッカーのゴール判定
/// </summary>
public class Challenge_SoccerCheck : MonoBehaviour {
    /// <summary>
    /// ゴールしたかどうか
    /// </summary>
    private bool mGoalFlg;
    /// <summary>
    /// ゴール時間
    /// </summary>
    private float mGoalTime;
    /// <summary>
    /// ゴールの間隔時間
    /// </summary>
    [SerializeField]
    private float CHECK_TIME = 1f;
	
	private void Update () {
        if(mGoalFlg)//ゴールしたなら
        {
            mGoalTime += Time.deltaTime;
            if(mGoalTime >= CHECK_TIME)//ゴール時間を越えたら
            {
              
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Challenge_Data.TAG_TARGET)//ゴールしたなら
        {
            mGoalFlg = true;
        }
    }
    void OnTriggerStay(Collider other)
    { 
    }
    void OnTriggerExit(Collider other)
    {
        // Leaving resets the timer, so a ball that is in for 0.6 s and then rolls out must start
        // the full CHECK_TIME again.
        if(other.tag == Challenge_Data.TAG_TARGET )//ボールが出たら
        {
            mGoalFlg = false;
            mGoalTime = 0;
        }
    }
}
