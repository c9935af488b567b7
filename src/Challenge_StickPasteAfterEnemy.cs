/*
 * Keeps the enemies frozen until every target is knocked over, then decides the result once all
 * enemies are gone. Each frame after the stage reports everything stopped, the fallen targets are
 * recounted. A full count unfreezes the enemies and sets mAllFallFlg, which then stays set, and
 * the final result depends on it.
 */
using UnityEngine;
/// <summary>
/// 全ての的が倒れるまで敵を固定し、勝敗を判定する
/// </summary>
public class Challenge_StickPasteAfterEnemy : MonoBehaviour {
    private int mFallNum;
    private bool mAllFallFlg;
    [SerializeField]
    private Challenge_Object[] mTarget;
    [SerializeField]
    private Vector3 mFallRot;
	void Start () {
        mAllFallFlg = false;
        SingletonCustom<Challenge_EnemyManager>.Instance.SetFreezeFlg( true );
	}
    void Update () {
        if (!SingletonCustom<Challenge_StageManager>.Instance.IsAllStop(false)) { return; }
        mFallNum = 0;
        for(int i = 0; i < mTarget.Length; i++ )
        {
            // A target counts as fallen when any axis angle lies between mFallRot and 360 minus
            // it; with 45 on x, 90 counts while 30 or 330 does not.
            if((TransformExtension.GetNegativeNumberRotation ( mTarget[i].transform ).x >= mFallRot.x && TransformExtension.GetNegativeNumberRotation ( mTarget[i].transform ).x <= 360.0f - mFallRot.x) ||
               (TransformExtension.GetNegativeNumberRotation( mTarget[i].transform ).y >= mFallRot.y && TransformExtension.GetNegativeNumberRotation( mTarget[i].transform ).y <= 360.0f - mFallRot.y) ||
               (TransformExtension.GetNegativeNumberRotation( mTarget[i].transform ).z >= mFallRot.z && TransformExtension.GetNegativeNumberRotation( mTarget[i].transform ).z <= 360.0f - mFallRot.z))//min以上max以下なら
            {
                mFallNum++;
            }
        }
        // With an empty mTarget the count of 0 already matches, so the enemies are released on the
        // first check.
        if(mFallNum >= mTarget.Length)//数が一致したら
        {
            Debug.Log ("if (mFallNum >= mTarget.Length) ");
            mAllFallFlg = true;
            SingletonCustom<Challenge_EnemyManager>.Instance.SetFreezeFlg( false );
        }
       
        if(SingletonCustom<Challenge_EnemyManager>.Instance.IsAllEnemyDestroy())
        {
            if(mAllFallFlg)//全て倒れていたならば
            {
                SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
            }
            else
            {
                Debug.Log ("プレイヤー負け");
                SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
            }
        }
    }
}
