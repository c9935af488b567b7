/*
 * Counts how often the player's eraser comes to a stop inside this trigger and clears the stage
 * once the count reaches CLEAR_NUM. The clearing eraser is disabled, stripped of its rigidbody and
 * parented here. Non-player colliders that enter are tracked and parented under this object, and
 * their parent's rigidbody is removed. When the eraser's stop decision comes, the stage fails if
 * the remaining stock plus one plus the count falls short of CLEAR_NUM. A dropped eraser fails the
 * stage outright.
 */
using UnityEngine;
using System.Collections.Generic;


// 指定した回数プレイヤーのボールが止まったらゲームクリア
// Player
// EraserTrail
public class Challenge_BasketShoot : MonoBehaviour 
{

	

	void Update () 
    {
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
        {
            // mStopFlg is re-armed only when the eraser returns to standby, so each shot adds at
            // most one stop.
            mStopFlg = false;
        }


        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopCheck())
        {
            // 止まった判定を待っている場合は再スタートを待つ
            SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(true);
        }


        for (int i = 0; i < mObj.Count; i++)
        {
            mHitTime[i] += Time.deltaTime;

            // 止まったから遅延をかける
            if (mHitTime[i] >= 0.1f)
            {
                if (mObj[i].transform.parent.rigidbody)
                {
                    Destroy(mObj[i].transform.parent.rigidbody);
                }
                // 子オブジェクトにする
                mObj[i].transform.parent = this.transform;
            }

            // These steps run on every pass regardless of the timer. Each tracked object therefore
            // loses its parent's rigidbody and is parented here on the first Update after it
            // enters.
            if (mObj[i].transform.parent.rigidbody)
            {
                Destroy(mObj[i].transform.parent.rigidbody);
            }
            // 子オブジェクトにする
            mObj[i].transform.parent = this.transform;



        }


        // 残りの回数でクリア条件を満たせるかを調べる
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopDecision())
        {
            // Worked example: CLEAR_NUM 2, a stock of 0 and no counted stops give 0 + 1 + 0 = 1,
            // below 2, so the stage fails.
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) + 1 + mShootNum < CLEAR_NUM)
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
            }


            // 再スタートへ以降中は、止まっても再度はカウントしない
            SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(false);
        }


        // 落ちたらゲームオーバー
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop())
        {
            // A dropped eraser fails the stage regardless of the count.
            SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
        }

        
	}


    void OnTriggerEnter(Collider other)
    {
        // もし既に当たっているオブジェクトではないなら
        if (CheckHitObj(other.gameObject))
        {
            // プレイヤーではないなら
            if (other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
            {
                mObj.Add(other.gameObject);
                mHitTime.Add(0.0f);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
        {
            // ピタッと止まったとき限定加算
            if (other.transform.parent.GetComponent<Challenge_Player>().IsStop() && !mStopFlg)
            {
                mStopFlg = true;
                ++mShootNum;
            }

            // With CLEAR_NUM left at 0, the first stop inside clears, since 0 >= 0.
            if (mShootNum >= CLEAR_NUM && other.transform.parent.GetComponent<Challenge_Player>().IsStop())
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

    void OnTriggerExit(Collider other)
    {
        for (int i = 0; i < mObj.Count; i++)
        {
            if (mObj[i] == other.gameObject)
            {
                mObj.RemoveAt(i);
                mHitTime.RemoveAt(i);

            }
        }
    }

    // 当たった事のないオブジェクトから取得する
    private bool CheckHitObj(GameObject _inObj)
    {
        for (int i = 0; i < mObj.Count; i++)
        {
            if (mObj[i] == _inObj)
            {
                return false;
            }
        }

        return true;
    }



    [SerializeField]
    private int CLEAR_NUM;
    /// <summary>
    /// Per-instance count of stops inside the trigger, starting at zero.
    /// </summary>
    private int mShootNum;



    private float mTime;

    private List<GameObject> mObj = new List<GameObject>();

    /// <summary>
    /// Parallel to mObj: seconds since each object entered.
    /// </summary>
    private List<float> mHitTime = new List<float>();


    // 打った時、ピタッと止まった時をカウント
    private bool mStopFlg;


}
