/*
 * Reports a home run when any face sensor currently returns exactly 6, meaning a sensor whose
 * POINT_NUM is 6 is in contact with something.
 */
using UnityEngine;

/// <summary>
/// ホームランする消しゴムかどうか判定するスクリプト
/// </summary>
public class Challenge_HomerunEraser : MonoBehaviour 
{
		[HeaderAttribute("各面のポイント")]
		[SerializeField]
		private Challenge_HomerunEraserPoint[] mPoint;

		//ポイントが6あったら（同じ面になったら）ホームランだと判定
		public bool IsHomerun()
		{
				for(int i = 0; i < mPoint.Length; i++)
				{
						// Example: sensors returning 0, 0 and 6 give true; if every sensor returns
						// 0, the result is false.
						if(mPoint[i].GetPoint() == 6)
						{
								return true;
						}
				}
				return false;
		}
}
