/*
 * When a player-tagged collider enters this trigger, plays the cup-in particle effect the first
 * time only. The cup-in sound effect plays on every such entry.
 */
using UnityEngine;

/// <summary>
/// 机上ゴルフ。音出す設定にしているのでステージに入ったら
/// </summary>
public class Challenge_GolfOnDesk : MonoBehaviour 
{
		[SerializeField] [HeaderAttribute("カップインエフェクト")]
		private ParticleSystem cupInEffect;

		private bool isEffectPlay;

		void OnTriggerEnter(Collider _col)
		{
				if(_col.tag == Challenge_Data.TAG_PLAYER)
				{
						// isEffectPlay is never reset here, so the effect plays at most once for
						// this component's lifetime.
						if(!isEffectPlay)
						{
								isEffectPlay = true;
								cupInEffect.Play();
						}

						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CUP_IN, false, 0.0f, 1.0f, 1.0f);
				}
		}

}
