/*
 * Holds the challenge mode's fixed tables and constants, and wraps the PlayerPrefs keys for
 * unlocked areas, cleared stages and the selected stage. The current mode and the selected area
 * number are static fields kept only in memory, so they are shared across scenes but lost on
 * restart. Unlock flags, clear flags and the selected challenge number are written through
 * PlayerPrefs and saved at once. The tag helpers let other scripts classify an object by its tag.
 * The static table lookups index their arrays directly, so callers must pass indices inside each
 * table's range.
 */
using UnityEngine;

/// <summary>チャレンジでの定義データ</summary>
public class Challenge_Data : MonoBehaviour {

	/// <summary>
	/// Each tag check below compares against these strings, so a tag renamed in Unity's tag
	/// settings must be renamed here too, or the checks return false.
	/// </summary>
	public static readonly string		TAG_TARGET							= "TargetObj";		//目的のオブジェクトタグ
	public static readonly string		TAG_OBJECT							= "NormalObj";		//置いてあるオブジェクトタグ
	public static readonly string		TAG_PLAYER							= "MyPack";			//プレイ箱オブジェクトタグ
	public static readonly string		TAG_ENEMY							= "EnemyObj";		//敵箱オブジェクトタグ
	public static readonly string		TAG_FIELD							= "Field";			//フィールドタグ

	/// <summary>
	/// Base of the per-area unlock key; the area number is appended with no separator, so area 2
	/// reads and writes "PREF_UNLOCK_CHALLENGE2".
	/// </summary>
	private static string				PREF_UNLOCK_CHALLENGE				= "PREF_UNLOCK_CHALLENGE";
	/// <summary>
	/// Held only in memory, so it falls back to 0 when the app restarts, unlike the selected
	/// challenge number, which is persisted under PREF_SELECT_CHALLENGE_NO.
	/// </summary>
	public static int 					selectChallengeAreaNo 				= 0;
	public static readonly string		PREF_SELECT_CHALLENGE_NO			= "PREF_SELECT_CHALLENGE_NO";
	/// <summary>
	/// Current mode, starting at SINGLE and kept only in memory; the debug panel reads it to choose
	/// which scene to load next.
	/// </summary>
	private static ChallengeType 		challengeType						= ChallengeType.SINGLE;

	/// <summary>
	/// Challenge_Debug sets its own object active from this flag in Awake, so with false the debug
	/// panel is switched off as soon as it wakes.
	/// </summary>
	public static readonly bool			DEBUG								= false;
	public static readonly int			SCENE_SET_NUM						= 20;	// シーンの設置数
	/// <summary>
	/// CHALLENGE_SET_NUM and CHALLENGE_ONESET_NUM bound the debug clear and reset loops (3 × 6 = 18
	/// clear flags). CHALLENGE_ONESET_NUM also fixes the second dimension of the prefab caches in
	/// Challenge_StageList.
	/// </summary>
	public static readonly int 			CHALLENGE_SET_NUM 					= 3;	// 一シーンに設置されているエリア数
	public static readonly int 			CHALLENGE_ONESET_NUM 				= 6;	// 一エリアに設置されているトライ数
	public static readonly int 			CHALLENGE_OPEN_NEED				= 4;	// 次のシーンを開放する為に必要なオープン数
	private static int    				STOCK_MAX_NUM						= 10;	//ストック数の最大

	/// <summary>シーン毎のカメラのY座標定義</summary>
	public static readonly float[] CAMERA_Y_POS_TABLE = new float[] {
		-3.9f,	//かみひこうき	机一個分上昇
		-2.4f,	//かみひこうき	机二個分上昇
		-0.9f,	//かみひこうき	机三個分上昇
		-3.3f,	//かみひこうき	机一個分上昇+オフセット
		-1.9f,	//かみひこうき	机二個分上昇+オフセット
		-0.4f,	//かみひこうき	机三個分上昇+オフセット
		-0.2f,
	};

	/// <summary>カメラのY座標定義タイプ</summary>
	public enum CAMERA_Y_POS_TYPE {
		/// <summary>机一個分上昇</summary>
		DESK_ONE,
		/// <summary>机二個分上昇</summary>
		DESK_TWO,
		/// <summary>机三個分上昇</summary>
		DESK_THREE,
		/// <summary>机一個分上昇+オフセット</summary>
		DESK_ONE_PLUS,
		/// <summary>机二個分上昇+オフセット</summary>
		DESK_TWO_PLUS,
		/// <summary>机三個分上昇+オフセット</summary>
		DESK_THREE_PLUS,
		/// <summary>
		/// The enum's ordinal is the index into CAMERA_Y_POS_TABLE, so the enum and the table must
		/// keep the same order and count (seven each); DESK_FOUR reads index 6, which is -0.2f. A
		/// member added without a matching table entry throws IndexOutOfRangeException when it is
		/// looked up.
		/// </summary>
		DESK_FOUR
	}
	

	/// <summary>
	/// Base of the clear-flag key; SetChallengeClearData shows the full key shape.
	/// </summary>
	private static readonly string	PREF_CHALLENGE_CLEAR_DATA					= "PREF_CHALLENGE_CLEAR_DATA";		//クリアデータ保存キー

	/// <summary>パックデータ年代,ID,落下クリア ステージのデータ。スペシャルボールシーンの挑戦モードで使う　
	/// 画像に変化をつけて文字情報の変化も可能</summary>
	private static PuckStatus[] mPuckStatusChallenge = new PuckStatus[] {
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//1-01
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//1-02
		new PuckStatus(120f, 0.1f, 20f, 1, 17, 70f, false),		//1-03
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//1-04
		new PuckStatus(150f, 0.1f, 40f, 1, 7, 140f, true),		//1-05
		new PuckStatus(150f, 0.1f, 50f, 1, 1, 150f ,true),		//1-06

		new PuckStatus(130f, 0.1f, 30f, 1, 6, 100f, false),	//2-07 笛
		new PuckStatus(200.0f, 0.09f, 50f, 1, 0, 150.0f, true),	//2-08 竹トンボ
		new PuckStatus(200.0f, 0.09f, 50f, 1, 0, 150.0f, true),		//2-09

		new PuckStatus(130f, 0.2f, 25f, 1, 39, 90f, true),	//3-10 ヨーヨー
		new PuckStatus(120f, 0.25f, 20f, 1, 18, 80f, true),	//3-11 風車
		new PuckStatus(100f, 0.2f, 40f, 1, 25, 90f, true),		//3-12 ラジコン
		new PuckStatus(110f, 0.3f, 25f, 1, 30, 90f, true),		//3-13 コロコロ

		new PuckStatus(140f, 0.2f, 40f, 1, 38, 90f, true),		//4-14 オルゴール
		new PuckStatus(150f, 0.1f, 40f, 1, 7, 140f, true),		//4-15 笛
		new PuckStatus(150f, 0.1f, 30f, 1, 21, 100f, true),	//4-16 駒
		new PuckStatus(150f, 0.1f, 40f, 1, 7, 140f, true),		//4-17 笛
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//4-18

		new PuckStatus(140f, 0.2f, 25f, 1, 57, 90f, true),		//5-19
		new PuckStatus(140f, 0.25f, 50f, 1, 49, 120f, true),		//5-20
		new PuckStatus(150f, 0.075f, 50f, 1, 0, 150.0f, true),	//5-21
		new PuckStatus(140f, 0.32f, 40f, 1, 70, 120f ,true),		//5-22
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//5-23
		new PuckStatus(150f, 0.1f, 30f, 1, 23, 100f, true),		//5-24

		new PuckStatus(150f, 0.1f, 40f, 1, 55, 90f, true),		//6-25
		new PuckStatus(140f, 0.2f, 40f, 1, 87, 90f, true),		//6-26
		new PuckStatus(130f, 0.1f, 30f, 1, 6, 100f, false),	//6-27 フエ
		new PuckStatus(150f, 0.1f, 30f, 1, 21, 100f, true),		//6-28 駒
		new PuckStatus(140f, 0.2f, 40f, 1, 85, 120f, true),		//6-29 
		new PuckStatus(155f, 0.1f, 50f, 1, 56, 100f, true),		//6-30 
		new PuckStatus(150f, 0.1f, 40f, 1, 36, 90f, true),		//6-31
		new PuckStatus(150f, 0.2f, 40f, 1, 50, 130f, true),		//6-32
		new PuckStatus(110f, 0.2f, 30f, 1, 35, 80f, true),		//6-33

		new PuckStatus(150f, 0.13f, 40f, 1, 109, 90f, true),		//6-34
		new PuckStatus(150f, 0.1f, 50f, 1, 0, 150.0f, true),		//6-35
		new PuckStatus(120f, 0.36f, 20f, 1, 17, 70f, false),		//6-36
		new PuckStatus(147f, 0.15f, 42f, 1, 120, 90f, true),		//6-37
		new PuckStatus(150f, 0.17f, 40f, 1, 107, 90f, true),		//6-38
		new PuckStatus(150f, 0.2f, 50f, 1, 0, 100.0f, true),		//6-39
		new PuckStatus(110f, 0.3f, 25f, 1, 30, 90f, true),		//6-40
		new PuckStatus(150f, 0.1f, 30f, 1, 21, 100f, true),		//6-41 駒
		new PuckStatus(150f, 0.2f, 34f, 1, 136, 90f, true),		//6-42

		new PuckStatus(150f, 1.0f, 34f, 1, 136, 90f, true),		//6-43

		new PuckStatus(150f, 0.18f, 40f, 1, 96, 90f, true),		//6-44
		new PuckStatus(130f, 0.14f, 40f, 1, 80, 90f, true),		//6-45
		new PuckStatus(135f, 0.12f, 40f, 1, 61, 120f, true),		//6-46
		new PuckStatus(150f, 0.15f, 50f, 1, 0, 150.0f, true),		//6-47
		new PuckStatus(153f, 0.23f, 40f, 1, 146, 90f, true),		//6-48
		new PuckStatus(140f, 0.17f, 40f, 1, 83, 90f, true),		//6-49

		new PuckStatus(150f, 0.12f, 40f, 1, 86, 90f, true),		//6-50 
		new PuckStatus(150f, 0.15f, 40f, 1, 37, 90f, true),		//6-51 
		new PuckStatus(90f, 0.25f, 30f, 1, 5, 90f, true),		//6-52 
		new PuckStatus(150f, 0.18f, 35f, 1, 149, 90f, true),		//6-53 
		new PuckStatus(140f, 0.22f, 40f, 1, 71, 120f, true),		//6-54 
		new PuckStatus(140f, 0.22f, 40f, 1, 72, 120f, true),		//6-55 
		new PuckStatus(140f, 0.22f, 40f, 1, 73, 120f, true),		//6-56 
		new PuckStatus(160f, 0.33f, 50f, 1, 73, 120f, true),		//6-57 
		new PuckStatus(140f, 0.2f, 25f, 1, 57, 90f, true),		//6-58 

		new PuckStatus(250f, 0.1f, 50f, 1, 0, 150.0f, true),		//6-59
		new PuckStatus(150f, 0.2f, 50f, 1, 48, 130f, true),		//6-60
		new PuckStatus(150f, 0.2f, 50f, 1, 48, 130f, true),		//6-61

		new PuckStatus(150f, 0.13f, 40f, 1, 110, 90f, true),		//6-62
		new PuckStatus(140f, 0.32f, 40f, 1, 70, 120f, true),		//6-63
	};

	/// <summary>チャレンジデータ</summary>
	public static ChallengeData[] mChallengeData = new ChallengeData[] {
		new ChallengeData(
			_stockNum:		1, 
			_useEraserNo:	0, 
			_cameraPos:		CAMERA_Y_POS_TABLE[(int)CAMERA_Y_POS_TYPE.DESK_ONE], 
			_explanationJpn:"えんぴつを倒せ!", 
			_explanationEn:	"Knock over the pencil!", 
			_clearType:		(int)CLEAR_TYPE_TABLE.TARGET_FALL
		),			
	};


	public static readonly int CB_COLLABO_STAGE_NO = 147;

	/// <summary>
	/// Private, so code outside this class sees these values only as the plain ints stored in
	/// ChallengeData.mClearType.
	/// </summary>
	private enum CLEAR_TYPE_TABLE {
		OTHER = 0,				// 特別……基本的にOTHER以外を使ってください
		TARGET_IN = 1,			// ターゲットを内部に捉える
		TARGET_DESTROY = 2,		// ターゲットの対沿消滅
		TARGET_FALL = 3,		// ターゲットが落下する
		TARGET_FALL_OUT = 4,	// **未使用ターゲットを落ちるまで
		GET_POINT = 5,			// 獲得点数でのクリア
		TARGET_ROT = 6,			// 回転するターゲットをクリア
		ALL_DELETE = 7,			// 全消し
		BASKET_GATHER = 8,		// かごにものを集めて
		// 進化型
		SHOOT_EXHAUTIVELY = 9,	// 修正前:60秒以内指定数のパック排出で終了（ヒットは不問）
		ENEMY_DESTROY = 10,		// 相手のゲートを壊す[みんなでタワーにver] 対戦型の挑戦例
		TIME = 11,				// mTime
	}

	/// <summary>パーティステージでのクリア条件</summary>
	public enum ClearType {
		OTHER = 0,		// --------------------------------特別……基本的にOTHER以外を使ってください
		TARGET_DROP = 1,		// --------------------------指定ターゲットをすべて落とす
		TARGET_FALL = 2,		// --------------------------ターゲットの落下
		CONTACT_CHECK = 3,		// --------------------------一定の処理でタッチさせる
		ENEMY_DROP = 4,			// ---------------------------相手を落とす
		BATTLE_ROYAL = 5,		// --------------------------マルチバトルロイヤル
		TARGET_DROP_PB = 6,		// --------------------------全てのターゲットを落とす+PB記録
		TARGET_FALL_PB = 7,		// --------------------------ターゲットを落とす+PB記録
	}

	/// <summary>プレイタイプ</summary>
	public enum PlayType : int {
		STOCK,					//ストック制
		LIMIT_TIME,				//時間制限
		STOCK_AND_LIMIT_TIME	//ストックと時間制限
	}


	/// <summary>チャレンジデータ</summary>
	public struct ChallengeData {
		public int			mStockNum;				//ストック数
		public int			mUseEraserNo;			//挑戦ステージ開始時に使用する消しゴム番号
		/// <summary>
		/// Filled from CAMERA_Y_POS_TABLE inside mChallengeData's static initializer. This works
		/// because static field initializers run in textual order and the table is declared first;
		/// if the table were moved below, it would still be null at that point.
		/// </summary>
		public float		mCameraPos;				//カメラ位置
		public string		mExplanationJPN;		//概要説明(日本語)
		public string		mExplanationEN;			//概要説明(英語)
		/// <summary>
		/// The shown entry stores a value cast from CLEAR_TYPE_TABLE, whose numbering differs from
		/// the public ClearType enum (TARGET_FALL is 3 in one and 2 in the other), so the int must
		/// be read against the enum it was built from.
		/// </summary>
		public int			mClearType;

		public ChallengeData(int _stockNum, int _useEraserNo, float _cameraPos, string _explanationJpn, string _explanationEn, int _clearType) {
			mStockNum			= _stockNum;
			mUseEraserNo		= _useEraserNo;
			mCameraPos			= _cameraPos;
			mExplanationJPN		= _explanationJpn;
			mExplanationEN		= _explanationEn;
			mClearType			= _clearType;
		}
	}
	


	/// <summary>タグが目的のオブジェクトか判定する</summary>
	public static bool CheckTagTarget(GameObject _obj) {
		// Unity's overloaded == also treats a destroyed GameObject as null, so a destroyed object
		// returns false here instead of failing when .tag is read; the other tag checks use the
		// same guard.
		if (_obj == null) {
			return false;
		}
		return _obj.tag == TAG_TARGET;
	}

	/// <summary>タグが置いてあるオブジェクトか判定する</summary>
	public static bool CheckTagObject(GameObject _obj) {
		if (_obj == null) {
			return false;
		}
		return _obj.tag == TAG_OBJECT;
	}

	/// <summary>タグがプレイ箱オブジェクトか判定する</summary>
	public static bool CheckTagPlayer(GameObject _obj) {
		if (_obj == null) {
			return false;
		}
		return _obj.tag == TAG_PLAYER;
	}

	/// <summary>タグが敵箱オブジェクトか判定する</summary>
	public static bool CheckTagEnemy(GameObject _obj) {
		if (_obj == null) {
			return false;
		}
		return _obj.tag == TAG_ENEMY;
	}

	/// <summary>挑戦モードはアンロックされているか</summary>
	public static bool IsUnlockChallenge(ChallengeType _type, int _areaNo) {

		// _type does not enter the key, so every mode shares one unlock flag per area; a missing
		// key reads as 0, which means locked.
		string prefName = PREF_UNLOCK_CHALLENGE;
		return PlayerPrefs.GetInt(prefName + _areaNo, 0) == 1;
		
	}

	/// <summary>挑戦モードをアンロックする</summary>
	public static void UnlockChallenge(ChallengeType _type, int _areaNo) {
		
		string prefName = PREF_UNLOCK_CHALLENGE;
		// Writes 1, the only value IsUnlockChallenge treats as unlocked; Save then writes the
		// change to disk immediately.
		PlayerPrefs.SetInt(prefName + _areaNo, 1);
		PlayerPrefs.Save();
		
	}
	
	/// <summary>選択されているチャレンジエリア番号設定</summary>
	public static void SetSelectChallengeAreaNo(int _no) {
		selectChallengeAreaNo = _no;
	}
	
	/// <summary>選択されているチャレンジエリア番号取得</summary>
	public static int GetSelectChallengeAreaNo() {

		return selectChallengeAreaNo;
	}

	/// <summary>選択されているチャレンジ番号設定</summary>
	public static void SetSelectChallengeNo(int _no) {

		// Saved immediately so the selection survives a restart; GetSelectChallengeNo returns 0
		// when nothing has been stored.
		PlayerPrefs.SetInt(PREF_SELECT_CHALLENGE_NO, _no);
		PlayerPrefs.Save();
	}

	/// <summary>選択されているチャレンジ番号取得</summary>
	public static int GetSelectChallengeNo() {
		return PlayerPrefs.GetInt(PREF_SELECT_CHALLENGE_NO, 0);
	}

	/// <summary>モードをセット</summary>
	public static void SetChallengeType(ChallengeType _type) {
		challengeType = _type;
	}

	/// <summary>モード取得</summary>
	public static ChallengeType GetChallengeTye() {
		return challengeType;
	}

	/// <summary>モードチェック</summary>
	public static bool CheckChallengeType(ChallengeType _type) {
		if (challengeType == _type) {
			return true;
		}else{
			return false;
		}
	}

	/// <summary>クリアデータを書き込む</summary>
	public static void SetChallengeClearData(ChallengeType _type, int _areaNo, int _stageNo, bool _clear) {

		string prefName = PREF_CHALLENGE_CLEAR_DATA;
		// The key is base + area + "_" + stage; area 1 stage 4 gives
		// "PREF_CHALLENGE_CLEAR_DATA1_4". The underscore keeps area 1 stage 12 ("1_12") apart from
		// area 11 stage 2 ("11_2"). As with unlock flags, _type is not part of the key, so all
		// modes share the same clear flags.
		PlayerPrefs.SetInt(prefName + _areaNo + "_" + _stageNo, _clear == false ? 0 : 1);
		PlayerPrefs.Save();

	}

	/// <summary>クリアデータを取得する</summary>
	public static bool GetChallengeClearData(ChallengeType _type, int _areaNo, int _stageNo) {
		
		string prefName = PREF_CHALLENGE_CLEAR_DATA;
		// Only a stored 1 counts as cleared; an absent key reads as 0, so a stage that was never
		// written reports false.
		return PlayerPrefs.GetInt(prefName + _areaNo + "_" + _stageNo, 0) == 1;
		
	}

	/// <summary>ステージに使用するパックステータスを取得</summary>
	public static PuckStatus GetPuckStatusChallenge(int _no = -1) {

		// Indexes the table directly with no range check, so callers must always pass an index
		// from 0 to the table's last index; the default of -1 is not a valid array index.
		return mPuckStatusChallenge[_no];

	}

	/// <summary>消しゴムタイプ</summary>
	public enum EraserType  {
		NORMAL = 0,
		LEMON = 1,
		DONUT = 2,
		SOCCER_BALL = 3,
		HAMMER = 4,
		CAR = 5,
		CAKE = 6,
		GOLF_BALL = 7,
		RUGBY_BALL = 8,
		DUCK = 9,
		MACARON = 10,
		LEMON_SKEWER = 11,
		BASKET = 12,
		FROG = 13,
		MAGURO = 14,
		CHOCOLATE = 15,
		IKA = 16,
		LIME = 17,
		RABBIT = 18,
		DX_CAR_RED = 19,
		BASKET_BALL = 20,
		KNIGHT = 21,
		SOCCER_BALL_EX = 22,
		HEART = 23,
		RING = 24,
		FLOAT = 25,
		TIRAMISU = 26,
		WHITE_TIROL = 27,
		SPHINX = 28,
		LOVE_LETTER = 29,
		CHERRY = 30,
		DX_CAR_BLUE = 31,
		SAKURA_RICE_CAKE = 32,
		BEETLE = 33,
		BASE_BALL = 34,
		LOBO = 35,
		BOOK = 36,
		LADYBUG = 37,
		BORING = 38,
		BASKET_VER_TWO = 39,
		WORLD_SPIN_BALL = 40,
		TRICERATOPS = 41,
		HOMERUN = 42,
		FIRE_EXTINGUISHER = 43,
		SNAIL = 44,
		SCHOOL_BAG = 45,
		NORMAL_CUSTOM = 46,
		CB_SWORD = 47,
		TERU_BO = 48,
		WATER_MELON = 49,
		HISHI_MOCHI = 50,
		RAFT = 51,
		F1 = 52,
		HEAVY_KNIGHT = 53,
		PRINCESS = 54,
		DRAGON = 55,
		BIG_DRAGON = 56,
		WHITE_RABBIT = 57,
		POWER_NORMAL = 58,
		DX_CAR_YELLOW = 59,
		DX_CAR_GREEN = 60,
		STAG_BEETLE = 61,
		BLACK_KNIGHT = 62,
	}

	/// <summary>モードタイプ</summary>
	public enum ChallengeType {
		SINGLE = 0,
		PARTY_MODE_BATTLE = 1,
		PARTY_MODE_COOP = 2,
		/// <summary>
		/// The mode selects which prefab list and Resources folder Challenge_StageList uses. PARTY
		/// has no list there, so AreaNum reports 0 for it and GetAssetPath returns an empty string.
		/// </summary>
		PARTY = 3,	// ステージ管理側でのパーティー (対戦・協力の両方)
	}
}
