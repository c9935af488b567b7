/*
 * Judges a stage where erasers must end up inside a circle of radius checkSize around this object.
 * When players have stopped and no stock remains, the attempt fails if any eraser's horizontal
 * distance from the centre exceeds checkSize. It then casts rays down from points around the
 * circle's edge and fails if any ray hits something not tagged as field, meaning an eraser pokes
 * past the rim; otherwise the game is cleared.
 */
using UnityEngine;

public class Stage_CircleJustRide : MonoBehaviour {

    private Vector3 targetDir;
    private RaycastHit checkData;
    
    private float checkDistance = 2.0f;

    [SerializeField, Header("計測サイズ(横幅)")]
    private float checkSize = 1.0f;

    void Update() {

        //ゲーム終了済みなら処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) return;

        //プレイヤー動作可能停止 ＆ プレイヤーがストック所持していない
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() &&
            SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock()) {

            int i;

            // (円サイズ範囲外チェック) 全プレイヤー
            for( i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {

                CalcManager.mCalcVector3 = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position;

                // Flattening to this object's height makes the test horizontal only.
                CalcManager.mCalcVector3.y = transform.position.y;

                if (CalcManager.Length(CalcManager.mCalcVector3, transform.position) > checkSize) {
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
                    Debug.Log("No." + i + "が円外");
                    return;
                }
            }

            // (円サイズ範囲内チェック)
            CalcManager.mCalcVector3 = Vector3.forward * checkSize;
        
            // 360 passes, each turning the sample point by 1.0 around Y, walk the whole edge,
            // starting at checkSize straight ahead on Z.
            for ( i = 0; i < 360; i++) {
                // The ray length is this object's local Y position.
                if (Physics.Raycast(transform.position + CalcManager.mCalcVector3, -Vector3.up, out checkData, transform.localPosition.y)) {
                    Debug.Log(checkData.collider.name + "");
                    //地面タグ地以外に当たったら
                    if (checkData.collider.tag != Challenge_Data.TAG_FIELD) {
                        Debug.Log(checkData.collider.name + "がはみ出ている");
                        SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
                        return;
                    }
                }

                //円周上に1度づつ進んだ座標を返す
                CalcManager.mCalcVector3 = CalcManager.PosRotation2D(CalcManager.mCalcVector3, CalcManager.mVector3Zero, 1.0f, CalcManager.AXIS.Y);
            }

            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }

    /// <summary>
    /// Draws the judged circle in the editor.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, checkSize);
    }
}
