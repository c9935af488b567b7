using UnityEngine;

/// <summary>
/// シングルトン基底クラス
/// Instance は生きている T を一つ探して保持し、破棄されたら探し直す
/// </summary>
public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;		// 保持しているインスタンス

	/// <summary>
	/// インスタンスを取得する（無ければシーンから探す）
	/// </summary>
	public static T Instance {
		get {
			if (mInstance == null) mInstance = FindObjectOfType<T>();
			return mInstance;
		}
	}

	/// <summary>
	/// 破棄時に保持しているインスタンスを外す
	/// </summary>
	protected void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}
}
