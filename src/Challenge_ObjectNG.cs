/*
 * Reports a failed attempt through SetGameOnceFailed when a target-tagged object stays in contact
 * with this object, by trigger or by collision, for CHECK_TIME seconds. A CHECK_TIME of zero or
 * less reports on entry. The target leaving clears the flag and restarts the timer.
 */
using UnityEngine;

public class Challenge_ObjectNG : MonoBehaviour
{
	private bool mNGFlg = false;

	#region 衝突した状態が続いているか
	//===================================================
	// 衝突した状態が続いているか
	//===================================================
	private float				mNGTime = 0;
	/// <summary>
	/// Seconds of continuous contact before the failure is reported.
	/// </summary>
	[SerializeField] private float 					CHECK_TIME;
	#endregion

	void Update()
	{
		if( mNGFlg == true )
		{
			// Example: with CHECK_TIME 2, the failure is reported on the first frame at which two
			// seconds of contact have built up, and again on every later frame while contact
			// lasts.
			mNGTime += Time.deltaTime;

			if( mNGTime >= CHECK_TIME )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
	}

	#region 失敗判定
	//===================================================
	// 失敗判定
	//===================================================
	void OnTriggerEnter( Collider other )
	{
		if( other.tag == Challenge_Data.TAG_TARGET )
		{
			mNGFlg = true;

			if( CHECK_TIME <= 0 )
			{
				Debug.Log( "if(CHECK_TIME <= 0)" );
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
	}

	void OnTriggerStay( Collider other )
	{
		
	}

	void OnTriggerExit( Collider other )
	{
		if( other.tag == Challenge_Data.TAG_TARGET )
		{
			// Any target leaving resets the state, even if another target is still inside.
			mNGFlg = false;
			mNGTime = 0;
		}
	}

	void OnCollisionEnter( Collision other )
	{
		Debug.Log( "OnTriggerEnter : " + other.transform.tag );

		if( other.transform.tag == Challenge_Data.TAG_TARGET )
		{
			mNGFlg = true;

			if( CHECK_TIME <= 0 )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
	}

	void OnCollisionExit( Collision other )
	{

		if( other.transform.tag == Challenge_Data.TAG_TARGET )
		{
			mNGFlg = false;
			mNGTime = 0;
		}
	}
	#endregion
}
