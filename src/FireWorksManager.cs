using UnityEngine;

/// <summary>
/// 花火の打ち上げ(FireworksEffect)を、指定時間で止める
/// </summary>
public class FireWorksManager : FireworksEffect {

	/// <summary>
	/// 打ち上げる時間を設定する(経過後に打ち上げを止める)
	/// </summary>
	public void SetShootUpTime(float _time) {
		Invoke("StopShootUp", _time);
	}

	void StopShootUp() {
		enabled = false;
	}
}
