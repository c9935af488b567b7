using UnityEngine;

/// <summary>
/// ボタンを拡縮させて目立たせる(拡縮はScalingScript、有効な間だけ動く)
/// </summary>
public class Object_Stress : ScalingScript {
	private Vector3 mDefScale;	// 元の大きさ

	void Awake() {
		mDefScale = transform.localScale;
	}

	/// <summary>
	/// 拡縮を止めて元の大きさに戻す
	/// </summary>
	public void Reset() {
		iTween.Stop(gameObject);
		transform.localScale = mDefScale;
	}
}
