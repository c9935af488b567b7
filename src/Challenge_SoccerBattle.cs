/*
 * Drives each enemy piece in a soccer stage: while the game runs and the player's piece has left
 * standby, every enemy waits out its own delay. It is then launched straight at the ball, and once
 * it comes to rest it gets a new random delay before its next shot. mDelayTime and mIsShot are
 * indexed in parallel with mEnemy and sized in Awake, so mEnemy must be assigned before Awake
 * runs. Shot vectors pass through CalcManager's shared static scratch fields.
 */
using UnityEngine;
/// <summary>
/// サッカーバトル用プログラム
/// </summary>
public class Challenge_SoccerBattle : MonoBehaviour {
	/// <summary>
	/// 敵を格納
	/// </summary>
    [SerializeField]
	private Challenge_Enemy[] mEnemy;
    /// <summary>
    /// ボールを格納
    /// </summary>
    [SerializeField]
    [Header("ボール")]
    private GameObject mBall;
	/// <summary>
	/// 止まってからどれくらいの時間で動くかを入れる
	/// </summary>
    [SerializeField]
    [Header("敵遅延")]
    private Vector2 DELAY_TIME;
	/// <summary>
	/// 格納した秒数が入る
	/// </summary>
	private float[] mDelayTime;
    /// <summary>
    /// 手前にはじく時の角度の補正値
    /// </summary>
    private float ENEMY_DIR_TILT;
    /// <summary>
    /// 弾いたかどうか
    /// </summary>
    private bool[] mIsShot;
    /// <summary>
    /// スタンバイ中かどうか
    /// </summary>
    private bool[] mFreezeFlg;
    /// <summary>
    /// プレイヤーがスタンバイしているかどうか
    /// </summary>
    private bool mIsStanby;
    /// <summary>
    /// 弾くときの方向のブレ度
    /// </summary>
	[SerializeField]
    private float ENEMY_ERROR = 5;
	private void Awake () {
        ENEMY_DIR_TILT = Mathf.Deg2Rad * ENEMY_ERROR;
        foreach(Challenge_Enemy enemy in mEnemy )
        {
            enemy.STATE_STOP_CHECK();
        }
         
        mDelayTime = new float[mEnemy.Length];
        mIsShot = new bool[mEnemy.Length];
        mFreezeFlg = new bool[mEnemy.Length];
        for ( int i = 0; i < mDelayTime.Length; i++ )
        {
            mDelayTime[i] = Random.Range(2.0f, 3.5f);
        }
        mIsStanby = true;
    }
	
	private void Update () {
	if(!SingletonCustom< Challenge_PlayerManager>.Instance.GetGameStartFlg() || SingletonCustom<Challenge_PlayerManager>.Instance.GetFinishFlg() | SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()  || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) { return; }
    
    if (mIsStanby)
    {
        // While the player's piece is in standby nothing moves; on the first frame it is not,
        // every delay is zeroed so all enemies shoot on the next frame.
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
        {
            mIsStanby = false;
            for ( int i = 0; i < mEnemy.Length; i++ )
            {
                mDelayTime[i] = 0;
            }
        }
    }
    else
    {
        for ( int i = 0; i < mEnemy.Length; i++ )
        {
           
            if(mDelayTime[i] > 0)//遅延秒数があるなら
            {
                // The continue skips only this enemy, so the enemies after it are still processed
                // while this one is counting down.
                mDelayTime[i] -= Time.deltaTime;
                continue;
            }
            if(mIsShot[i] == false)//弾いていないならば
            {
               
                // Speed is the enemy's shoot power divided by 17, so a power of 170 gives 10,
                // applied along the unit vector from the enemy to the ball.
                CalcManager.mCalcFloat = mEnemy[i].GetShootPower() / 17;
                CalcManager.mCalcVector3 = Vector3.Normalize ( mBall.transform.position - mEnemy[i].transform.position ) * CalcManager.mCalcFloat;
                Vector3 shotPos = CalcManager.mCalcVector3;
                // With the angle at zero the rotation below returns x and z unchanged, so the shot
                // points straight at the ball; y is then set to 0 to keep it on the ground plane.
                CalcManager.mCalcFloat = 0;
                //以下z軸で曲げる計算
                shotPos.x = ( CalcManager.mCalcVector3.x * Mathf.Cos ( CalcManager.mCalcFloat ) - CalcManager.mCalcVector3.z * Mathf.Sin ( CalcManager.mCalcFloat ) );
                shotPos.z = ( CalcManager.mCalcVector3.x * Mathf.Sin ( CalcManager.mCalcFloat ) + CalcManager.mCalcVector3.z * Mathf.Cos ( CalcManager.mCalcFloat ) );
                shotPos.y = 0;
                 

                mEnemy[i].rigidbody.velocity = shotPos;
                CalcManager.mCalcVector3.y = CalcManager.Length ( CalcManager.mVector3Zero , shotPos );
                CalcManager.mCalcVector3.x = 0f;
                CalcManager.mCalcVector3.z = 0f;
                // Spin is about the y axis only, taken from CalcManager.Length of the zero vector
                // and shotPos and multiplied by -4.
                mEnemy[i].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
                mEnemy[i].STATE_STOP_CHECK();
                mIsShot[i] = true;
            }
            // Once the enemy reports it has stopped, a new wait between DELAY_TIME.x and
            // DELAY_TIME.y is drawn and mIsShot is cleared, so with (1, 2) the next shot comes 1
            // to 2 seconds later.
            if(mEnemy[i].IsStop())//止まっていたなら
            {
                mDelayTime[i] = Random.Range(DELAY_TIME.x, DELAY_TIME.y);
                mIsShot[i] = false;
            }
        }
        }
	}
}
