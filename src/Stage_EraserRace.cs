/*
 * Judges an eraser race through trigger areas that all use this one script. Relay areas, with
 * IS_GOAL_AREA off, record each player that enters moving in their set Z direction, or while
 * kinematic, into the goal area's list. The goal area ranks and clears a player only if that list
 * holds it, so a player must pass a relay before finishing. The goal instance also ends the game
 * once all but one player have cleared and movement has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_EraserRace : MonoBehaviour {

    [SerializeField]
    private bool IS_GOAL_AREA = false;

    [SerializeField, Header("ゴール判定")]
    private Stage_EraserRace goalArea;

    /// <summary>
    /// Recounted from zero on each frame the goal checks.
    /// </summary>
    private int goalPlayerNum;

    //trueならz軸プラス方向、falseならz軸マイナス方向への進入を判定
    [SerializeField]
    private bool IS_AREA_TOP = true;

    //ゴールエリア通過リスト
    //ここを通過したか？ ＆ ゴールエリアに入った時点で処理を行う
    private List<GameObject> goRelayAreaObjList = new List<GameObject>();

    void Update() {

        //ゴールポイントだったら、プレイヤー動作可能停止か
        if (IS_GOAL_AREA && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop()) {
            goalPlayerNum = 0;
            for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerClear(i)) {
                    goalPlayerNum++;
                }
            }
            //プレイヤーが1人を残してゴールしていたら
            if (goalPlayerNum>= SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()-1) {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
        }
    }

    //当たり判定イベント
    void OnTriggerEnter(Collider _cal) {

        //ゴールエリアならtrue
        if (IS_GOAL_AREA) {

            //新規移動処理を通過できるのは下記オブジェクトのみ
            if (_cal.gameObject.tag == Challenge_Data.TAG_PLAYER) {

                //物理演算停止中、または上下どちらかで、z軸方向はプラス方向、マイナス方向
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.isKinematic ||
                    (IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z > 0) ||
                    (!IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z < 0)) {

                    //リストに記録されている、過去に新規侵入通過判定エリアに立ち寄ったオブジェクト以外は除外
                    if (IsCanGoal(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).gameObject)) {

                        // Ranks only on first entry; STATE_CLEAR is still called on later entries.
                        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).IsClear()) {
                            SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).GetPlayerNo());
                        }

                        SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).STATE_CLEAR();
                    }
                }
            }
        }
        else {

            //新規移動処理を通過できるのは下記オブジェクトのみ
            if (_cal.gameObject.tag == Challenge_Data.TAG_PLAYER) {

                //物理演算停止中、または上下どちらかで、z軸方向はプラス方向、マイナス方向
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.isKinematic ||
                    (IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z > 0) ||
                    (!IS_AREA_TOP && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).rigidbody.velocity.z < 0)) {

                    //ゴールエリアの通過リストに追加
                    goalArea.AddGoRelayAreaObjList(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_cal.gameObject).gameObject);
                }
            }
        }
    }

    //ゴールできるか
    private bool IsCanGoal(GameObject _obj) {

        //プレイヤーだったか
        if (_obj.tag == Challenge_Data.TAG_PLAYER) {

            //ゴールエリア通過リストにあるか
            for(int i = 0; i < goRelayAreaObjList.Count; i++) {

                //リストにあったら
                if (goRelayAreaObjList[i].gameObject == _obj) {

                    //ゴールを目指す資格あり
                    return true;
                }
            }
        }

        //対象オブジェクト以外、過去に資格なしと判定していたならば、判定できない
        return false;
    }

    //ゴールエリアに通過したならば追加
    public void AddGoRelayAreaObjList(GameObject _obj) {

        //同じものがリストに入っていたら追加しない
        for (int i = 0; i < goRelayAreaObjList.Count; i++) {
            // Duplicates are skipped, so passing a relay area many times leaves a single entry.
            if(goRelayAreaObjList[i] == _obj) return;
        }

        //ゴールエリア通過資格ありと判定した場合、代入
        goRelayAreaObjList.Add(_obj);
    }

}
