/*
 * Drives an enemy that repeatedly shoots itself toward a flag while the game is running. After
 * DELAY_TIME counts down, the enemy gets a horizontal velocity toward the flag and a spin about y.
 * It is then put in stop-check and marked as shot. When it reports stopped, a new delay of 0.25 to
 * 0.5 seconds is drawn and the next shot follows.
 */
using UnityEngine;


// 敵オブジェクトの移動
public class Challenge_BeachFlags : MonoBehaviour 
{




	void Start () 
    {
        mEnemy.STATE_STOP_CHECK();
        mIsShot = false;

	}
	
	void Update () 
    {
        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() || SingletonCustom<Challenge_PlayerManager>.Instance.GetFinishFlg() || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            return;
        }

        if(DELAY_TIME > 0.0f)
        {
            // DELAY_TIME starts as the inspector value for the first shot and is overwritten with
            // a random delay after each stop.
            DELAY_TIME -= Time.deltaTime;
            return;
        }

        if(!mIsShot)
        {
            // Speed is the enemy's shoot power divided by 17: a power of 34 gives 2, so a flag
            // straight along +x yields velocity (2, 0, 0).
            CalcManager.mCalcFloat = mEnemy.GetShootPower() / 17.0f;
            CalcManager.mCalcVector3 = Vector3.Normalize((mFlag.transform.position) - mEnemy.transform.position) * CalcManager.mCalcFloat;
           
            // 角度をずらして軌道を決める
            Vector3 _calcVec = CalcManager.mCalcVector3;

            // The next two lines rotate the horizontal direction about y by mCalcFloat radians.
            // With 0, cos is 1 and sin is 0, so x and z pass through unchanged.
            CalcManager.mCalcFloat = 0.0f;
            _calcVec.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
            _calcVec.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
            // The direction was normalized before y is dropped, so a flag higher or lower than the
            // enemy gives a horizontal speed below the computed one.
            _calcVec.y = 0.0f;

            mEnemy.rigidbody.velocity = _calcVec;


            // 回転させて衝突が当たってもピタッと止まらないようにする
            CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, _calcVec);
            // The spin about y is -4 times the horizontal speed, e.g. speed 2 gives -8.
            CalcManager.mCalcVector3.x = 0.0f;
            CalcManager.mCalcVector3.z = 0.0f;

            // 回転（反時計）
            mEnemy.rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;

            mEnemy.STATE_STOP_CHECK();
            
            mIsShot = true;
        }

        if(mEnemy.IsStop())
        {
            // 再度打つ
            DELAY_TIME = Random.Range(0.25f, 0.5f);
            mIsShot = false;
        }

    }




    [SerializeField, Header("敵オブジェクト")]
    private Challenge_Enemy mEnemy;

    [SerializeField, Header("フラッグ")]
    private GameObject mFlag;

    [SerializeField,Header("敵遅延")]
    private float DELAY_TIME;

    private bool mIsShot;


}
