/*
 * Judges pitches on a baseball stage. Instances of this component act as zones, each set to a
 * CHECK_TYPE, and the MAIN instance combines the zones' flags with the bat's flags into strike,
 * ball, foul, whiff and game-set results. Each zone latches mCollisionFlg when an object whose
 * parent carries the player tag enters it. The HIT zone latches only after the bat has struck the
 * ball. Flags stay set until FlgReset clears the bat and the four referenced zones. MAIN also
 * tells the bat every frame whether a pitch is live.
 */
using UnityEngine;

/// <summary>
/// 野球当たり判定
/// </summary>
public class BaseBall_BaseBallCheck : MonoBehaviour 
{
	/// <summary>
	/// チェック用タイプ
	/// </summary>
	public enum CHECK_TYPE
	{
		MAIN = 0,
		COUNT = 1,
		STRIKE = 2,
		HIT = 3,
		FOUL = 4
	};
	/// <summary>
	/// チェック用タイプクラス
	/// </summary>
	[SerializeField, Header("チェックタイプ")]
	CHECK_TYPE mCheckType;

	[SerializeField, Header("カウントチェック")]
	BaseBall_BaseBallCheck	mCountCheck = null;
	
	[SerializeField, Header("ストライクチェック")]
	BaseBall_BaseBallCheck	mStrikeCheck = null;
	
	[SerializeField, Header("ファールチェック")]
	BaseBall_BaseBallCheck	mFoulCheck = null;
	
	[SerializeField, Header("ヒットチェック")]
	BaseBall_BaseBallCheck	mHitCheck = null;
	
	//判定フラグ
	bool mCollisionFlg = false;

	[SerializeField, Header("バット")]
	BaseBall_Bat mBat;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if ( mCheckType == CHECK_TYPE.MAIN )
		{
			// The pitch counts as live while the ball has not reached the count zone and the
			// player's eraser passes IsStopCheck. The bat uses this to mark a swing during the
			// pitch as a whiff.
			mBat.SetBallActiveFlg( !mCountCheck.IsCollision() && 
			                      SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck() );
		}
	}
	
	public bool IsCollision ()
	{
		return mCollisionFlg;
	}
	
	/// <summary>
	/// ストライクを判定する
	/// </summary>
	public bool IsStrike()
	{
		// Strike: the ball crossed both the strike and foul zones without touching the bat,
		// whether the bat was swinging or at rest.
		if ( mStrikeCheck.IsCollision() && mFoulCheck.IsCollision() && 
		    !mBat.IsBallCollisionFlg() && !mBat.IsStopCollisionFlg() )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// ファールを判定する
	/// </summary>
	public bool IsFoul()
	{
		if ( mBat.IsBallCollisionFlg() && mFoulCheck.IsCollision() )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 空振りを判定する
	/// </summary>
	/// <returns><c>true</c>, if stiff flg was ised, <c>false</c> otherwise.</returns>
	public bool IsWhiffFlg()
	{
		return mBat.IsWhiffFlg()  && !mBat.IsBallCollisionFlg();
	}
	
	
	/// <summary>
	/// ボールを判定する
	/// </summary>
	public bool IsBall()
	{
		// Ball: it reached the count zone, never entered the strike zone and was not hit by a
		// swing.
		if ( !mBat.IsBallCollisionFlg() && mCountCheck.IsCollision() && !mStrikeCheck.IsCollision() )
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// ボール外
	/// </summary>
	/// <returns></returns>
	public bool IsBallOutDesk()
	{
		return mCountCheck.IsCollision();
	}
	
	/// <summary>
	/// バットが止まっている場合ボールに当れる
	/// </summary>
	public bool IsStopCollisionFlg()
	{
		return mBat.IsStopCollisionFlg();
	}
	
	/// <summary>
	/// ゲームセット
	/// 現在ヒットのみ使っている
	/// </summary>
	public bool IsGameSet()
	{
		return mBat.IsBallCollisionFlg() && mHitCheck.IsCollision();
	}
	
	//当たり内部チェック
	public void OnTriggerEnter ( Collider _col )
	{
		if ( mCheckType == CHECK_TYPE.HIT )
		{
			// Reads the parent's tag, so the entering collider needs a parent transform.
			if ( _col.transform.parent.tag == Challenge_Data.TAG_PLAYER && mBat.IsBallCollisionFlg() )
			{
				mCollisionFlg = true;
			}
		}else if( _col.transform.parent.tag == Challenge_Data.TAG_PLAYER )
		{
			mCollisionFlg = true;
		}
	}
	
	//フラグリセット
	public void FlgReset()
	{
		mBat.FlgReset();
		// Clears only the referenced zones. On the MAIN instance its own mCollisionFlg is left
		// unchanged.
		mCountCheck.gsCollisionFlg = false;
		mStrikeCheck.gsCollisionFlg = false;
		mFoulCheck.gsCollisionFlg = false;
		mHitCheck.gsCollisionFlg = false;
	}

	public bool gsCollisionFlg { get{ return mCollisionFlg; } set{ mCollisionFlg = value; } }
}
