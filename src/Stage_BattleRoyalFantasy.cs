/*
 * Decides the end of a battle round on a stage with a big dragon eraser, and checks only while
 * players are stopped or on standby. When no survivor remains the round is a draw. Otherwise every
 * non-dragon player wins once the dragon eraser has dropped, and the dragon's player wins when
 * only one survivor is left. Winners go into the stage manager's win list, and the game-clear flag
 * then stops any further checks.
 */
using UnityEngine;

public class Stage_BattleRoyalFantasy : MonoBehaviour {

    /// <summary>
    /// Stays true once set, because nothing resets it.
    /// </summary>
    private bool isDropBigDragon = false;

    void Update() {
	
	    //クリア済みなら処理しない
    	if( SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ) return;

        //プレイヤー動作停止、またはプレイヤーがスタンバイ中
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() ||
            SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {

            // Checked before the dragon test, so an empty board counts as a draw even if the
            // dragon also fell.
            if (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerSurvivorNum() == 0) {
                Debug.Log("全員落ちた");
                SingletonCustom<Challenge_StageManager>.Instance.SetIsDraw(true);
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                return;
            }

            //56 = 巨大ドラゴン
            int i;
            for (i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).GetEraserNo() == 56 &&
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop()) {

                    isDropBigDragon = true;
                    Debug.Log("巨大ドラゴンが落ちた");

                    break;
                }
            }

            // Every player whose eraser is not number 56 is added, so in a four-player game three
            // winners are listed.
            if (isDropBigDragon) {
                for (i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                    if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).GetEraserNo() != 56) {
                        SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNo().Add(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).GetPlayerNo());
                    }
                }
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
            else if (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerSurvivorNum() == 1) {
                Debug.Log("巨大ドラゴン以外が全員落ちた");

                for (i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                    if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).GetEraserNo() == 56) {
                        SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNo().Add(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).GetPlayerNo());
                        break;
                    }
                }

                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
        
    }
}
