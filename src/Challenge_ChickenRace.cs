/*
 * Plays a chicken race against one enemy car. Once the player's eraser has been shot the car is
 * launched a single time. After the player's stop is decided, the stage clears if the car fell
 * off; otherwise it compares how far each lies from this object, using capsule casts sent backward
 * from this object's position.
 */
using UnityEngine;

public class Challenge_ChickenRace : MonoBehaviour
{
	[SerializeField, Header("敵の車")]
	private Challenge_Object enemyCar = null;
	private bool isShot = false;

	private RaycastHit carLengthCheck; // 車の長さ測定
	private float playerLength;

	[SerializeField, Header("プレイヤーレイヤーマスク")]
	private LayerMask playerLayerMask = 0;

	[SerializeField, Header("敵レイヤーマスク")]
	private LayerMask enemyLayerMask = 0;

	void Start () {
		
	}

	void Update () {
		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() ||
		   SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) {
			return ;
		}
		
		// isShot keeps the launch to once; the car moves at 8.5 units/s along Z while spinning at
		// 45 rad/s about Y.
		if(!isShot && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck()) {
			isShot = true;
			CalcManager.mCalcVector3.x = 0.0f;
			CalcManager.mCalcVector3.y = 0.0f;
			CalcManager.mCalcVector3.z = 8.5f;
			enemyCar.rigidbody.velocity = CalcManager.mCalcVector3;
			CalcManager.mCalcVector3.x = 0.0f;
			CalcManager.mCalcVector3.y = 45.0f;
			CalcManager.mCalcVector3.z = 0.0f;
			enemyCar.rigidbody.angularVelocity = CalcManager.mCalcVector3;
			enemyCar.STATE_STOP_CHECK(); // 止まったら止まる確認開始
		}

		// 決定したらお互いの距離を測ってクリアかどうか判定する
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopDecision()) {
			if(enemyCar.IsDrop()) { // 相手が落ちてたらそのままクリア
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}
			else if(enemyCar.IsStop()) {
				CalcManager.mCalcVector3.x = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().transform.position.x;
				CalcManager.mCalcVector3.y = transform.position.y;
				CalcManager.mCalcVector3.z = transform.position.z;
				// If the player cast misses, this stays at float.MaxValue, so any enemy hit means
				// failure.
				playerLength = float.MaxValue;
				// The capsule spans one unit either side on X with radius 0.5, reaches 10 units
				// back and hits only the player layer.
				if(Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left,
									   CalcManager.mCalcVector3 + Vector3.right,
									   0.5f, Vector3.back, out carLengthCheck, 10.0f, playerLayerMask)) {
					playerLength = CalcManager.Length(CalcManager.mCalcVector3, carLengthCheck.point);
				}
				CalcManager.mCalcVector3.x = enemyCar.transform.position.x;
				CalcManager.mCalcVector3.y = transform.position.y;
				CalcManager.mCalcVector3.z = transform.position.z;
				if(Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left,
									   CalcManager.mCalcVector3 + Vector3.right,
									   0.5f, Vector3.back, out carLengthCheck, 10.0f, enemyLayerMask)) {
					// Whichever is nearer this object wins and a tie clears; if the enemy cast
					// misses, nothing is decided and the check repeats next frame.
					if(CalcManager.Length(CalcManager.mCalcVector3, carLengthCheck.point) < playerLength) {
						SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
					}
					else {
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
					}
				}
			}
		}
	}
}
