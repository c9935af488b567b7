/*
 * Fills a ranking table with one row per player, taking each row's rank and player number from the
 * stage manager's rank data. It also turns on a gold, silver or bronze crown for rows that earn
 * one.
 */
using UnityEngine;

public class PartyBattleRankData : MonoBehaviour {
    //----- field -----
    [SerializeField,Header("順位")] private TextMesh[] rank = null;

    [SerializeField, Header("プレイヤー番号")] private tk2dSpriteController[] playerNo = null;//プレイヤー番号

    [SerializeField, Header("王冠リスト")] private tk2dSpriteController[] crown = null;


    void Start () {
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
        {
            // Ranks are zero-based, so rank 0 is shown as 1位.
            rank[i].text = (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].rank + 1) + "位";
            playerNo[i].TextureName = "text_player_" + SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].playerNo;
            // A crown is given only when the rank differs from that of the entry at index
            // playerNum-1 and is 0, 1 or 2. For ranks 0,1,1,3 the two rank-1 rows both get silver
            // and rank 3 gets none. If every entry shares the same rank, no crown is shown.
            if (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].rank != SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1].rank
                && SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].rank <= 2)
            {
                switch (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].rank)
                {
                    case 0: crown[i].TextureName = "crown_gold";  break;
                    case 1: crown[i].TextureName = "crown_silver"; break;
                    case 2: crown[i].TextureName = "crown_bronze"; break;
                }
                // This only activates crowns. Rows that do not qualify keep whatever active state
                // the scene gave them.
                crown[i].gameObject.SetActive(true);
            }

        }


    }


}
