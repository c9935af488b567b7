/*
 * On each frame the player's eraser is stopped, clears the stage if every target reports erased.
 * One unerased target returns early, and an empty target list clears as soon as the eraser stops.
 */
using UnityEngine;

// プレイヤーが止まった時、指定したターゲットが全て消されていたらゲームクリア
// Player
// EraserTrail
public class Challenge_AllDelete : MonoBehaviour 
{

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop())
        {
            return;
        }


        // もし1つでも消されていないターゲットが存在したら
        for (int i = 0; i < mTarget.Length; i++)
        {
            if(!mTarget[i].IsErase())
            {
                return;
            }
        }

        // 消し切ったらゲームクリア
        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    }


    public Challenge_DeleteObj[] mTarget;

}
