/*
 * Launches cars one at a time from a randomized spot near an anchor and drives them along z; the
 * player must dodge them. Outside active play every non-kinematic car is halted. While fewer than
 * DRIVE_CAR_NUN launches have happened, a random standby or dropped car is reset and launched
 * whenever the random interval runs out. Cars falling more than 2 units below this object are put
 * into the drop state. After the last launch, the stage clears once no car is in stop-check and
 * the player's eraser is stopped or in standby.
 */
using UnityEngine;
using System.Collections.Generic;


// 車をよけてゴールに向かってシュートする
public class Challenge_AvoidCar : MonoBehaviour 
{


	void Start () 
    {
        mStopAllCarFlg = false;
        for (int i = 0; i < mCar.Length;i++)
        {
            mCar[i].STATE_STANDBY();
        }

	}
	
	void Update () 
    {


        if (!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile())
        {
            // Outside active play nothing else runs, so no car is launched or judged.
            for(int i = 0; i < mCar.Length;i++)
            {
                if(!mCar[i].rigidbody.isKinematic)
                {
                    mCar[i].rigidbody.velocity = (CalcManager.mVector3Zero);
                }
            }
            return;
        }



        // まず、配置してあるすべての中から全てストップの判定が入っているかを調べる
        mStopAllCarFlg = true;
        // mStopAllCarFlg stays true only when no car is in its stop-check state this frame.
        for (int i = 0; i < mCar.Length;i++)
        {
            Vector3 _carPos = mCar[i].transform.position;
            // A car more than 2 units below this object, e.g. below y -2 when this object sits at
            // y 0, is put into the drop state.
            if (_carPos.y < this.transform.position.y - 2.0f)
            {
                // Y軸が見えなくなる所まで(ほぼ落下)行ったら
                mCar[i].STATE_DROP();
            }


            // Cars in stop-check are driven along z at DRIVE_SPEED each frame, keeping their own
            // vertical speed so gravity still acts.
            if (mCar[i].IsStopCheck())
            {
                // YのベクトルはそのままにXとZを停止状態にする
                CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
                CalcManager.mCalcVector3.z = DRIVE_SPEED;
                CalcManager.mCalcVector3.y = mCar[i].rigidbody.velocity.y;

                // 動かす
                mCar[i].rigidbody.velocity = CalcManager.mCalcVector3;

                mStopAllCarFlg = false;

            }

        }




        // 走る車の数が規定値以下なら、ランダムの番号の車を動かし始める
        if (mDriveCarNum < DRIVE_CAR_NUN)
        {
            // mCarStartInterval starts at zero, so the first car launches on the first active
            // frame. After each attempt it is redrawn from CAR_START_INTERVAL_RANGE.
            mCarStartInterval -= Time.deltaTime;
            if (mCarStartInterval <= 0.0f)
            {

                mCarList.Clear();



                // まず、動いていない待機中、または落ちた車を調べる
                for (int i = 0; i < mCar.Length; i++)
                {

                    // 待機中の車だけ
                    if (mCar[i].IsStandby() || mCar[i].IsDrop())
                    {
                        mCarList.Add(mCar[i]);
                    }
                }

                // Only standby or dropped cars are picked, so a dropped car can be relaunched.
                // With none free, the attempt is skipped but the interval is still reset.
                if(mCarList.Count > 0)
                {
                    // 待機中の車からランダムで選択して
                    mStartCar = mCarList[Random.Range(0, mCarList.Count)];
                    // 当たり判定を復活
                    mStartCar.rigidbody.isKinematic = false;
                    mStartCar.rigidbody.velocity = CalcManager.mVector3Zero;

                    // 回転も元に戻す
                    CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
                    CalcManager.mCalcVector3.y = 180.0f;
                    mStartCar.transform.rotation = Quaternion.Euler(CalcManager.mCalcVector3);

                    // 発進位置を決定
                    CalcManager.mCalcVector3 = (mCarStartAnchor.position);
                    // Start x is randomized around this object's x by the anchor's local x, e.g.
                    // local x 3 and object x 10 give 7 to 13.
                    CalcManager.mCalcVector3.x = this.transform.position.x + Random.Range(-mCarStartAnchor.localPosition.x, mCarStartAnchor.localPosition.x);
                    mStartCar.transform.position = CalcManager.mCalcVector3;

                    mStartCar.STATE_STOP_CHECK();

                    // Counts launches, not cars on the road, and is never decreased, so
                    // relaunching a dropped car also counts toward DRIVE_CAR_NUN.
                    mDriveCarNum++;
                }
                mCarStartInterval = Random.Range(CAR_START_INTERVAL_RANGE.x, CAR_START_INTERVAL_RANGE.y);
            }
        }
        else
        {
            // もし全ての車がストップの判定が入ってたらクリア判定
            if(mStopAllCarFlg)
            {
                if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStop() || SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStandby())
                {
                    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
                }
              
            }

        }


	}


    [SerializeField, Label("車発進アンカー")]
    private Transform mCarStartAnchor;


    [SerializeField, Label("車発進インターバル範囲")]
    private Vector2 CAR_START_INTERVAL_RANGE;
    private float mCarStartInterval;


    // 特定の値の数の車が独立したら、クリア条件を満たしているかを判定
    [SerializeField, Label("走る車の数")]
    private int DRIVE_CAR_NUN;
    private int mDriveCarNum;


    [SerializeField, Label("車の速度")]
    private float DRIVE_SPEED;

    private bool mStopAllCarFlg;


    // 車群
    [SerializeField]
    private Challenge_Object[] mCar;

    private Challenge_Object mStartCar;

    private List<Challenge_Object> mCarList = new List<Challenge_Object>();


  
}
