/*
 * Splits a Vector3 into three float keys and reads them back.
 */
using UnityEngine;

/// <summary>PlayerPrefsで扱えない型の保存(中断データの座標など)</summary>
public static class PlayerPrefsCustom {

	/// <summary>Vector3を要素ごとに「キー_x/_y/_z」で保存する(Saveは呼び出し側で行う)</summary>
	public static void SetVector3(string _key, Vector3 _value) {
		// For example, key "Pos" writes "Pos_x", "Pos_y" and "Pos_z".
		PlayerPrefs.SetFloat(_key + "_x", _value.x);
		PlayerPrefs.SetFloat(_key + "_y", _value.y);
		PlayerPrefs.SetFloat(_key + "_z", _value.z);
	}

	/// <summary>SetVector3で保存したVector3を取得する(未保存はゼロ)</summary>
	public static Vector3 GetVector3(string _key) {
		// Each axis falls back to its default on its own, so a partly written vector comes back
		// with 0 only in the missing axes.
		return new Vector3(PlayerPrefs.GetFloat(_key + "_x", 0f), PlayerPrefs.GetFloat(_key + "_y", 0f), PlayerPrefs.GetFloat(_key + "_z", 0f));
	}
}
