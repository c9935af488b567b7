/*
 * A coroutine that waits for a delay and then plays the particle effect of one area; it has to be
 * run through StartCoroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ストライクのカットイン後に、エリアごとの消去演出を再生する
/// </summary>
public class DirectionDeleteEffect : SingletonCustom<DirectionDeleteEffect> {
	public ParticleSystem[] mDeleteEffect;	// エリアごとの消去演出

	/// <summary>
	/// 待機後、エリアの消去演出を再生する
	/// </summary>
	public IEnumerator _StartDeleteEffect(int _areaNo, float _delay) {
		// WaitForSeconds follows Time.timeScale.
		yield return new WaitForSeconds(_delay);
		mDeleteEffect[_areaNo].Play();
	}
}
