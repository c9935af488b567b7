/*
 * Drives a physics bat that swings on a random timer. When the interval runs out it gives the
 * rigidbody a one-off torque about Y and turns off a stop anchor, which comes back once a short
 * swing time elapses. A trigger tagged BatStop halts the rotation and ends the swing. Collisions
 * record whether the ball met the bat mid-swing or at rest, and a swing while the pitch is live
 * counts as a whiff. BaseBall_BaseBallCheck reads these flags, which stay set until FlgReset. The
 * bat is held still before the game starts and after it is cleared or failed.
 */
using UnityEngine;

/// <summary>
/// 野球バット
/// </summary>
public class BaseBall_Bat : MonoBehaviour 
{
	/// <summary>
	/// 振る力
	/// </summary>
	[SerializeField, Header("振る力")]
	float SWING_POWER = 0;

	/// <summary>
	/// 波のインターバル
	/// </summary>
	[SerializeField, Header("振るインターバル")]
	Vector2 SWING_INTERVAL;

	/// <summary>
	/// 降っている時間
	/// </summary>
	[SerializeField, Header("降っている時間")]
	float SWING_STOP_TIME = 0.1f;
	
	/// <summary>
	/// 波のインターバル
	/// </summary>
	float mSwingInterval;
	
	/// <summary>
	/// 波フラグ
	/// </summary>
	bool mSwingFlg = false;
	
	/// <summary>
	/// 球フラグ
	/// </summary>
	bool mBallCollisionFlg = false;
	
	/// <summary>
	/// 動いていないときのフラグ
	/// </summary>
	bool mStopCollisionFlg = false;
	
	/// <summary>
	/// 波の時間
	/// </summary>
	float mSwingTime;
	
	/// <summary>
	/// バットのストップアンカー
	/// </summary>
	[SerializeField, Header("停止アンカー")]
	GameObject mStopAnchor = null;
	
	/// <summary>
	/// タイムラグ無しで振る確率
	/// </summary>
	[SerializeField, Header("タイムラグ無しで振る確率")]
	float NON_INTERVAL_PER;
	
	/// <summary>
	/// 空振りフラグ
	/// </summary>
	bool mWhiffFlg;
	
	/// <summary>
	/// ボールがアクティブ化しているかどうか
	/// </summary>
	bool mBallActiveFlg;
	
	/// <summary>
	/// ボールの確認
	/// </summary>
	[SerializeField, Header("ボール玉確認")]
	BaseBall_BallCheck[] mBaseBall_BallCheck;
	
	void Start () 
	{
		rigidbody.centerOfMass = CalcManager.mVector3Zero;
		// The first wait is drawn between SWING_INTERVAL.x and SWING_INTERVAL.y seconds.
		mSwingInterval = Random.Range( SWING_INTERVAL.x, SWING_INTERVAL.y );
	}
	
	void Update () 
	{
		if ( !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() || 
			 SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() ||
			 SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed())
		{
			rigidbody.angularVelocity = CalcManager.mVector3Zero;
			return;
		}
	
		// Counts down only while idle and not yet hit. After any contact the bat stays out of this
		// branch until FlgReset.
		if ( !mSwingFlg && !mBallCollisionFlg && !mStopCollisionFlg ) 
		{
			for ( int i = 0;i<mBaseBall_BallCheck.Length;i++ )
			{
				// While any ball-check zone has latched its flag, the countdown freezes and the
				// bat does not swing.
				if ( mBaseBall_BallCheck[i].IsBallBall() )
				{
					return;
				}
			}
			mSwingInterval -= Time.deltaTime;
			if ( mSwingInterval <= 0 )
			{
				mSwingFlg = true;
				mSwingTime = SWING_STOP_TIME;
				
				// Integer Random.Range(0, 100) returns 0 to 99. With NON_INTERVAL_PER at 30 the
				// test passes for 31 of 100 values, and the next swing then starts as soon as this
				// one is reset.
				if ( Random.Range ( 0, 100 ) <= NON_INTERVAL_PER )
				{
					mSwingInterval = 0;
				}else
				{
					mSwingInterval = Random.Range( SWING_INTERVAL.x, SWING_INTERVAL.y );
				}
				
				// Turning the anchor off lets the bat rotate. The else branch below turns it on
				// again when mSwingTime runs out.
				mStopAnchor.SetActive ( false );
				rigidbody.AddTorque( 0, -SWING_POWER, 0, ForceMode.Impulse );
				if ( mBallActiveFlg && !mWhiffFlg )
				{
					mWhiffFlg = true;
					Debug.Log( "投げたあとに振った" );
				}
			}
		} else
		{
			// Runs while swinging or after a hit. Once the time reaches zero the anchor is
			// restored each frame.
			mSwingTime -= Time.deltaTime;
			if ( mSwingTime <= 0 )
			{
				mStopAnchor.SetActive ( true );
			}
		}
	}
	
	public void OnTriggerEnter ( Collider _col )
	{
		if ( _col.tag == "BatStop" )
		{
			rigidbody.angularVelocity = CalcManager.mVector3Zero;
			Debug.Log("スウィングリセット");
			// Clearing mSwingFlg returns Update to the idle branch, so the countdown to the next
			// swing resumes.
			mSwingFlg = false;
		}
	}
	
	public void OnCollisionEnter ( Collision _col )
	{
		// Contact during a swing is a real hit. Contact at rest sets the stop flag instead. Either
		// way the whiff is cancelled.
		if ( mSwingFlg )
		{
			Debug.Log("ボールヒット");
			mBallCollisionFlg = true;
			mWhiffFlg = false;
		}else
		{
			Debug.Log("停止中にボールヒット");
			mStopCollisionFlg = true;
		}
		mWhiffFlg = false;
	}
	//バットのスウィング状態を返す
	public bool IsSwingFlg()
	{
		return mSwingFlg;
	}
	//ボールとの当たりを返す
	public bool IsBallCollisionFlg()
	{
		return mBallCollisionFlg;
	}
	//停止中のボール当り判定を返す
	public bool IsStopCollisionFlg()
	{
		return mStopCollisionFlg;
	}
	
	public void SetBallCollisionFlg( bool _flg )
	{
		mBallCollisionFlg = _flg;
	}
	
	//空振りフラグ
	public bool IsWhiffFlg()
	{
		return mWhiffFlg;
	}
	
	//フラグリセット
	public void FlgReset()
	{
		mWhiffFlg = false;
		mBallCollisionFlg = false;
		mStopCollisionFlg = false;
	}
	
	public void SetBallActiveFlg( bool _flg ) { mBallActiveFlg = _flg; }
}
