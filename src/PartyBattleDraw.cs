/*
 * Lays out a row of player-number sprites centred on the position of the sprite set in the
 * inspector, one for each player reported by the player manager. That sprite becomes slot 0 and is
 * moved to the left end. Copies of it are made for the remaining slots and placed under the same
 * parent.
 */
using UnityEngine;

public class PartyBattleDraw : MonoBehaviour {
    //----- params -----
    [SerializeField, Header("プレイヤー番号どうしの間隔")] private float PLAYER_NO_SPACE = 0.2f;//プレイヤー番号どうしの間隔

    //----- field -----
    [SerializeField, Header("プレイヤー番号")]private tk2dSpriteController playerNoBase = null;//プレイヤー番号
    private tk2dSpriteController[] playerNoList = null;//プレイヤー番号リスト
    private float playerNoWidth;//プレイヤー番号の幅
    private Vector3 createPos;//作成位置

	void Start () {
        createPos = playerNoBase.transform.position;

        playerNoWidth = playerNoBase.Size.x;

        int playerNum = SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum();

        playerNoList = new tk2dSpriteController[playerNum];

        // Shifts the start left by half the row width minus half a sprite, so the row is centred.
        // With 3 players and width w the row spans 3.4w, so the start moves 1.2w left and the
        // sprites land at -1.2w, 0 and +1.2w.
        createPos.x -= ((playerNoWidth * playerNum) + (playerNoWidth * PLAYER_NO_SPACE * (playerNum - 1))) * 0.5f - playerNoWidth * 0.5f;        

        // Reuses the inspector sprite as slot 0, so the loop only repositions it. A player count
        // of at least 1 is needed.
        playerNoList[0] = playerNoBase;
        for (int i = 0; i < playerNum; i++)
        {
            //作成
            if (playerNoList[i] == null)
            {
                playerNoList[i] = Instantiate(playerNoBase, createPos, Quaternion.identity) as tk2dSpriteController;
                playerNoList[i].TextureName = "text_player_" + i;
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
