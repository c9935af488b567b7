/*
 * Spawns fireworks around its own position. ShotOffFireworks, set as the state from Start, makes
 * one or two random prefab copies parented to this object and sets a random mIntervalTime.
 */
using UnityEngine;

public class FireworksEffect : StateBaseClass
{

    public GameObject[] mFireworksEffectPref;

    private GameObject mFireworksEffect;

    private int mCreateNum;

    // 本体処理
	void Start ()
    {
        SetState(ShotOffFireworks, true);
    }

    // 発射エフェクト
    public void ShotOffFireworks()
    {
        // Integer Random.Range excludes its upper bound, so this is 1 or 2. The index draws below
        // give 0, 1 or 2, so the prefab array needs at least three entries.
        mCreateNum = Random.Range(1, 3);
        for (int i = 0; i < mCreateNum; i++)
        {
            CalcManager.mCalcVector3 = transform.position;
            // Each copy is offset up to 1.5 units left or right; its rotation comes from a
            // separately drawn prefab.
            CalcManager.mCalcVector3.x += Random.Range(-1.5f, 1.5f);
            mFireworksEffect = Instantiate(mFireworksEffectPref[Random.Range(0, 3)], CalcManager.mCalcVector3, mFireworksEffectPref[Random.Range(0, 3)].transform.rotation) as GameObject;
            mFireworksEffect.transform.parent = transform;
            switch (Random.Range(0, 3))
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }
        mIntervalTime = Random.Range(0.15f, 0.5f);
    }
}
