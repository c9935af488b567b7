/*
 * Waits until the stock count for player 0 goes below zero, then gives its own rigidbody a single
 * push of -50 along z. mStartFlg keeps the push from repeating.
 */
using UnityEngine;

// 自分の消しゴムを全て配置したら、ゲームスタートの瞬間に上から降ってくる
public class Challenge_AvertSpace : MonoBehaviour 
{
   
    void Start()
    {
        mStartFlg = false;
    }

    void Update()
    {
        if(!mStartFlg && SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum(0) < 0)
        {
            mStartFlg = true;
            this.rigidbody.AddForce(0, 0, -50.0f);
            Debug.Log("Stamp");
        }
    }


    private bool mStartFlg;

}
