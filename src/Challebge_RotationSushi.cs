/*
 * Counts how often the player's eraser comes to a stop inside this trigger and clears the stage
 * once the count reaches CLEAR_NUM. The clearing eraser is disabled and parented here. Non-player
 * colliders that enter are tracked with a timer and become children of this object after half a
 * second. When the eraser's stop decision comes, the stage fails if the remaining stock plus one
 * plus the count cannot reach CLEAR_NUM. mStopFlg makes each stop count once, and is cleared while
 * the eraser is in its stop-check state.
 */
using UnityEngine;
using System.Collections.Generic;

// 回転寿司に触れたら干渉しなくなる
// 打てる回数が設定されており、その回数に満たない、または満たした状態で打てなくなった場合はゲームオーバーになる
public class Challebge_RotationSushi : MonoBehaviour 
{

    static Challebge_RotationSushi()
    {
        mShootNum = 0;
    }

    void Awake()
    {
        // mShootNum is static and so shared by every instance; each Awake zeroes it, so a freshly
        // loaded stage starts counting from zero.
        mShootNum = 0;
    }


	void Update () 
    {
        // While the eraser is in stop-check, restart is held and mStopFlg is cleared every frame.
        // The next IsStop inside the trigger is then counted once.
        if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopCheck())
        {
            SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(true);
            mStopFlg = false;
        }


        // After 0.5 s of contact, each tracked non-player object's parent loses its rigidbody and
        // the object becomes a child of the plate, once, so it rides along with the plate.
        for (int i = 0; i < mObj.Count; i++)
        {
            mHitTime[i] += Time.deltaTime;

            // 止まったらを遅らせる
            if(mHitTime[i] >= 0.5f && mObj[i].transform.parent != this.transform)
            {
                if(mObj[i].transform.parent.rigidbody)
                {
                    Destroy(mObj[i].transform.parent.rigidbody);
                }
                // 子オブジェクトにする
                mObj[i].transform.parent = this.transform;
            }



        }



        // 寿司が止まった判定が起こった場合
        if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopDecision())
        {
            // 残りの自分の消しゴムの数 + 寿司を置ける回数 が クリア条件を満たさないならゲームオーバー
            if(SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) + 1 + mShootNum < CLEAR_NUM)
            {
                // Worked example: with CLEAR_NUM 3, a stock of 0 and one counted stop, 0 + 1 + 1 =
                // 2 is below 3, so the stage fails.
                SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
            }

            // Releases the restart hold set while the eraser was in stop-check.
            SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(false);
        }

	}

    private void OnTriggerEnter(Collider other)
    {
        // もし既に当たっているオブジェクトではないなら
        if (CheckHitObj(other.gameObject))
        {
            // プレイヤーではないなら
            if (other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
            {
                Debug.Log("Fix");
                // mObj and mHitTime are parallel lists. An object is added with a zero timer, and
                // only once, since CheckHitObj rejects objects already listed.
                mObj.Add(other.gameObject);
                mHitTime.Add(0.0f);
            }
           
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
        {
            // ピタッと止まったとき限定加算
            if (other.transform.parent.GetComponent<Challenge_Player>().IsStop() == true && mStopFlg == false)
            {
                mStopFlg = true;
                ++mShootNum;
            }

            // Checked on every stay, so the clear comes on the stop that reaches CLEAR_NUM. The
            // player loses its rigidbody and is parented here so it moves with this object.
            if(mShootNum >= CLEAR_NUM && other.transform.parent.GetComponent<Challenge_Player>().IsStop() == true)
            {
                other.transform.parent.GetComponent<Challenge_Player>().enabled = false;

                if (other.transform.parent.rigidbody)
                {
                    Destroy(other.transform.parent.rigidbody);
                }
                // 子オブジェクトにする
                other.transform.parent.parent = this.transform;

                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }

    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("Challenge_ObjectFix : Exit : " + other.gameObject);

        for(int i = 0; i < mObj.Count; i++)
        {
            if(mObj[i] == other.gameObject)
            {
                // Removes from both lists at the same index to keep each timer matched with its
                // object.
                mObj.RemoveAt(i);
                mHitTime.RemoveAt(i);
                
            }
        }
    }

    // 当たった事のないオブジェクトから取得する
    private bool CheckHitObj(GameObject _inObj)
    {
        for(int i = 0; i < mObj.Count; i++)
        {
            if(mObj[i] == _inObj)
            {
                return false;
            }
        }

        return true;
    }

    // 回数チェック用
    [SerializeField]
    private int CLEAR_NUM = 3;
    /// <summary>
    /// Number of counted stops, shared across all instances.
    /// </summary>
    private static int mShootNum;

    private float mTime;

    private List<GameObject> mObj = new List<GameObject>();

    private List<float> mHitTime = new List<float>();

    // 打った時、ピタッと止まった時をカウント
    private bool mStopFlg;

}
