/*
 * Ranks players on a chicken-race stage once all stock is used and every eraser has stopped. Each
 * eraser's distance to a line at this object's position is measured in turn and stored in a
 * dictionary sorted by distance. The stage manager then receives player numbers in that order as
 * ranks 0, 1, 2 and so on, and the game is marked clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_ChickenRaceFour : MonoBehaviour {

    [SerializeField, Header("プレイヤーレイヤーマスク")]
    private LayerMask playerLayerMask;

    private RaycastHit carLengthCheck;
    /// <summary>
    /// Keyed by measured distance with the player index as value, so enumeration yields the nearest
    /// player first.
    /// </summary>
    private SortedDictionary<float, int> playerPos = new SortedDictionary<float, int>();

    void Update() {

        //クリア済みなら処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) return;

        //全プレイヤーのストック消費 ＆ 動作停止
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum() == 0 && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop()) {

            SeekChallengeResult();

            //プレイヤーNoの順番を入れる
            CalcManager.mCalcInt = 0;
            // Example: player 2 at 1.2 and player 0 at 3.5 give rank 0 to player 2 and rank 1 to
            // player 0; a player the cast missed gets no rank.
            foreach (var playerNo in playerPos.Values) {
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(CalcManager.mCalcInt, playerNo);
                CalcManager.mCalcInt++;
            }

            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    //順位計測処理
    private void SeekChallengeResult() {
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
        {

            // Only eraser i stays active, so the cast below can hit no other eraser.
            for (int j = 0; j < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); j++) {
                if (i != j) {
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(j).gameObject.SetActive(false);
                }
                else {
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(j).gameObject.SetActive(true);
                }
            }

            //机外に落ちている
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop()) {
                CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position.x;
                CalcManager.mCalcVector3.y = transform.position.y;
                CalcManager.mCalcVector3.z = transform.position.z;

                playerPos.Add(CalcManager.Length(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position, CalcManager.mCalcVector3), i);

            }
            else {
                
                CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position.x;
                CalcManager.mCalcVector3.y = transform.position.y;
                CalcManager.mCalcVector3.z = transform.position.z;

                // The capsule spans two units across X around the eraser's X and has radius 0.5.
                // It is swept up to 10 units toward negative Z against the player layers, and the
                // hit point's distance from the start gives the gap.
                if( Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left, CalcManager.mCalcVector3 + Vector3.right, 0.5f,
                        Vector3.back, out carLengthCheck, 10.0f, playerLayerMask)) {

                    playerPos.Add(CalcManager.Length(carLengthCheck.point, CalcManager.mCalcVector3), i);
                }
            }
        }

        // Restores every eraser, because the measuring loop leaves only the last one active.
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
            SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
        }
    }
}
