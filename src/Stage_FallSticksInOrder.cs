/*
 * Checks that sticks are knocked over in array order. Each frame it recounts how many are down. A
 * stick found down at the next expected index advances the order and clears the game when the last
 * one falls, while a stick down ahead of that index fails the attempt. When everything has
 * stopped, it also fails if the sticks still standing outnumber the remaining stock.
 */
using UnityEngine;

public class Stage_FallSticksInOrder : MonoBehaviour {

    [SerializeField, Header("標的スティック")]
    private Challenge_Object[] targetSticks;
    /// <summary>
    /// Index of the next stick that should fall.
    /// </summary>
    private int fallOrder;
    private int fallNum;

    void Start() {

    }

    void Update() {

        fallNum = 0;

        //落下順チェック
        for (int i = 0; i < targetSticks.Length; i++) {

            if (targetSticks[i].IsFall() || targetSticks[i].IsDrop()) {

                fallNum++;

                // Sticks below fallOrder were already accepted and are skipped. Because the loop
                // runs in index order, sticks 0 and 1 falling in the same frame both count:
                // fallOrder goes from 0 to 1 to 2.
                if (i >= fallOrder) {
                    if (i == fallOrder) {
                        fallOrder++;
                        if (fallOrder == targetSticks.Length) {
                            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                        }
                    }
                    else {
                        //１本でも順番違いがあったら手遅れなのでゲームエリア結果表示へ移行
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
                    }
                }
            }
        }

        //すべてのオブジェクトの物理演算が停止したか
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() &&
           SingletonCustom<Challenge_StageManager>.Instance.GetPartyModeStage().IsAllObjStopOrDrop()) {

            Debug.Log("残り数" + (targetSticks.Length - fallNum) + " : 残機 = " + SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum());

            //倒した数と残機の数で、最大まで倒しきれなかったらゲームエリア結果表示へ移行
            if (targetSticks.Length - fallNum > SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum()) {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
            }
        }
    }
}
