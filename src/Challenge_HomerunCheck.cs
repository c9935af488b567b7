/*
 * Each frame, if the player's current eraser has stopped and its Challenge_HomerunEraser reports a
 * home run, the stage is cleared. If the eraser has dropped instead, a once-failure is marked. A
 * stop without a home run sets neither result.
 */
using UnityEngine;

/// <summary>
/// ホームランのためのチェック。一回も乗っても止まっても
/// ホームランができていない場合は負けるだけ。
/// </summary>
public class Challenge_HomerunCheck : MonoBehaviour 
{
		void Update () 
		{
				//プレイヤーが止まっていたら
				if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop())
				{
						//ホームランかどうか判定するスクリプトを取得し
						//もし、それがtrueだったらホームラン成功！
						if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).gameObject.
						   GetComponent<Challenge_HomerunEraser>().IsHomerun())
						{
								// Requires a Challenge_HomerunEraser on the eraser's GameObject;
								// the home-run check runs only while the eraser reports stopped.
								SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
						}
				}else if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop())
				{
						//ホームラン失敗
						SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
				}
		}
}
