/*
 * Ranks players by how far each eraser lies from this object once all have stopped with no stock
 * left. Erasers that dropped off are measured by horizontal distance to their position. Each other
 * eraser is shown alone and measured with a capsule sweep, a ray and its centre distance, and the
 * shortest result is kept. The results are sorted ascending and passed to the stage manager in
 * that order, then the game is marked clear, which stops the check from running again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_DistanceCheck : MonoBehaviour {

    private Vector3 targetDir;
    private RaycastHit checkData;

    /// <summary>
    /// Reassigned for each eraser to the flattened centre distance; the sweeps reach 1.5 times this
    /// value.
    /// </summary>
    private float checkDistance = 2.0f;

    [SerializeField, Header("計測サイズ(横幅)")]
    private float checkSize = 1.0f;
    /// <summary>
    /// Local end points of the sweeping capsule, rebuilt for each eraser.
    /// </summary>
    private Vector3[] capsuleCastPoint = new Vector3[2];

    /// <summary>
    /// Filled once per round and never cleared; the editor gizmos draw its entries.
    /// </summary>
    private List<PlayerData> playerData = new List<PlayerData>();

    /// <summary>
    /// One measured result: player index, distance from this object, and the point that distance
    /// was taken to.
    /// </summary>
    public class PlayerData {
        public int playerNo;
        public float distance;
        public Vector3 hitPos;

        public PlayerData(int _playerNo, float _distance, Vector3 _hitPos) {
            playerNo = _playerNo;
            distance = _distance;
            hitPos = _hitPos;
        }
    }

    void Update() {

        //ゲーム終了済みなら処理しない
        if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
            SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) return;

        //プレイヤー動作可能停止 ＆ プレイヤーがストック所持していない
        if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() &&
            SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock()) {

            //全プレイヤー表示OFF
            int i;
            for( i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(false);
            }

            //いづれかのプレイヤーに当たった場合。機外に落下している場合のみ追加で処理
            int j;
            for ( i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                CalcManager.mCalcVector3 = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).transform.position;
                // Moving the eraser's position to this object's height keeps every distance
                // horizontal.
                CalcManager.mCalcVector3.y = transform.position.y;

                if ( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop()) {
                    playerData.Add(new PlayerData(i, CalcManager.Length(transform.position, CalcManager.mCalcVector3),CalcManager.mCalcVector3));
                }
                else {
                    // Only this eraser is active during its measurement, so the casts cannot hit
                    // another eraser.
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
                    checkDistance = CalcManager.Length(transform.position, CalcManager.mCalcVector3);
                    targetDir = (CalcManager.mCalcVector3 - transform.position).normalized;
                    // Example with checkSize 1.0 and an eraser straight ahead on +Z: Atan2(0, 1)
                    // is 0, so there is no turn, and after the 0.2 pullback the ends are (-0.5, 0,
                    // -0.2) and (0.5, 0, -0.2). An eraser 4 units away is swept for up to 6.
                    capsuleCastPoint[0] = (Vector3.left * checkSize * 0.5f);
                    capsuleCastPoint[1] = (Vector3.right * checkSize * 0.5f);
                    //sin原点回転
                    CalcManager.mCalcFloat = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;
                    capsuleCastPoint[0] = CalcManager.PosRotation2D(capsuleCastPoint[0], CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);
                    capsuleCastPoint[1] = CalcManager.PosRotation2D(capsuleCastPoint[1], CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);
                    //当たり判定を後ろに下げる
                    for (j = 0; j < capsuleCastPoint.Length; j++) {
                        capsuleCastPoint[j] -= targetDir.normalized * 0.2f;
                    }

                    //距離測定
                    if(Physics.CapsuleCast(transform.position + capsuleCastPoint[0], transform.position + capsuleCastPoint[1], 0.1f,
                        targetDir, out checkData, checkDistance * 1.5f)) {
                        playerData.Add(new PlayerData(i, CalcManager.Length(transform.position, checkData.point), checkData.point));
                    }
                    else {
                        // On a miss the flattened centre distance is used as is.
                        playerData.Add(new PlayerData(i, checkDistance, CalcManager.mCalcVector3));
                    }

                    //調整計測
                    if ( Physics.Raycast(transform.position, targetDir, out checkData, checkDistance * 1.5f) &&
                        CalcManager.Length(transform.position, checkData.point) <= playerData[playerData.Count-1].distance) {
                        // The ray along the centre line replaces the sweep result only when it is
                        // no farther.
                        playerData[playerData.Count - 1].distance = CalcManager.Length(transform.position, checkData.point);
                        playerData[playerData.Count - 1].hitPos = checkData.point;
                    }

                    //同じZ軸の時は機外に落下しているプレイヤーを優先。
                    if (CalcManager.Length(transform.position, CalcManager.mCalcVector3) <= playerData[playerData.Count - 1].distance) {
                        // After this step the stored distance never exceeds the centre distance.
                        playerData[playerData.Count - 1].distance = CalcManager.Length(transform.position, CalcManager.mCalcVector3);
                        playerData[playerData.Count - 1].hitPos = CalcManager.mCalcVector3;
                    }

                    // Hidden again so the next eraser is measured alone.
                    SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(false);
                }
            }

            //全プレイヤー表示ON
            for (i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
                SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
            }

            //距離でソートする
            playerData.Sort(CompareByID);

            //距離順に順位を設定
            for (i = 0; i < playerData.Count; i++) {
                // Ranks are handed out in ascending distance, so the nearest result is passed
                // first.
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(playerData[i].playerNo);
            }
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
    }
    
    /// <summary>
    /// Orders by distance only; equal distances compare as 0, and List.Sort keeps no defined order
    /// between them.
    /// </summary>
    private static int CompareByID(PlayerData a, PlayerData b) {
        if (a.distance > b.distance) {
            return 1;
        }
        else if (a.distance < b.distance) {
            return -1;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Draws each result as a circle of its distance around this object and a small sphere at its
    /// point, coloured by player index 0 to 3; any other index reuses the previous colour.
    /// </summary>
    void OnDrawGizmos() {

        for(int i = 0; i < playerData.Count; i++) {
            switch (playerData[i].playerNo) {
                case 0: Gizmos.color = Color.green; break;
                case 1: Gizmos.color = Color.red; break;
                case 2: Gizmos.color = Color.blue; break;
                case 3: Gizmos.color = Color.yellow; break;
            }
            Gizmos.DrawWireSphere(transform.position, playerData[i].distance);
            Gizmos.DrawWireSphere(playerData[i].hitPos, 0.05f);
        }
    }

}
