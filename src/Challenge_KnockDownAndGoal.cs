/*
 * While a player-tagged collider stays in this trigger and the player's eraser has stopped, clears
 * the stage if targetObj is tilted at least 45 degrees on x or z.
 */
using UnityEngine;

/// <summary>
/// 倒れているか判定してさらにゴールに当たったらクリアと言う判定
/// </summary>
public class Challenge_KnockDownAndGoal : MonoBehaviour 
{
		[HeaderAttribute("目標オブジェクト")]
		[SerializeField]
		private GameObject targetObj;

		//倒れているか判定
		private bool IsStickKnockDown()
		{
				//x軸もz軸も一定の範囲外だったら、立っていると判定する
				if((TransformExtension.GetNegativeNumberRotation(targetObj.transform).x < 45.0f ||
				    TransformExtension.GetNegativeNumberRotation(targetObj.transform).x > 315.0f) &&
				   (TransformExtension.GetNegativeNumberRotation(targetObj.transform).z < 45.0f ||
				    TransformExtension.GetNegativeNumberRotation(targetObj.transform).z > 315.0f))
				{
						// Upright means both x and z are within 45 degrees of 0 (below 45 or above
						// 315). Example: x 10 and z 350 is upright and returns false; x 90 counts
						// as knocked down.
						return false;
				}

				return true;
		}
		
		void OnTriggerStay(Collider _col)
		{
				//触れたのが消しゴムだったら
				if(_col.tag == Challenge_Data.TAG_PLAYER)
				{
						Debug.Log("プレイヤー接触");

						//消しゴムが止まっていたら
						if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop())
						{
								Debug.Log("プレイヤー接触");

								//倒れているかどうか
								if(IsStickKnockDown())
								{
										Debug.Log("クリア");

										//クリア処理
										SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
								}	
						}
				}
		}
}
