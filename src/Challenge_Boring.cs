/*
 * While the player's eraser is in standby, checks each target's rotation every frame. Any target
 * tilted past mFallRot on some axis is dropped, after the MeshCollider paired with it by index
 * becomes a trigger.
 */
using UnityEngine;

// 指定の角度以上傾いたらターゲットたちが落下する
public class Challenge_Boring : MonoBehaviour
{
   
   

	// Update is called once per frame
	void Update () 
    {
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
        {
            // ターゲット群
            for (int i = 0; i < mTarget.Length; i++)
            {
                // An axis counts as tilted when its angle lies from mFallRot to 360 minus
                // mFallRot. With mFallRot.x 30, an x of 30 to 330 drops the target, while 10 or
                // 350 does not.
                if ((mTarget[i].transform.GetNegativeNumberRotation().x >= mFallRot.x && mTarget[i].transform.GetNegativeNumberRotation().x <= 360 - mFallRot.x) || (mTarget[i].transform.GetNegativeNumberRotation().y >= mFallRot.y && mTarget[i].transform.GetNegativeNumberRotation().y <= 360 - mFallRot.y) || (mTarget[i].transform.GetNegativeNumberRotation().z >= mFallRot.z && mTarget[i].transform.GetNegativeNumberRotation().z <= 360 - mFallRot.z))
                {
                    mCollider[i].isTrigger = true;
                    // ターゲットを落下させて削除させる
                    mTarget[i].STATE_DROP();

                }
            }
        }
	}



    // どの傾きになったらターゲットたちが全て消えるか
    [SerializeField]
    private Vector3 mFallRot;

    // ターゲット郡
    [SerializeField]
    private Challenge_Object[] mTarget;


    [SerializeField]
    private MeshCollider[] mCollider;




}
