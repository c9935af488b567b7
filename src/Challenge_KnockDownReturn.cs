/*
 * Clears the stage when the player's eraser, stopped or in standby, rests in this trigger while
 * every mTarget is either tilted at least 45 degrees on x or z, or lies no higher than this
 * object.
 */
using UnityEngine;

/// <summary>
/// 倒してゴールに戻ってくると言う処理
/// </summary>
public class Challenge_KnockDownReturn : MonoBehaviour 
{
		[SerializeField]
		[LabelAttribute("ターゲット")]
		private Challenge_Object[] mTarget;

		void OnTriggerStay(Collider other)
		{
				//触れたのがプレイヤーでなかったら
				if(other.transform.parent.tag != Challenge_Data.TAG_PLAYER)
				{
						// Only colliders whose parent is player-tagged are evaluated.
						return;
				}

				//消しゴムが止まっているかどうかの判定にtrue
				if(other.transform.parent.GetComponent<Challenge_Player>().IsStop() || 
				   other.transform.parent.GetComponent<Challenge_Player>().IsStandby())
				{
						//置かれているオブジェクトが全て倒れているかどうか
						if(AllKnockDown())
						{
								//クリア
								SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
						}
				}
		}

		//全て倒れているかどうか
		private bool AllKnockDown()
		{
				//設定されているオブジェクトの数の分ループ
				for(int i = 0; i < mTarget.Length; i++)
				{
						//x軸かz軸の角度が一定の範囲内だったら、倒れていると判定する
						if((TransformExtension.GetNegativeNumberRotation(mTarget[i].transform).x >= 45.0f &&
						    TransformExtension.GetNegativeNumberRotation(mTarget[i].transform).x <= 315.0f) ||
						   (TransformExtension.GetNegativeNumberRotation(mTarget[i].transform).z >= 45.0f &&
						    TransformExtension.GetNegativeNumberRotation(mTarget[i].transform).z <= 315.0f))
						{
								// A tilted target counts as down regardless of its height.
								continue;
						}
						
						//一定のY位置から高い場合はfalseを返す
						if(mTarget[i].transform.position.y > transform.position.y)
						{
								// An upright target above this object's y blocks the clear. An
								// empty mTarget returns true.
								return false;
						}
				}

				return true;
		}
}
