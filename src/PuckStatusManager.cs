/*
 * Gives static access to eraser stats and to the chosen eraser number and color stored in
 * PlayerPrefs. The setters save at once, and the getters default to number 0 and the normal color.
 */
using UnityEngine;

/// <summary>本編(エンドレス・対戦)で使う消しゴムのステータスと、使用中の消しゴム番号・色の保存</summary>
public static class PuckStatusManager {

	private static readonly string	PREF_USE_PUCK_NO			= "PREF_USE_PUCK_NO";			//使用する消しゴム番号
	private static readonly string	PREF_USE_ERASER_COLOR		= "PREF_USE_ERASER_COLOR";		//使用する消しゴムの色
	/// <summary>
	/// Per-player key: player 2's choice is read from "PREF_MULTI_USE_ERASER_NO2".
	/// </summary>
	private static readonly string	PREF_MULTI_USE_ERASER_NO	= "PREF_MULTI_USE_ERASER_NO";	//対戦で各プレイヤーが使う消しゴム番号

	/// <summary>本編の消しゴム別のステータス。番号ごとの値はコードに無いため、
	/// チャレンジの標準の消しゴム(Challenge_Data 1-01)と同じ値を全番号で使う。番号順に行を足せば個別の値になる</summary>
	private static readonly PuckStatus[] mPuckStatus = new PuckStatus[] {
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),
	};

	/// <summary>消しゴム番号のステータスを取得(表に行の無い番号は先頭行)</summary>
	public static PuckStatus GetPuckStatus(int _no) {
		// Any number at or past the table length falls back to row 0, so with one row, number 5
		// gets row 0's stats. The returned object is the table's own instance, so editing its
		// fields changes them for every later caller.
		return mPuckStatus[_no < mPuckStatus.Length ? _no : 0];
	}

	/// <summary>シングルで戦う味方の消しゴムのステータスを取得(同じ表)</summary>
	public static PuckStatus GetFightEraserStatus(int _no) {
		return GetPuckStatus(_no);
	}

	/// <summary>対戦でプレイヤーが使う消しゴム番号を取得</summary>
	public static int GetMultiUseEraserNo(int _playerNo) {
		return PlayerPrefs.GetInt(PREF_MULTI_USE_ERASER_NO + _playerNo, 0);
	}

	/// <summary>使用する消しゴム番号を設定</summary>
	public static void SetUsePuckNo(int _no) {
		PlayerPrefs.SetInt(PREF_USE_PUCK_NO, _no);
		PlayerPrefs.Save();
	}

	/// <summary>使用する消しゴム番号を取得</summary>
	public static int GetUsePuckNo() {
		return PlayerPrefs.GetInt(PREF_USE_PUCK_NO, 0);
	}

	/// <summary>使用する消しゴムの色(GameSaveData.ERASER_COLOR_TYPE)を設定</summary>
	public static void SetUseEraserColor(int _color) {
		PlayerPrefs.SetInt(PREF_USE_ERASER_COLOR, _color);
		PlayerPrefs.Save();
	}

	/// <summary>使用する消しゴムの色を取得</summary>
	public static int GetUseEraserColor() {
		return PlayerPrefs.GetInt(PREF_USE_ERASER_COLOR, (int)GameSaveData.ERASER_COLOR_TYPE.NORMAL);
	}

	/// <summary>オンライン対戦での消しゴムの色。自分は使用中の色、相手の色は受け取らないので通常色</summary>
	public static int GetOnlineUseEraserColor(bool _myEraser) {
		return _myEraser ? GetUseEraserColor() : (int)GameSaveData.ERASER_COLOR_TYPE.NORMAL;
	}
}
