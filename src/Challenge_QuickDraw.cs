/*
 * Every frame, counts the targets that have fallen or dropped, split into the player's side and
 * the enemy's side by GetEnemyFall. It reports a clear when the player's count reaches FALL_NUM,
 * otherwise a failure when the enemy's count does. Both counts are rebuilt from zero each frame.
 */
using UnityEngine;

public class Challenge_QuickDraw : MonoBehaviour
{

	#region 全体のエネミーの数が存在しているか確認する
	//===================================================
	// 全体のエネミーの数が存在しているか確認する
	//===================================================
	[SerializeField] private QuickDraw_Target[]		mTarget;
	#endregion

	#region ステージクリアする転倒数
	//===================================================
	// ステージクリアする転倒数
	//===================================================
	[SerializeField] private int 	FALL_NUM;
	#endregion

	private int	mFallNum;
	private int mEnemyFallNum;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		mFallNum = 0;
		mEnemyFallNum = 0;

		for( int i = 0; i < mTarget.Length; ++i )
		{

			// A fallen or dropped target counts once, on the side GetEnemyFall picks.
			if( mTarget[i].GetFallFlg() == true ||
				mTarget[i].IsDrop() == true )
			{
				if(mTarget [i].GetEnemyFall () == true) {
					mEnemyFallNum += 1;
				} else {
					mFallNum += 1;
				}
			}
		}

		Debug.Log( "転倒数 : 自分 = " + mFallNum + " : 敵 = " + mEnemyFallNum );
		// Checked first, so the clear wins when both sides reach FALL_NUM in the same frame.
		// Example: with FALL_NUM 2, player 2 and enemy 3 gives a clear.
		if(	mFallNum >= FALL_NUM )
		{
			Challenge_StageManager.Instance.SetGameClear(true);
		} else if( mEnemyFallNum >= FALL_NUM ) {
			Debug.Log("プレイヤー負け");
			Challenge_StageManager.Instance.SetGameFailed (true);
		}
	}
}
