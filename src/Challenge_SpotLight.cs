/*
 * Moves each spotlight's target object to random points near its light and keeps the light aimed
 * at that target. mSpotLight and mSpotTarget are paired by index. Awake sizes the timer array,
 * Start sends every target off, and Update picks a new point when a light's timer runs out.
 */
using UnityEngine;
/// <summary>
/// ライトを動かす
/// </summary>
public class Challenge_SpotLight : SingletonCustom<Challenge_SpotLight>
{
   /// <summary>
   /// 止まる範囲
   /// </summary>
    [SerializeField]
    private Vector2 STOP_RANGE;
    /// <summary>
    /// スポットライトの目的
    /// </summary>
    [SerializeField]
    private GameObject[] mSpotTarget;
    /// <summary>
    /// スポットライト
    /// </summary>
    [SerializeField]
    private Light[] mSpotLight;
    /// <summary>
    /// 移動スピード
    /// </summary>
    [SerializeField]
    private float MOVE_SPEED;
    /// <summary>
    /// 止まっている距離
    /// </summary>
    [SerializeField]
    private float RESET_LENGTH;
    /// <summary>
    /// 移動位置
    /// </summary>
    private Vector3 mMovePos;
    /// <summary>
    /// 移動にかかる時間
    /// </summary>
    private float[] mMoveTime;
    private void Awake()
    {
        mMoveTime = new float[mSpotLight.Length];
    }
	private void Start () {
        for(int i = 0; i < mSpotLight.Length; i++ )
        {
            SetSpotTarget(i);
        }
	}
	
	private void Update () {
        for(int i = 0; i < mSpotLight.Length; i++ )
        {
            // mMoveTime holds the tween's duration, so the timer dropping below zero means the
            // last move has about finished.
            mMoveTime[i] -= Time.deltaTime;
            if(mMoveTime[i] < 0)
            {
                SetSpotTarget(i);
            }
            mSpotLight[i].transform.LookAt(mSpotTarget[i].transform);
        }
	}
    /// <summary>
    /// スポットの位置を決める
    /// </summary>
    private void SetSpotTarget( int _no)
    {
        do
        {
            CalcManager.mCalcVector3.x = Random.Range( - STOP_RANGE.x , STOP_RANGE.x);
            CalcManager.mCalcVector3.z = Random.Range( - STOP_RANGE.y , STOP_RANGE.y);
            CalcManager.mCalcVector3.y = 0;
            mMovePos = CalcManager.mCalcVector3;
        } while (Vector3.Distance ( CalcManager.mVector3Zero  , mMovePos + mSpotLight[_no].transform.position - mSpotTarget[_no].transform.position ) < RESET_LENGTH);
     // Duration is distance over MOVE_SPEED, so 6 units at a speed of 2 take 3 seconds.
     mMoveTime[_no] = Vector3.Distance ( CalcManager.mVector3Zero , mMovePos + mSpotLight[_no].transform.position - mSpotTarget[_no].transform.position ) / MOVE_SPEED;
	 mMovePos.x += mSpotLight[_no].transform.position.x;
     mMovePos.z += mSpotLight[_no].transform.position.z;
     // The target keeps its own height, so it slides only over x and z.
     mMovePos.y = mSpotTarget[_no].transform.position.y;
     iTween.MoveTo ( mSpotTarget[_no] , iTween.Hash (iTween.PARAM_LIST.X , mMovePos.x ,iTween.PARAM_LIST.Z , mMovePos.z ,iTween.PARAM_LIST.TIME , mMoveTime[_no] , iTween.PARAM_LIST.EASE_TYPE ,iTween.EaseType.easeInOutSine ));
    }
}
