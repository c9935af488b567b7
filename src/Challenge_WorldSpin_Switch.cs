/*
 * Acts as a goal switch: when an object tagged "MyPack" enters the trigger, the switch moves to
 * its anchor's local position. The effect and two sounds then play and the stage is set to
 * cleared, while any other tag is only logged.
 */
using UnityEngine;
/// <summary>
/// 星スイッチ
/// </summary>
public class Challenge_WorldSpin_Switch : MonoBehaviour {
    /// <summary>
    /// スイッチ
    /// </summary>
	[Header("スイッチ")]
    [SerializeField]
    private Transform mSwich;
    /// <summary>
    /// スイッチの落下アンカー
    /// </summary>
    [Header("スイッチアンカー")]
    [SerializeField]
    private Transform mSwichAnchor;
    /// <summary>
    /// スイッチのエフェクト
    /// </summary>
    [Header("スイッチエフェクト")]
    [SerializeField]
    private ParticleSystem mSwichEffect;
    private void OnTriggerEnter(Collider other )
    {
        Debug.Log ( "クリア : " + other.gameObject.tag );
        if(other.gameObject.tag != "MyPack")
        {
            return;
        }
        mSwich.localPosition = mSwichAnchor.localPosition;
        mSwichEffect.Play();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH_PUSH, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH_PUSH_EFFECT, false);
        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    }
}
