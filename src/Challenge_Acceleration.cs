/*
 * Pushes the player's body with a constant force on every physics step it stays in this trigger.
 * This applies whether the collider's parent or the collider itself carries the player tag. It can
 * also keep the body's speed from dropping below a floor.
 */
using UnityEngine;

// 専用エリアを、本来の滑車君が滑って加速する
public class Challenge_Acceleration : MonoBehaviour 
{



    void OnTriggerStay(Collider other)
    {
        // プレイヤーのボールなら
        if (other.transform.parent != null && other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
        {

            // スピード制限がかかっていて、速さが制限以下なら
            if (SPEED_LOW_LIMIT != -1 && Vector3.Distance(Vector3.zero, other.transform.parent.rigidbody.velocity) < SPEED_LOW_LIMIT)
            {
                // Rescales the velocity to the floor while keeping its direction, e.g. speed 2
                // with a floor of 5 becomes 5. A zero velocity normalizes to zero and stays zero.
                other.transform.parent.rigidbody.velocity = Vector3.Normalize(other.transform.parent.rigidbody.velocity) * SPEED_LOW_LIMIT;
            }

            // 加速
            other.transform.parent.rigidbody.AddForce(ACCEL_SPEED);

        }

        if (other.tag == Challenge_Data.TAG_PLAYER)
        {
            if (other.rigidbody)
            {
                // スピード制限がかかっていて、速さが制限以下なら
                if (SPEED_LOW_LIMIT != -1 && Vector3.Distance(Vector3.zero, other.rigidbody.velocity) < SPEED_LOW_LIMIT)
                {
                    other.rigidbody.velocity = Vector3.Normalize(other.rigidbody.velocity) * SPEED_LOW_LIMIT;
                }

                // 加速
                other.rigidbody.AddForce(ACCEL_SPEED);

                Debug.Log("OnTriggerStay");
            }
        }
    }



    [SerializeField]
    private Vector3 ACCEL_SPEED;

    // 滑車君はこの値以下のスピードにならないようになる
    [SerializeField]
    private float SPEED_LOW_LIMIT = -1.0f;


}
