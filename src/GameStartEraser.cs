/*
 * Knocks start letters away on contact. A letter tagged StartText that enters this eraser's
 * trigger gets spin and an upward push, then is retagged so it is hit only once.
 */
using UnityEngine;
//-----------------------------------
//ステージ開始時の文字演出
//-----------------------------------
public class GameStartEraser : MonoBehaviour
{
    //-----------------------------------
    //メンバ変数
    //-----------------------------------
    public float TEXT_ROT = 4000f;          //回転力
    public float TEXT_CRASH_POWER = 1000f;  //吹っ飛び力



    //-----------------------------------
    //メンバ関数
    //-----------------------------------
    //衝突時の文字挙動
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "StartText")
        {
            // The letter's collider becomes a trigger, so it no longer collides physically.
            col.isTrigger = true;
            col.gameObject.rigidbody.AddTorque(new Vector3(0, 0, -TEXT_ROT), ForceMode.Acceleration);
            // The impulse is scaled by frame time, so its strength depends on the frame's
            // duration.
            col.gameObject.rigidbody.AddForce(Vector3.up.normalized * TEXT_CRASH_POWER * Time.deltaTime, ForceMode.Impulse);
            col.gameObject.tag = "Untagged";
        }
    }
}
