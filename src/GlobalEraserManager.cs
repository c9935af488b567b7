/*
 * Loads eraser prefabs from Resources the first time each is asked for and caches them by color
 * and number.
 */
using UnityEngine;

/// <summary>本編で使う消しゴムプレハブの一覧。番号はOnlineEraserSetting.EraserTableと同じ消しゴム番号</summary>
public class GlobalEraserManager : SingletonCustom<GlobalEraserManager> {

	// 読み込んだプレハブ[通常/色違い, 消しゴム番号]。Resources.Loadは遅いので一度読んだら使い回す
	private MainObjectEraser[,] mEraserPrefab;

	/// <summary>消しゴムのプレハブを取得(_colorFlgで色違い「_c」)</summary>
	public MainObjectEraser GetEraser(int _no, bool _colorFlg) {
		if (mEraserPrefab == null) {
			// The cache is sized from EraserTable on first use, so a _no outside that length
			// throws.
			mEraserPrefab = new MainObjectEraser[2, GetEraserMaxNum()];
		}
		int color = _colorFlg ? 1 : 0;
		if (mEraserPrefab[color, _no] == null) {
			// For example, number 3 with _colorFlg loads "MainEraser/Eraser3_c".
			mEraserPrefab[color, _no] = (Resources.Load("MainEraser/Eraser" + _no + (_colorFlg ? "_c" : "")) as GameObject).GetComponent<MainObjectEraser>();
		}
		return mEraserPrefab[color, _no];
	}

	/// <summary>消しゴムの数</summary>
	public int GetEraserMaxNum() {
		return OnlineEraserSetting.EraserTable.Length;
	}
}
