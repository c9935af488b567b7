/*
 * Wraps one particle effect: SetNumber picks its material by index into mNumberMaterial, SetDelay
 * sets its start delay, and Play starts it.
 */
using UnityEngine;

public class NumberExpandEffect : MonoBehaviour
{
    public ParticleSystem mEffect;
    public Material[] mNumberMaterial;

    public void Play()
    {
        mEffect.Play();
    }

    public void SetDelay(float _delay)
    {
        mEffect.startDelay = _delay;
    }

    public void SetNumber(int _num)
    {
        mEffect.renderer.material = mNumberMaterial[_num];
    }

}
