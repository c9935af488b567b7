/*
 * Shows the numbers of the tied winning players as a centred horizontal row. The winner numbers
 * come from the stage manager and are sorted ascending. The sprite set in the inspector shows the
 * lowest winner, and clones show the rest in order. The spacing and centring follow the same
 * layout as the plain player-number row.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyBattleMultiWInPlayer : MonoBehaviour {
    //----- params -----
    [SerializeField, Header("プレイヤー番号どうしの間隔")] private float PLAYER_NO_SPACE = 0.2f;//プレイヤー番号どうしの間隔

    //----- field -----
    [SerializeField,Header("プレイヤー番号")]private tk2dSpriteController playerNoBase = null;//プレイヤー番号
    private tk2dSpriteController[] playerNoList = null;//プレイヤー番号リスト
    private float playerNoWidth;//プレイヤー番号の幅
    private Vector3 createPos;//作成位置

    private List<int> winPlayerList = new List<int>();

    void Start()
    {
        playerNoWidth = playerNoBase.Size.x;
        // Sorts the list in place, so slot order follows ascending player number whatever order
        // the stage manager returns.
        winPlayerList = SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNo();
        winPlayerList.Sort();
        // The row length comes from this count while the textures index winPlayerList, so the
        // count must not exceed the list length.
        int playerNum = SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNoNum();
        playerNoList = new tk2dSpriteController[playerNum];
        createPos = playerNoBase.transform.position;

        createPos.x -= ((playerNoWidth * playerNum) + (playerNoWidth * PLAYER_NO_SPACE * (playerNum - 1))) * 0.5f - playerNoWidth * 0.5f;

        playerNoList[0] = playerNoBase;
        // The base sprite keeps its slot and only gets a texture here, because the loop's else
        // branch just moves it.
        playerNoList[0].TextureName = "text_player_" + winPlayerList[0];
        for (int i = 0; i < playerNum; i++)
        {
            //作成
            if (playerNoList[i] == null)
            {
                // Clones start from the base's current texture and position, then get the texture
                // of the i-th sorted winner.
                playerNoList[i] = Instantiate(playerNoBase, createPos, Quaternion.identity) as tk2dSpriteController;
                playerNoList[i].TextureName = "text_player_" + winPlayerList[i];
                playerNoList[i].transform.parent = playerNoBase.transform.parent;
            }
            else
            {
                //初期位置取り直し
                playerNoList[i].transform.position = createPos;
            }

            //次の作成位置
            createPos.x += playerNoWidth * (1.0f + PLAYER_NO_SPACE);

        }

    }


}
