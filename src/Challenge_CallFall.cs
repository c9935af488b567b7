/*
 * Clears the stage when the player's collider is in this trigger after every target has tipped
 * over or sunk below this object and none is still settling, provided the player's eraser is
 * stopped or on standby.
 */
using UnityEngine;

/// <summary>
/// Challenge_CallFall.
/// 指定したオブジェクトがすべて倒れて停止したらクリアさせる
/// </summary>
public class Challenge_CallFall : MonoBehaviour {

	[SerializeField, Label("オブジェクト")]
	private Challenge_Object[] mTarget = null;

	[SerializeField, Label("倒れる判定用角度")]
	private Vector3 mFallRot;

	private int mFallNum;

	void Update () {

	}

	bool IsAllTargetFall () { // すべて倒れているか確認
		mFallNum = 0;
		
		for(int i = 0; i < mTarget.Length; ++i) {
			// A target counts as fallen if any axis angle lies between mFallRot and 360 minus it
			// (mFallRot.x 60 accepts 90 but not 30 or 330), or if it is lower than this object.
			if((mTarget[i].transform.GetNegativeNumberRotation().x >= mFallRot.x && mTarget[i].transform.GetNegativeNumberRotation().x <= 360.0f - mFallRot.x) ||
			   (mTarget[i].transform.GetNegativeNumberRotation().y >= mFallRot.y && mTarget[i].transform.GetNegativeNumberRotation().y <= 360.0f - mFallRot.y) ||
			   (mTarget[i].transform.GetNegativeNumberRotation().z >= mFallRot.z && mTarget[i].transform.GetNegativeNumberRotation().z <= 360.0f - mFallRot.z) ||
			   mTarget[i].transform.position.y < transform.position.y /*角度で強引に判定とらずに、落ちていることを前提に判定とる*/) {
				++mFallNum; // 倒れているオブジェクトを数える
			}
		}
		
		// With an empty target list this is true.
		if(mFallNum >= mTarget.Length) {
			return true ;
		}
		return false ;
	}

	void OnTriggerStay (Collider col) {
		if(col.transform.tag != Challenge_Data.TAG_PLAYER) {
			return ;
		}
		
		if(IsAllTargetFall() && IsAllTargetStop()) { // すべてのオブジェクトが落ちたら
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() ||
			   SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby()) {
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}
		}
	}
	
	/// <summary>
	/// Returns false as soon as any target is still in its stop-check state.
	/// </summary>
	bool IsAllTargetStop () { // すべてのオブジェクトが停止しているか確認
		for(int i = 0; i < mTarget.Length; i++)	{
			bool isStop = mTarget[i].IsStopCheck();
			if(isStop) {
				return false ;
			}
		}
		return true ;
	}
}
