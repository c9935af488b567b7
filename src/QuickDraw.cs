/*
 * An enemy piece repeatedly shoots at standing targets, and each target tracks who knocked it
 * over. After a start delay, each time the enemy is stopped or dropped it returns to its start and
 * is launched at a random target that has not fallen. Each target records on its first hit whether
 * an enemy, the player, or a chain from an enemy-hit target touched it. It drops that credit if it
 * comes to rest upright.
 */
using UnityEngine;
/// <summary>
/// クイックドロップの敵処理
/// </summary>
public class QuickDraw_Enemy : MonoBehaviour {
	/// <summary>
	/// 敵
	/// </summary>
    [SerializeField]
	private Challenge_Enemy mEnemy;
	/// <summary>
	/// 撃つ目的の的
	/// </summary>
    [SerializeField]
	private QuickDraw_Target[] mTarget;
	/// <summary>
	/// リストは使い捨て
	/// </summary>
    private System.Collections.Generic.List<QuickDraw_Target> mTargetList = new System.Collections.Generic.List<QuickDraw_Target>();
	/// <summary>
	/// スタート時の位置
	/// </summary>
	private Vector3 mStartPos;
	/// <summary>
	/// 的に向かって撃つ時にブレる
	/// </summary>
    private float TARGET_DIR_TILT = 6.0f * Mathf.Deg2Rad;

	/// <summary>
	/// 撃ったかどうかを判定
	/// </summary>
	private bool mShotFlg;
	/// <summary>
	/// 弾くまでの間隔
	/// </summary>
	private float mStartInterval;
	void Start(){
		mEnemy.STATE_STOP_CHECK();
		mStartPos = transform.position;
		// A retry waits 1 second before the first shot instead of 2.
		if(Scene_Challenge.gsChallengeRetry )
		{
			mStartInterval = 1f;
		}
		else
		{
			mStartInterval = 2f;
		}
	}

	void Update () {

		if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()  || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()  ||SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()){return;}
		mStartInterval -= Time.deltaTime;
		// mStartInterval is not reset, so after the first wait only the stopped-or-dropped check
		// paces the shots.
		if(mStartInterval > 0){return;}
        if (mEnemy.IsStop() || mEnemy.IsDrop()) {
			mTargetList.Clear ();
            for (int i = 0; i < mTarget.Length; i++) {
				if(!mTarget[i].GetFallFlg())
				{
					mTargetList.Add(mTarget[i]);
				}
			}

			// With no standing target left, the enemy stays where it is and stops shooting.
			if(mTargetList.Count > 0)
			{
				transform.position = mStartPos;
				// The speed is fixed at 150/17, about 8.82, with a spread of ±6 degrees (about
				// ±0.105 radians). At the widest, a shot aimed along z turns from (0, 8.82) into
				// about (-0.92, 8.77).
				CalcManager.mCalcFloat = 150f / 17;
				CalcManager.mCalcVector3 = Vector3.Normalize (mTargetList[Random.Range(0,mTargetList.Count)].transform.position - transform.position) * CalcManager.mCalcFloat;

				Vector3 shotPos = CalcManager.mCalcVector3;
				CalcManager.mCalcFloat = Random.Range(-TARGET_DIR_TILT, TARGET_DIR_TILT);

				//以下z軸で曲げる計算
				shotPos.x = (CalcManager.mCalcVector3.x * Mathf.Cos (CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin (CalcManager.mCalcFloat));
				shotPos.z = (CalcManager.mCalcVector3.x * Mathf.Sin (CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos (CalcManager.mCalcFloat));
				shotPos.y = 0;
				
				rigidbody.velocity = shotPos;
				CalcManager.mCalcVector3.y = CalcManager.Length (CalcManager.mVector3Zero, shotPos);
				CalcManager.mCalcVector3.x = 0f;
				CalcManager.mCalcVector3.z = 0f;
				rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
				mEnemy.STATE_STOP_CHECK();
				mShotFlg = true;
			}
        }
	}
}

/// <summary>
/// クイックドロップの的なオブジェクト
/// </summary>
public class QuickDraw_Target : MonoBehaviour {
	/// <summary>
	/// 敵が空き倒したかどうかを判定
	/// </summary>
	private bool mEnemyFall;
	/// <summary>
	/// プレイヤーが倒したかどうかを判定
	/// </summary>
	private bool mPlayerFall;
	/// <summary>
	/// 倒されているかどうかを判定
	/// </summary>
	private bool mFallFlg;

    [SerializeField]
	private Challenge_Object mThisObject;

	/// <summary>
	/// 接触時間
	/// </summary>
	private float mHitTime;
	void Start(){

	}

	void Update () {
        // A tilt of 45 to 315 degrees on x or z marks the target fallen. Nothing clears mFallFlg
        // again, so a fallen target stays out of the enemy's list.
        if (TransformExtension.GetNegativeNumberRotation(transform).x >= 45 && TransformExtension.GetNegativeNumberRotation(transform).x <= 315 ||
           TransformExtension.GetNegativeNumberRotation(transform).z >= 45 && TransformExtension.GetNegativeNumberRotation(transform).z <= 315)//min以上max以下なら
        {
      
			if(!mFallFlg)//倒されていなければ
			{
				Debug.Log("転倒 : " + gameObject.name);
				mFallFlg = true;
			}
		}
		mHitTime += Time.deltaTime;
		if(mThisObject.IsStop() || mThisObject.IsDrop())
		{
			if(!mFallFlg)//倒されていなければ
			{
				// If the target is at rest and upright at least 0.1 s after its last hit, that hit
				// did not topple it. The enemy or player credit is then dropped and the target can
				// take a new first hit.
				if(mHitTime >= 0.1f)
				{
					if(mEnemyFall)
					{
						mEnemyFall = false;
						Debug.Log("敵倒すの失敗 : " + gameObject.name);
					}
					
					if(mPlayerFall)
					{
						mPlayerFall = false;
						Debug.Log("倒すの失敗 : " + gameObject.name);
					}
					mHitTime = 0;
				}
			}
		}
	}

	/// <summary>
	/// 敵が倒したかどうかゲット
	/// </summary>
	/// <returns><c>true</c>, if enemy fall was gotten, <c>false</c> otherwise.</returns>
	public bool GetEnemyFall()
	{
		return mEnemyFall;
	}
	/// <summary>
	/// 倒されているかどうかゲット
	/// </summary>
	/// <returns><c>true</c>, if fall flg was gotten, <c>false</c> otherwise.</returns>
	public bool GetFallFlg()
	{
		return mFallFlg;
	}
	/// <summary>
	/// 当たり判定の処理
	/// </summary>
	/// <param name="_collision">_collision.</param>
	void OnCollisionEnter(Collision _collision)
	{

	
		// Only the first hit counts, while no credit is held and the target stands. A hit from a
		// target that carries enemy credit gives enemy credit too, and any other object, including
		// an uncredited target, gives player credit.
		if(!mEnemyFall && !mPlayerFall && !mFallFlg)
		{

			if(_collision.transform.tag == Challenge_Data.TAG_ENEMY)//敵に当たったら
			{
			
				mEnemyFall = true;
				Debug.Log("敵が撃破した場合、敵撃破フラグを立てる");
			}
			else if( _collision.transform.tag == Challenge_Data.TAG_PLAYER )//プレイヤーに当たったら
			{
			
				mPlayerFall = true;
				Debug.Log("撃破した場合、撃破フラグを立てる");
			}
			else if(_collision.transform.tag == Challenge_Data.TAG_TARGET && _collision.transform.GetComponent<QuickDraw_Target>().GetEnemyFall() )//リストの中に入ってるオブジェクトに当たり、状態が敵撃破扱いならば
			{
			
				mEnemyFall = true;
				Debug.Log("敵連鎖フラグを立てる");
			}
			else
			{
				mPlayerFall = true;
				Debug.Log("連鎖フラグを立てる");
			}
			mHitTime = 0;
		}
	}
	/// <summary>
	/// 落ちているかどうかゲット
	/// </summary>
	/// <returns><c>true</c>, if drop was ised, <c>false</c> otherwise.</returns>
	public bool IsDrop()
	{
		return mThisObject.IsDrop();
	}
}
