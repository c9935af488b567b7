/*
 * Finishes a collection battle. Each frame, every player's box hit count is compared with
 * WIN_NEED_NUM, and a player who reaches it is set to clear and given the next rank. The game ends
 * once all but one player have cleared.
 */
using UnityEngine;

public class Stage_CollectObjBattle : MonoBehaviour {

    [SerializeField, Header("箱判定リスト")]
    private Challenge_HitCheck[] boxCheck;
    /// <summary>
    /// Next rank to hand out, which is also the count of cleared players.
    /// </summary>
    private int clearPlayerNum;
    [SerializeField, Header("勝つのに必要な数")]
    private int WIN_NEED_NUM = 3;

    void Start( ) {
    }

    void Update( ) {

        //clearフラグならば処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) return;

        for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
            // The IsClear guard keeps a player from being ranked twice.
            if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear()) {
                if (boxCheck[i].GetHitCnt() >= WIN_NEED_NUM) {
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).STATE_CLEAR();
                    SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(clearPlayerNum, i);
                    clearPlayerNum++;
                }
            }
        }

        // With four players the game clears after the third finisher.
        if(clearPlayerNum >= SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()-1) {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }
}
