using UnityEngine;

/// <summary>
/// ボールの確認
/// </summary>
public class BaseBall_BallCheck : MonoBehaviour 
{
	/// <summary>
	/// 判定の確率
	/// </summary>
	[SerializeField, Header("ボール判定確率")]
	float BALL_CHECK_PER;

	/// <summary>
	/// ボールフラグ
	/// </summary>
	bool mIsBallBall = false;

	/// <summary>
	/// Clears the flag once the player's eraser stops or drops, so each shot is checked afresh.
	/// </summary>
	void Update()
	{
		if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() || 
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop())
		{
			mIsBallBall = false;
		}
	}
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="_col">Col.</param>
    void OnTriggerEnter( Collider _col )
    {
		if ( _col.tag == Challenge_Data.TAG_PLAYER )
		{
	        // Range gives 0 to 99 and the test is <=, so a value of 50 passes 51 times in 100; 99
	        // or more always passes.
	        if ( Random.Range( 0, 100 ) <= BALL_CHECK_PER )
			{
				if (!mIsBallBall)
				{
					Debug.Log("ボール確認");
					mIsBallBall = true;
				}
			}
		}
    }
	/// <summary>
	/// ボール判定取得
	/// </summary>
	/// <returns><c>true</c>, if ball ball was ised, <c>false</c> otherwise.</returns>
	public bool IsBallBall()
	{
		return mIsBallBall;
	}
}
