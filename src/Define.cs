/*
 * Holds the game's shared constants so other scripts use names instead of repeated literals:
 * object tag names, key strings for saved values (review prompts, ad cooldown, suspended-match
 * data), point amounts, layer indices, zero-padding format strings, and area, stage and camera
 * sizes. Nothing here keeps state. Const members are copied into each use when compiled, while
 * static readonly ones are read from the class at run time. Layer numbers are Unity layer indices,
 * so a mask built from one sets a single bit: 1 << LAYER_FIELD with 18 gives 262144. The format
 * strings pad with leading zeros but never cut digits: string.Format(FORMAT_ZERO_2, 5) yields
 * "05", and with 123 it yields "123".
 */
using UnityEngine;

//==========================================
// 定数格納クラス
//==========================================
public class Define : MonoBehaviour
{
	//TAG一覧
	//--------------------ゴール判定--------------------
	public const string TAG_GOAL_CHECK		= "GoalCheck";
	
	//--------------------ストック(共通)--------------------
	public const string TAG_STOCK_PACK		= "StockPack";
	
	//--------------------ライン(共通)--------------------
	public const string TAG_FIELD			= "Field";
	
	//--------------------スローダウン判定--------------------
	public const string TAG_SLOWDOWN_CHECK	= "SlowdownCheck";
	
	//--------------------ターゲット--------------------
	public const string TAG_TARGET_PACK		= "TargetPack";
	
	//--------------------外周の壁--------------------
	public const string TAG_FIELD_WALL		= "FieldWall";

	//--------------------バンパー--------------------
	public const string TAG_BUMPER			= "Bumper";

	//--------------------ライン(プレイヤー)--------------------
	public const string TAG_MY_PACK			= "MyPack";
	
	//--------------------ワープ--------------------
	public const string TAG_WARP_ZONE		= "WarpZone";

	//--------------------トンネル判定--------------------
	public const string TAG_TUNNEL_CHECK	= "TunnelCheck";

	//--------------------ジャンプ板--------------------
	public const string TAG_JUMP			= "Jump";

	//--------------------バトルスタート判定--------------------
	public const string TAG_START_TEXT		= "StartText";

	//--------------------発射時に出てくるやつ--------------------
	public const string TAG_KESHIGOMU_KUN	= "Keshigomu-kun";

	//--------------------素材--------------------
	public const string TAG_OBJ_NORMAL		= "NormalObj";
	/// <summary>
	/// Material tags, like the other tag names, are case-sensitive strings, so each must equal the
	/// tag exactly as spelled in the project's tag list to match.
	/// </summary>
	public const string TAG_OBJ_PLASTIC		= "PlasticObj";
	public const string TAG_OBJ_WOODEN		= "WoodenObj";
	public const string TAG_OBJ_METAL		= "MetalObj";
	public const string TAG_OBJ_HEAVY		= "HeavyObj";
	public const string TAG_OBJ_LIGHT		= "LightObj";
	
	//シングルゲームフラグ
	public const string SINGLE_MODE_FLG = "SINGLE_MODE_FLG";

	//外部連携ゲームフラグ
	public const string JALNEREL_MODE_FLG = "JALNEREL_MODE_FLG";

	//レビュー依頼フラグのセーブ場所
	public const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";

	//レビュー依頼カウントのセーブ場所
	public const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";
	//チャレンジのレビュー依頼カウントのセーブ場所
	public const string SAVE_CHALLENGE_REVIEW_COUNT = "SAVE_CHALLENGE_REVIEW_COUNT";

	//レビュー依頼バージョンナンバー
	public const int REVIEW_VERSION_NO = 1;

	//BGMの音量倍率
	public const float BGM_VOLUME = 0.5f;

	//通常ステージ開始フラグのセーブ場所
	public const string SELECT_NORMAL_FLG = "SELECT_NORMAL_FLG";

	//ポイント加算数
	public const int POINT_STAGE_CLEAR = 10;
	/// <summary>
	/// A hard stage clear awards the same 10 points as a normal clear, but it has its own constant
	/// so either reward can change alone.
	/// </summary>
	public const int POINT_HARD_STAGE_CLEAR = 10;
	/// <summary>
	/// One watched video ad is worth 100 points, ten normal clears. MOVIE_TIME_SPAN gives a
	/// 60-second cooldown; the float literal converts to exactly 60 as a double.
	/// </summary>
	public const int POINT_MOVIE_AD = 100;

	//動画広告を見たフラグのセーブ場所
	public const string MOVIE_AD_FLG = "MOVIE_AD_FLG";

	//動画広告を見た時間のセーブ場所
	public const string MOVIE_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";

	//動画広告のクールタイム(秒)
	public const double MOVIE_TIME_SPAN = 60.0f;

	//エリアクリア数のセーブ場所
	public const string AREA_CLEAR_NUM = "AREA_CLEAR_NUM";

	//ネットワーク情報のバージョン
	public const int NETWORK_ANDROID_VERSION = 0;
	/// <summary>
	/// Android and iOS keep separate network-info version numbers, both 0, so one platform can be
	/// raised without touching the other.
	/// </summary>
	public const int NETWORK_iOS_VERSION = 0;

	//消しゴムの機能を解放するステージ数
	public const int MAX_SELECT_GOERASER_STAGE = 66;

	//再挑戦するエリアを保存する場所
	public const string PREF_RETRY_START_AREA = "PREF_RETRY_START_AREA";

	//--------------------------------------------------------------
	// 外部連携関係
	public const string JALNEREL_URL = "http://rmc.example/proto";

	//アプリID
	public const string JALNEREL_APP_ID = "YOUR_APP_ID";

	//アプリバージョン
	public const string JALNEREL_APPLI_VERSION_CODE = "1";
	//---------------------------------------------------------------

	//中断データのセーブ場所(消しゴム)
	public const string SAVE_ERASER_POSITION = "SAVE_ERASER_POSITION";
	/// <summary>
	/// Keys for the suspended-match data of erasers: transform, velocities, state, type, stock,
	/// colour and flags each get their own string. Renaming any of these strings means values saved
	/// under the old name are no longer found when that data is read back.
	/// </summary>
	public const string SAVE_ERASER_ROTATION = "SAVE_ERASER_ROTATION";
	public const string SAVE_ERASER_VELOCITY = "SAVE_ERASER_VELOCITY";
	public const string SAVE_ERASER_ANGULARVELOCITY = "SAVE_ERASER_ANGULARVELOCITY";
	public const string SAVE_ERASER_STATE = "SAVE_ERASER_STATE";
	public const string SAVE_ERASER_TYPE = "SAVE_ERASER_TYPE";
	public const string SAVE_ERASER_STOCK = "SAVE_ERASER_STOCK";
	public const string SAVE_ERASER_MOVEFLG = "SAVE_ERASER_MOVEFLG";
	public const string SAVE_ERASER_DROPFLG = "SAVE_ERASER_DROPFLG";
	public const string SAVE_ALLERASER_STOPFLG = "SAVE_ALLERASER_STOPFLG";
	public const string SAVE_ALLERASER_DROPFLG = "SAVE_ALLERASER_DROPFLG";
	public const string SAVE_STATUS_SPEED = "SAVE_STATUS_SPEED";
	public const string SAVE_STATUS_ROT = "SAVE_STATUS_ROT";
	public const string SAVE_ERASER_COLOR_TYPE = "SAVE_ERASER_COLOR_TYPE";

	//中断データのセーブ場所(オブジェクト)
	public const string SAVE_OBJECT_POSITION = "SAVE_OBJECT_POSITION";
	/// <summary>
	/// These keys repeat the eraser keys for field objects, but have no state, stock or flag
	/// entries.
	/// </summary>
	public const string SAVE_OBJECT_ROTATION = "SAVE_OBJECT_ROTATION";
	public const string SAVE_OBJECT_VELOCITY = "SAVE_OBJECT_VELOCITY";
	public const string SAVE_OBJECT_ANGULARVELOCITY = "SAVE_OBJECT_ANGULARVELOCITY";
	public const string SAVE_OBJECT_TYPE = "SAVE_OBJECT_TYPE";

	//中断データのセーブ場所(進行状況)
	public const string SAVE_PLAYER_TURN = "SAVE_PLAYER_TURN";
	/// <summary>
	/// Progress keys for the suspended match: turn, enemy movement, start and end, turn timer,
	/// object count, continue flag and stage points, each stored separately.
	/// </summary>
	public const string SAVE_ENEMY_MOVEFLG = "SAVE_ENEMY_MOVEFLG";
	public const string SAVE_START_FLG = "SAVE_START_FLG";
	public const string SAVE_TURN_TIMECOUNT = "SAVE_TURN_TIMECOUNT";
	public const string SAVE_END_PLAYER = "SAVE_END_PLAYER";
	public const string SAVE_OBJECT_NUM = "SAVE_OBJECT_NUM";
	public const string CONTINUE_FLG = "CONTINUE_FLG";
	public const string SAVE_STAGE_POINT = "SAVE_STAGE_POINT";

	// 0
	public static readonly string FORMAT_ZERO_1 = "{0:0}";
	// 00
	public static readonly string FORMAT_ZERO_2 = "{0:00}";
	// 000
	public static readonly string FORMAT_ZERO_3 = "{0:000}";
	// 0000
	public static readonly string FORMAT_ZERO_4 = "{0:0000}";

	//エリア数
	public static readonly int AREA_NUM = 3;
	//ステージ数
	public static readonly int STAGE_NUM = 30;
	// 次のエリアに行くのに必要な星
	public static readonly int NEXT_OPEN_NEED_STAR = 60;

	//カメラのデフォルトの大きさ
	public static readonly float CAMERA_DEF_SIZE = 60f;
	//カメラの最大の大きさ
	public static readonly float CAMERA_MAX_SIZE = 5f;
	//カメラの最小の大きさ
	public static readonly float CAMERA_MIN_SIZE = 2.5f;

	// レイヤー番号
	// レイヤー/オブジェクト
	public static readonly int LAYER_OBJECT = 11;
	// レイヤー/自分消しゴム
	public static readonly int LAYER_MY_ERASER = 12;
	// レイヤー/ターゲット
	public static readonly int LAYER_TARGET_OBJ = 13;
	// ライン影響しないやつ
	public static readonly int LAYER_NONINTERVENTION = 14;
	// レイヤー/バンパー
	public static readonly int LAYER_BUMPER = 15;
	// レイヤー/ストックパック
	public static readonly int LAYER_STOCK_PACK = 16;
	// レイヤー/ライン_ミラー
	public static readonly int LAYER_FIELD_MILLER = 17;
	// レイヤー/ライン
	public static readonly int LAYER_FIELD = 18;

	/// <summary>
	/// This field is not readonly, so any script can reassign the suffix at run time, and every
	/// later reader sees the new value.
	/// </summary>
	public static string TEXTURE_ENGLISH_NAME = "_english";

	public static bool IsEnglishLanguage()
	{
		var str = Application.systemLanguage.ToString();
		
		return false;
	}
}
