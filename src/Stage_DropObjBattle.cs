/*
 * Runs a two-player battle to knock objects off. When players and the stage have stopped, each
 * listed object newly found dropped is credited to the player whose turn it is and remembered, so
 * it is counted once. The per-player counts are written to text meshes. The first player found at
 * WIN_NEED_NUM or more is ranked first, the other second, and the game is marked clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_DropObjBattle : MonoBehaviour {

    /// <summary>
    /// Per-player tally; dropNum is a float but is only ever incremented by one.
    /// </summary>
    [System.Serializable]
    public struct DropObjData{
        public int playerNo;
        public float dropNum;
    }

    [SerializeField, Header("対象オブジェクトリスト")]
    private Challenge_Object[] targetObjList;
    //落ちるオブジェクトの判定リスト
    private DropObjData[] dropObjData;

    [SerializeField, Header("落下数")]
    private TextMesh[] dropNumText;

    
    /// <summary>
    /// Objects already credited, consulted by IsCheckedDropObj.
    /// </summary>
    private List<GameObject> dropObjList = new List<GameObject>();
    [SerializeField, Header("勝つのに必要な数")]
    private int WIN_NEED_NUM = 3;

    // Use this for initialization
    void Start() {

        // One slot per player, indexed by player number.
        dropObjData = new DropObjData[SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()];

        for (int i = 0; i < dropObjData.Length; i++) {
            dropObjData[i].playerNo = i;
            dropObjData[i].dropNum = 0;
        }
    }

    void Update() {

        //クリア済みなら処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) return;

        //プレイヤー動作可能停止 ＆ ステージ停止状態かどうか
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() && SingletonCustom<Challenge_StageManager>.Instance.IsAllStop()) {

            //すべてのオブジェクトが落ちたかをチェック
            for (int i = 0; i < targetObjList.Length; i++) {

                if (targetObjList[i].IsDrop() && !IsCheckedDropObj(targetObjList[i].gameObject)) {
                    //落ちたデータに加算
                    dropObjData[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].dropNum++;
                    dropObjList.Add(targetObjList[i].gameObject);
                }
            }

            //テキスト反映
            for (int i = 0; i < dropObjData.Length; i++) {
                // Needs one text mesh per player; a count of 2 shows as 2 followed by the counter
                // suffix.
                dropNumText[i].text = dropObjData[i].dropNum + "個";
            }

            for (int i = 0; i < dropObjData.Length; i++) {
                if (dropObjData[i].dropNum >= WIN_NEED_NUM) {
                    // Only two players are ranked: player 0 reaching the goal puts 0 first and 1
                    // second, and any other player puts 1 first.
                    if (dropObjData[i].playerNo == 0) {
                        SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0, 0);
                        SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(1, 1);
                    } else {
                        SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0, 1);
                        SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(1, 0);
                    }
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                }
            }
        }
    }

    private bool IsAllDropObj() {
        for (int i = 0; i < targetObjList.Length; i++) {
            if (!targetObjList[i].IsDrop()) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares by reference against the credited list, scanning it linearly.
    /// </summary>
    private bool IsCheckedDropObj(GameObject _obj) {
        for (int i = 0; i < dropObjList.Count; i++) {
            if (dropObjList[i].gameObject == _obj) {
                return true;
            }
        }
        return false;
    }
}
