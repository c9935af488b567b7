/*
 * Once the player manager reports the game started, clears the stage on the first frame the
 * assigned object reports stopped or dropped; before that nothing is checked.
 */
using UnityEngine;

// ゲームをクリアにするアイテムが、停止したり落ちたりしたらクリア
public class Challebge_GameEndCheckObj : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {


        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg())
        {
            return;
        }

        // ボールが停止、または落ちたらゲームクリア
        if (mObj.IsStop() || mObj.IsDrop())
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }


    [SerializeField, Header("オブジェクト")]
    private Challenge_Object mObj;



}
