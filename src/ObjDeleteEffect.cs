/*
 * A deletion particle effect that destroys its object 5 seconds after Play. SetEffectMag scales
 * the particle system before that.
 */
using UnityEngine;

public class ObjDeleteEffect : MonoBehaviour {

    private float mDestroyTime;

    public ParticleSystem mDeleteEffect;
    private bool mPlayFlg;

    public void Awake()
    {
        mDestroyTime = 5f;
        mPlayFlg = false;
    }

    public void Update()
    {
        if (mPlayFlg == true)
        {
            // The countdown runs only after Play has been called.
            mDestroyTime -= Time.deltaTime;
            if (mDestroyTime < 0)
            {
                Destroy(gameObject);
            }
        }
    }
	
    public void Play()
    {
        mPlayFlg = true;
        switch (Scene_Main.GetEndlessAreaNum())
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    public void SetEffectMag(float _mag)
    {
        // Size and emission grow by half of the magnitude's excess over 1, while width and depth
        // scale fully. Magnitude 3 doubles size and emission and triples the x and z scale,
        // leaving y unchanged. Repeated calls compound.
        mDeleteEffect.startSize *= 1f + (_mag - 1f)*0.5f;
        CalcManager.mCalcVector3 = mDeleteEffect.transform.localScale;
        CalcManager.mCalcVector3.x *= _mag;
        CalcManager.mCalcVector3.z *= _mag;
        mDeleteEffect.transform.localScale = CalcManager.mCalcVector3;
        mDeleteEffect.emissionRate *= 1f + (_mag - 1f) * 0.5f;
    }

    public ParticleSystem GetEffect()
    {
        return mDeleteEffect;
    }

    public void SetEffect(ParticleSystem _effect)
    {
        mDeleteEffect = _effect;
    }
}
