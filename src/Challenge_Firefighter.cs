/*
 * Declares the stage cleared once Challenge_PlayerManager.IsPlayerStop(-1, false) holds and none
 * of the listed objects is still burning.
 */
using UnityEngine;

public class Challenge_Firefighter : MonoBehaviour
{
	private int         fireNum;                // 燃えているオブジェクトの総数  
	
	[SerializeField]
	[HeaderAttribute( "火の元" )]                //----
	private Firefighter_Eraser[]        burnningObj;        // 燃えているオブジェクト
				
	// Update is called once per frame 
	void Update()
	{
		// 総数
		fireNum = 0;

		// The count is rebuilt from zero every frame, so an empty list counts as no fire.
		for( int i = 0; i < burnningObj.Length ; i++ )
		{
			// 燃えているオブジェクトカウント
			if( burnningObj[i].IsBurning() )
			{
				fireNum++;
			}
		}

		// プレイヤー全員停止と燃えているオブジェクトの総数がゼロならクリア判定
		if( Challenge_PlayerManager.Instance.IsPlayerStop( -1, false )
		   && fireNum == 0 ) // クリア判定
		{
			// ゲームクリア
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear( true );
		}
	}
}
