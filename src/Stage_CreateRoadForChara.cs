/*
 * Keeps a character on player-made footing and ends the stage when it reaches a goal. Each frame,
 * unless the character is already falling, a sphere below it decides whether it stands on
 * something. Without footing its rigidbody falls under gravity and its mover is switched off; with
 * footing it is held kinematic and moved. The game clears when the character comes within
 * targetCircleSize of this object's position plus targetPos.
 */
using UnityEngine;

public class Stage_CreateRoadForChara : MonoBehaviour {

    [SerializeField, Header("キャラクター")]
    private Challenge_Object chara;
    [SerializeField, Header("キャラ足場サイズ")]
    private float charaScaffoldSize;
    [SerializeField, Header("移動クラス")]
    private Challenge_ObjMove objMove;
    [SerializeField, Header("目標座標")]
    private Vector3 targetPos;
    [SerializeField, Header("目標地点サイズ")]
    private float targetCircleSize;

    private Vector3 defPos;

    void Start() {
        //初期位置記憶
        defPos = chara.transform.localPosition;
    }

    void Update( ) {

        //ゲーム終了済みなら処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) return;

        if(chara != null) {

            //キャラが落下状態なら処理を行わない
            if (chara.IsFall()) return;

            CalcManager.mCalcVector3 = chara.transform.position;
            // The sphere's centre sits one radius below the character, so the top of the sphere
            // touches the character's pivot.
            CalcManager.mCalcVector3.y -= charaScaffoldSize;

            //キャラの足元に足場があるか
            if (!Physics.CheckSphere(CalcManager.mCalcVector3, charaScaffoldSize,
                    ~(1 << LayerMask.NameToLayer("Field") | 1 << LayerMask.NameToLayer("Object")))) {
                
                //落ちる制御
                chara.rigidbody.isKinematic = false;
                chara.rigidbody.useGravity = true;

                //動かす制御変更
                objMove.enabled = false;
            }
            else {

                //落ちない制御
                chara.rigidbody.isKinematic = true;
                chara.rigidbody.useGravity = false;

                //動かす制御変更
                objMove.enabled = true;
            }

            //キャラが目的地座標に到達したか
            if (CalcManager.Length(transform.position + targetPos, chara.transform.position) <= targetCircleSize) {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                return;
            }

        }
    }

    void OnDrawGizmos () {

        //キャラの足元の座標
        if(chara != null) {
            // Same sphere as the footing test, drawn so its size can be tuned in the editor.
            CalcManager.mCalcVector3 = chara.transform.position;
            CalcManager.mCalcVector3.y -= charaScaffoldSize;
            Gizmos.DrawWireSphere(CalcManager.mCalcVector3, charaScaffoldSize);
        }

        //目標地点表示
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + targetPos, targetCircleSize);
    }
}
