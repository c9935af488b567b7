/*
 * A singleton trigger that tracks the distinct target-tagged objects currently inside it;
 * GetGatherNum returns how many there are.
 */
using UnityEngine;
using System.Collections.Generic;

// ボールを自分が入っている空間に全て収める
public class Challenge_BasketGather : SingletonCustom<Challenge_BasketGather>
{
    void Awake()
    {
        Debug.Log("Challenge_BasketGather");
        // Empties the list on load so the count starts at zero.
        mInObj.Clear();
    }

    /// <summary>
    /// Adding on stay rather than on enter also picks up targets that were already overlapping;
    /// CheckHitObj keeps each one listed once.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(other.tag == Challenge_Data.TAG_TARGET)
        {
            // もし既に当たっているオブジェクトではないなら
            if (CheckHitObj(other.gameObject))
            {
                Debug.Log("Gather");
                mInObj.Add(other.gameObject);
            }
        }

    }


    void OnTriggerExit(Collider other)
    {
        if (other.tag == Challenge_Data.TAG_TARGET)
        {
            for (int i = 0; i < mInObj.Count; i++)
            {
                if (mInObj[i] == other.gameObject)
                {
                    mInObj.RemoveAt(i);
                }
            }
        }
    }

    // 当たった事のないオブジェクトからのみ効果を与える
    private bool CheckHitObj(GameObject _inObj)
    {
        for (int i = 0; i < mInObj.Count; i++)
        {
            if (mInObj[i] == _inObj)
            {
                return false;
            }
        }

        return true;
    }



    public int GetGatherNum()
    {
        return mInObj.Count;
    }


    private List<GameObject> mInObj = new List<GameObject>();
}
