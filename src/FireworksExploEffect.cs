/*
 * Drives one firework. The ParticleSystem on this object is the rising ball: it climbs with
 * falling speed for its start lifetime, then stops as mExploEffect plays. The object destroys
 * itself once the explosion's start lifetime has passed after the burst. mTime is reused, timing
 * first the rise and then the explosion.
 */
using UnityEngine;

public class FireworksExploEffect : MonoBehaviour
{
    private ParticleSystem mFireBallEffect;     //花火を放つ球体
    public ParticleSystem mExploEffect;         //花火のエフェクト
    private bool mPlayFlg;                      //爆発エフェクトが再生中か
    private float mTime;
    private float mShotSpeed;

    //-----------------------------------
    //花火初期化処理
    //-----------------------------------
    void Awake()
    {
        mTime = 0.0f;
        mPlayFlg = false;
        mFireBallEffect = GetComponent<ParticleSystem>();
        mFireBallEffect.Play(false);
        // Rise speed varies per firework, between 1 and 1.5 units per second.
        mShotSpeed = Random.Range(1.0f, 1.5f);
    }

    void Update()
    {
        mTime += Time.deltaTime;
        // mPlayFlg makes the burst happen only once. mTime restarts at zero so that the destroy
        // check below times the explosion.
        if (mTime >= mFireBallEffect.startLifetime && mPlayFlg == false)
        {
            mFireBallEffect.Stop(false);
            mExploEffect.Play();
            switch (Random.Range(0, 3))
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
            mPlayFlg = true;
            mTime = 0.0f;
        }

        if (mPlayFlg == false)
        {
            // Speed falls linearly to zero at the ball's lifetime: with speed 1.2 and lifetime 2
            // it is 0.6 halfway. Translate moves along the object's local up axis.
            transform.gameObject.transform.Translate(0, mShotSpeed * (1.0f - (mTime / mFireBallEffect.startLifetime)) * Time.deltaTime,0);
        }
        else
        {
            // If the explosion stops before the object is destroyed, it is played again.
            if (mExploEffect.isPlaying == false)
            {
                mExploEffect.Play();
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
        }
        if (mTime >= mExploEffect.startLifetime && mPlayFlg == true)
        {
            Destroy(gameObject);
        }
    }
}
