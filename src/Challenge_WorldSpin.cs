/*
 * Launches a single stage piece on the enemy's turn. Each frame it first handles a clear (the
 * piece is made kinematic), a drop (the stage is set to once-failed) and standby (the enemy turn
 * is marked stopped). Otherwise, when it is the enemy's turn and both the player's piece and this
 * piece are at rest, it shoots the piece once toward a random destination or the player's piece.
 * When the piece settles, the enemy turn is marked stopped.
 */
using UnityEngine;
/// <summary>
/// 星を回す
/// </summary>
public class Challenge_WorldSpin : MonoBehaviour {
    /// <summary>
    /// 敵を格納
    /// </summary>
    [SerializeField]
    [Header("ステージ")]
    private Challenge_Enemy mStage;
	/// <summary>
	/// 移動位置を格納
	/// </summary>
    [Header("目的地")]
    [SerializeField]
	private Transform[] mMoveTarget;
	/// <summary>
	/// 移動先の位置を格納
	/// </summary>
	private Vector3 mTargetPos;
	/// <summary>
	/// 手前にはじく時の角度の補正値
	/// </summary>
	private float ENEMY_DIR_TILT;
	/// <summary>
	/// 弾いたかどうか
	/// </summary>
	private bool mShotFlg;
	/// <summary>
	/// スタンバイ中かどうか
	/// </summary>
	private bool mFreezeFlg;
    /// <summary>
    /// 弾くときに方向ブレ
    /// </summary>
    [Header("弾く方向のブレ")]
    [SerializeField]
    private float ENEMY_ERROR = 5;
	private void Awake () 
    {
                // ENEMY_ERROR is in degrees; 5 gives a spread of about ±0.087 radians.
                ENEMY_DIR_TILT = Mathf.Deg2Rad * ENEMY_ERROR;
                mStage.STATE_STOP_CHECK();
    }


	private void Update () {
       if(SingletonCustom<Challenge_StageManager>.Instance.IsGameClear())
        {
            mStage.rigidbody.isKinematic = true;
            return;
        }
        if(mStage.IsDrop())
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed( true );
            return;
        }
        if(mFreezeFlg)//スタンバイ中
        {
            SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );
            mShotFlg = false;
            return;
        }
        if(SingletonCustom<Challenge_StageManager>.Instance.IsEnemy() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop() && mStage.IsStop() && !SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() )
        {
            if(!mShotFlg)//弾いていないならば
            {
                CalcManager.mCalcFloat = mStage.GetShootPower() / 17;
                // Integer Range excludes its maximum, so with 3 destinations the draw is 0 to 3: a
                // destination is chosen 3 times in 4 and the player once in 4. With no
                // destinations the player is always chosen.
                if(UnityEngine.Random.Range( 0 , mMoveTarget.Length + 1 ) < mMoveTarget.Length)//目的地に向ける時
                {
                    mTargetPos = mMoveTarget[UnityEngine.Random.Range(0 , mMoveTarget.Length)].position;
                    // On this path the speed becomes the distance to the destination, replacing
                    // the shoot-power speed, so a point 6 units away gives a speed of 6.
                    CalcManager.mCalcFloat = Vector3.Distance ( mTargetPos , mStage.transform.position );
                    CalcManager.mCalcVector3 = Vector3.Normalize ( mTargetPos - mStage.transform.position) * CalcManager.mCalcFloat;
                }
                else//プレイヤーに向ける時
                {
                    Debug.Log("プレイヤーに向けて");
                    CalcManager.mCalcVector3 = Vector3.Normalize (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).transform.position - mStage.transform.position) * CalcManager.mCalcFloat;
                }

                Vector3 shotPos = CalcManager.mCalcVector3;
                // An angle within ±ENEMY_DIR_TILT turns the shot in the x-z plane: (10, 0) turned
                // by 0.087 becomes about (9.96, 0.87).
                CalcManager.mCalcFloat = UnityEngine.Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
                //以下z軸で曲げる計算
                shotPos.x = ( CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat) );
                shotPos.z = ( CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat) );
                shotPos.y = 0;

                mStage.rigidbody.velocity = shotPos;
                CalcManager.mCalcVector3.y = CalcManager.Length ( CalcManager.mVector3Zero , shotPos );
                CalcManager.mCalcVector3.x = 0f;
                CalcManager.mCalcVector3.z = 0f;
                mStage.rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
                mStage.STATE_STOP_CHECK();
                mShotFlg = true;
            }
            // Setting the enemy stop flag ends the turn, and clearing mShotFlg allows the next
            // shot when the turn comes round again.
            if ( mStage.IsStop()|| mStage.IsDrop())
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true); 
                mShotFlg = false;
            }
        }
	}
	/// <summary>
	/// スタンバイ中かどうかを判定
	/// </summary>
	/// <param name="_flg">If set to <c>true</c> flg.</param>
	public void SetFreezeFlg(bool _flg)
	{
		mFreezeFlg = _flg;
	}
}
