/*
 * Static wrappers over PlayerPrefs for progress, unlocks, points, the user name and star counts.
 * Every setter calls PlayerPrefs.Save at once. Every getter returns 0, false or an empty value
 * when its key was never written. Per-item data lives under composite keys made by appending
 * numbers to a base key, and CheckTorophyTotalStar reads all of the map star keys back to report
 * achievements.
 */
using UnityEngine;

/// <summary>セーブデータ(PlayerPrefs)の読み書き</summary>
public static class GameSaveData {

	private static readonly string	PREF_ENDLESS_NOW_DATA			= "PREF_ENDLESS_NOW_DATA";			//エンドレスの現在のステージ数
	private static readonly string	PREF_ENDLESS_CLEAR_DATA			= "PREF_ENDLESS_CLEAR_DATA";		//エンドレスの最高ステージ数
	private static readonly string	PREF_ENDLESS_PLAY_NUM			= "PREF_ENDLESS_PLAY_NUM";			//エンドレスの開始回数
	private static readonly string	PREF_ERASER_POINT				= "PREF_ERASER_POINT";				//エレイザーポイント
	/// <summary>
	/// Numbered keys are the base string followed by the number, so sub chara 2 is stored under
	/// "PREF_UNLOCK_SUB_CHARA_ERASER2".
	/// </summary>
	private static readonly string	PREF_UNLOCK_SUB_CHARA_ERASER	= "PREF_UNLOCK_SUB_CHARA_ERASER";	//サブキャラ解放(+番号)
	private static readonly string	PREF_OPEN_ERASER				= "PREF_OPEN_ERASER";				//消しゴム解放(+番号_色)
	private static readonly string	PREF_GO_ERASER_STAGE_DATA		= "PREF_GO_ERASER_STAGE_DATA";		//ゴーイレイサーのステージ番号(カンマ区切り)
	private static readonly string	PREF_KESHIGOMUKUN_USER_NAME		= "PREF_KESHIGOMUKUN_USER_NAME";	//ランキングのユーザー名
	private static readonly string	PREF_ROUND1_MODE				= "PREF_ROUND1_MODE";				//Round1モードか
	private static readonly string	PREF_ROUND1_NOW_SCORE			= "PREF_ROUND1_NOW_SCORE";			//Round1の現在のステージ数
	/// <summary>
	/// Area and map are joined with an underscore, so area 1 map 4 is "PREF_MAP_DATA1_4". The
	/// underscore keeps area 1 map 14 apart from area 11 map 4.
	/// </summary>
	private static readonly string	PREF_MAP_DATA					= "PREF_MAP_DATA";					//マップの星の数(+エリア_マップ)

	/// <summary>エンドレスのリーダーボード番号</summary>
	public const int ENDLESS_DATA_LEADER_BOARD_NO = 0;

	/// <summary>トロフィー1つに必要な星の数(GameCenterManagerCustomの実績「Get.9.mission.stars」から9個ごと)</summary>
	private const int TROPHY_STAR_NUM = 9;

	/// <summary>消しゴムの色</summary>
	public enum ERASER_COLOR_TYPE {
		NORMAL,		//通常
		COLOR1,		//色違い
	}

	/// <summary>エンドレスの現在のステージ数を保存</summary>
	public static void SaveEndlessNowData(int _stageNum) {
		PlayerPrefs.SetInt(PREF_ENDLESS_NOW_DATA, _stageNum);
		PlayerPrefs.Save();
	}

	/// <summary>エンドレスの現在のステージ数を取得</summary>
	public static int LoadEndlessNowData() {
		return PlayerPrefs.GetInt(PREF_ENDLESS_NOW_DATA, 0);
	}

	/// <summary>エンドレスの最高ステージ数を保存</summary>
	public static void SaveEndlessClearData(int _stageNum) {
		PlayerPrefs.SetInt(PREF_ENDLESS_CLEAR_DATA, _stageNum);
		PlayerPrefs.Save();
	}

	/// <summary>エンドレスの最高ステージ数を取得</summary>
	public static int LoadEndlessClearData() {
		return PlayerPrefs.GetInt(PREF_ENDLESS_CLEAR_DATA, 0);
	}

	/// <summary>エンドレスの開始回数を1増やす</summary>
	public static void AddEndlessPlayNum() {
		// Reads the stored count (0 if it was never set) and writes it back plus one.
		PlayerPrefs.SetInt(PREF_ENDLESS_PLAY_NUM, PlayerPrefs.GetInt(PREF_ENDLESS_PLAY_NUM, 0) + 1);
		PlayerPrefs.Save();
	}

	/// <summary>エレイザーポイントを加算</summary>
	public static void AddEraserPoint(int _point) {
		// A read-modify-write of the stored total, so a negative _point lowers it.
		PlayerPrefs.SetInt(PREF_ERASER_POINT, GetEraserPoint() + _point);
		PlayerPrefs.Save();
	}

	/// <summary>エレイザーポイントを取得</summary>
	public static int GetEraserPoint() {
		return PlayerPrefs.GetInt(PREF_ERASER_POINT, 0);
	}

	/// <summary>サブキャラを解放する</summary>
	public static void UnlockSubCharaEraser(int _no) {
		PlayerPrefs.SetInt(PREF_UNLOCK_SUB_CHARA_ERASER + _no, 1);
		PlayerPrefs.Save();
	}

	/// <summary>サブキャラが解放されているか</summary>
	public static bool IsUnlockSubCharaEraser(int _no) {
		return PlayerPrefs.GetInt(PREF_UNLOCK_SUB_CHARA_ERASER + _no, 0) == 1;
	}

	/// <summary>消しゴム(色ごと)を解放する</summary>
	public static void OpenEraser(int _no, ERASER_COLOR_TYPE _colorType) {
		// The key is the number, an underscore, then the enum's integer value, so eraser 3 in
		// COLOR1 is "PREF_OPEN_ERASER3_1".
		PlayerPrefs.SetInt(PREF_OPEN_ERASER + _no + "_" + (int)_colorType, 1);
		PlayerPrefs.Save();
	}

	/// <summary>消しゴム(色ごと)が解放されているか</summary>
	public static bool IsEraserUnlock(int _no, ERASER_COLOR_TYPE _colorType) {
		return PlayerPrefs.GetInt(PREF_OPEN_ERASER + _no + "_" + (int)_colorType, 0) == 1;
	}

	/// <summary>ゴーイレイサーの今日のステージ番号を保存</summary>
	public static void SetGoEraserStageData(int[] _stageData) {
		// Stored as one comma-joined string, so {2,5,9} becomes "2,5,9". An empty array joins to
		// an empty string, and that loads back as an empty array.
		PlayerPrefs.SetString(PREF_GO_ERASER_STAGE_DATA, string.Join(",", _stageData));
		PlayerPrefs.Save();
	}

	/// <summary>ゴーイレイサーのステージ番号を取得(未保存は空)</summary>
	public static int[] GetGoEraserStageData() {
		string data = PlayerPrefs.GetString(PREF_GO_ERASER_STAGE_DATA, string.Empty);
		if (data == string.Empty) {
			return new int[0];
		}
		// Each piece between the commas goes through int.Parse, so the stored string must hold
		// only integers.
		return System.Array.ConvertAll(data.Split(','), int.Parse);
	}

	/// <summary>ランキングのユーザー名を保存</summary>
	public static void SetKeshigomukunUserName(string _name) {
		PlayerPrefs.SetString(PREF_KESHIGOMUKUN_USER_NAME, _name);
		PlayerPrefs.Save();
	}

	/// <summary>ランキングのユーザー名を取得(未登録は空文字)</summary>
	public static string GetKeshigomukunUserName() {
		return PlayerPrefs.GetString(PREF_KESHIGOMUKUN_USER_NAME, string.Empty);
	}

	/// <summary>Round1モードかを保存</summary>
	public static void SetRound1Mode(bool _flg) {
		// Stored as 1 or 0, and IsRound1Mode counts only 1 as true.
		PlayerPrefs.SetInt(PREF_ROUND1_MODE, _flg ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>Round1モードか</summary>
	public static bool IsRound1Mode() {
		return PlayerPrefs.GetInt(PREF_ROUND1_MODE, 0) == 1;
	}

	/// <summary>Round1の現在のステージ数を保存</summary>
	public static void SetRound1NowScore(int _score) {
		PlayerPrefs.SetInt(PREF_ROUND1_NOW_SCORE, _score);
		PlayerPrefs.Save();
	}

	/// <summary>Round1の現在のステージ数を取得</summary>
	public static int GetRound1NowScore() {
		return PlayerPrefs.GetInt(PREF_ROUND1_NOW_SCORE, 0);
	}

	/// <summary>マップの星の数を取得</summary>
	public static int LoadStageData(int _areaNo, int _mapNo) {
		return PlayerPrefs.GetInt(PREF_MAP_DATA + _areaNo + "_" + _mapNo, 0);
	}

	/// <summary>マップの星の数を保存</summary>
	public static void SaveMapData(int _areaNo, int _mapNo, int _star) {
		PlayerPrefs.SetInt(PREF_MAP_DATA + _areaNo + "_" + _mapNo, _star);
		PlayerPrefs.Save();
	}

	/// <summary>全エリア・全マップの星の合計から、届いた星トロフィー(実績)を送る</summary>
	public static void CheckTorophyTotalStar() {
		int totalStar = 0;
		// Sums the stars of every map in every area, which takes Define.AREA_NUM ×
		// Define.STAGE_NUM reads.
		for (int area = 0; area < Define.AREA_NUM; area++) {
			for (int map = 0; map < Define.STAGE_NUM; map++) {
				totalStar += LoadStageData(area, map);
			}
		}
		// Reports one achievement index for each full TROPHY_STAR_NUM stars. For example, 20 stars
		// gives 20 / 9 = 2, which reports indices 0 and 1. Each call reports every index reached
		// so far, not only new ones.
		for (int i = 0; i < totalStar / TROPHY_STAR_NUM; i++) {
			GameCenterManagerCustom.instance.ReportAchievement(i);
		}
	}
}
