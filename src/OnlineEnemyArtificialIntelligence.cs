/*
 * Plans one launch of an enemy eraser across a desk as a velocity (mMoveVector) and a vertical
 * spin (mRotPower), which EraserShot applies to the enemy's rigidbody. EnemyAction resets the plan
 * and derives speed limits from the caller's speed and the AI type's row in mAiParameter. It then
 * runs a fixed chain of checks that probe the desk with downward raycasts and capsule casts; each
 * check may rewrite the shared action type, heading, power and target. One action method turns the
 * surviving choice into the two vectors. Random choices go through CheckProbability with per-type
 * weights, and scratch fields such as mAiCheckPos and mAiCheckHit are overwritten by many helpers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI制御クラス.
/// </summary>
public class OnlineEnemyArtificialIntelligence : MonoBehaviour 
{
	#region 構造体
	/// <summary>
	/// 消しゴムから机の側面までの距離構造体.
	/// </summary>
	private struct ERASER_TO_DESK_POS
	{
		/// <summary>
		/// 左側面.
		/// </summary>
		public float mDeskSideLengthLeft;
		/// <summary>
		/// 右側面.
		/// </summary>
		public float mDeskSideLengthRight;
		/// <summary>
		/// 上側面.
		/// </summary>
		public float mDeskSideLengthTop;
		/// <summary>
		/// 下側面.
		/// </summary>
		public float mDeskSideLengthBottom;
		
		/// <summary>
		/// 机の端考慮した距離.
		/// </summary>
		public Vector3 mDeskLength;
	}
	
	/// <summary>
	/// AIパラメータ構造体.
	/// </summary>
	public struct AI_PARAMETER
	{
		/// <summary>
		/// 力補正.
		/// </summary>
		public float mPowerCorrection;
		/// <summary>
		/// 質量補正.
		/// </summary>
		public float mMassCorrection;
		/// <summary>
		/// よわよわ攻撃優先度.
		/// </summary>
		public int mFrailAtkPer;
		/// <summary>
		/// 強い攻撃優先度.
		/// </summary>
		public int mPowerfulAtkPer;
		/// <summary>
		/// 遠距離回転攻撃実行優先度.
		/// </summary>
		public int mNotRotAtkPer;
		/// <summary>
		/// 強い回転を行う優先度.
		/// </summary>
		public int mPowerfulRotPer;
		/// <summary>
		/// フルパワー回転を行う優先度.
		/// </summary>
		public int mFullPowerRotPer;
		/// <summary>
		/// 近距離回転攻撃実行優先度.
		/// </summary>
		public int mNearRotAtkPer;

		/// <summary>
		/// 回避行動を行う優先度.
		/// </summary>
		public int mAvoidPer;
		/// <summary>
		/// 近づく行動を行う優先度.
		/// </summary>
		public int mApproachPer;
		/// <summary>
		/// 待機行動を行う優先度.
		/// </summary>
		public int mWaitPer;

		/// <summary>
		/// 軽いオブジェクトを無視する優先度.
		/// </summary>
		public int mNeglectLightObjPer;
		/// <summary>
		/// オブジェクトを無視する優先度.
		/// </summary>
		public int mNeglectObjPer;
		/// <summary>
		/// オブジェクトに近づく優先度.
		/// </summary>
		public int mApproachObjPer;
		/// <summary>
		/// オブジェクトから離れる優先度.
		/// </summary>
		public int mRecedeObjPer;

		/// <summary>
		/// 橋渡り回避しない優先度.
		/// </summary>
		public int mHoleAvoidCancel;
		
		/// <summary>
		/// Arguments are positional and map one-to-one onto the fields in declaration order, so
		/// each row of mAiParameter must list its sixteen values in this order; every integer is a
		/// percentage read by CheckProbability, where 0 never fires and 100 always does.
		/// </summary>
		public AI_PARAMETER(float _powerCorrection, float _massCorrection, int _frailAtkPer, int _powerfulAtkPer, int _notRotAtkPer, int _powerfulRotPer, int _fullPowerRotPer, int _nearRotAtkPer,
		                    int _avoidPer, int _approachPer, int _waitPer, int _neglectLightObjPer, int _neglectObjPer, int _approachObjPer, int _recedeObjPer, int _holeAvoidCancel)
		{
			mPowerCorrection = _powerCorrection;
			mMassCorrection = _massCorrection;
			mFrailAtkPer = _frailAtkPer;
			mPowerfulAtkPer = _powerfulAtkPer;
			mNotRotAtkPer = _notRotAtkPer;
			mPowerfulRotPer = _powerfulRotPer;
			mFullPowerRotPer = _fullPowerRotPer;
			mNearRotAtkPer = _nearRotAtkPer;
			mAvoidPer = _avoidPer;
			mApproachPer = _approachPer;
			mWaitPer = _waitPer;
			mNeglectLightObjPer = _neglectLightObjPer;
			mNeglectObjPer = _neglectObjPer;
			mApproachObjPer = _approachObjPer;
			mRecedeObjPer = _recedeObjPer;
			mHoleAvoidCancel = _holeAvoidCancel;
		}
	};
	
	/// <summary>
	/// ギズモーモ描画データ構造体.
	/// </summary>
	private struct GIZMO_DATA
	{
		/// <summary>
		/// 座標.
		/// </summary>
		public Vector3 pos;
		/// <summary>
		/// ライン用２つ座標.
		/// </summary>
		public Vector3 pos2;
		/// <summary>
		/// 色.
		/// </summary>
		public Color color;
		/// <summary>
		/// ギズモーモ描画形式.
		/// </summary>
		public GIZMO_TYPE type;

		/// <summary>
		/// Point-shaped gizmo: pos2 is set equal to pos so every field has a defined value even
		/// though only lines use it.
		/// </summary>
		public GIZMO_DATA(Vector3 _pos, Color _color, GIZMO_TYPE _type)
		{
			pos = _pos;
			pos2 = _pos;
			color = _color;
			type = _type;
		}
		
		/// <summary>
		/// Line gizmo from pos to pos2, always white and typed LINE.
		/// </summary>
		public GIZMO_DATA(Vector3 _pos, Vector3 _pos2)
		{
			pos = _pos;
			pos2 = _pos2;
			color = Color.white;
			type = GIZMO_TYPE.LINE;
		}
	};
	#endregion

	#region ビットフラグ
	/// <summary>
	/// AI思考行動タイプ.
	/// </summary>
	public enum AI_TYPE
	{
		/// <summary>
		/// 通常.
		/// </summary>
		NORMAL = 0,
		/// <summary>
		/// 攻撃的.
		/// </summary>
		ATTACk,
		/// <summary>
		/// 回転.
		/// </summary>
		ROTATION,
		/// <summary>
		/// 逃げる.
		/// </summary>
		FLEE,
		/// <summary>
		/// 守備的.
		/// </summary>
		DEFENCE,
		/// <summary>
		/// オブジェクトを使う.
		/// </summary>
		OBJECT_USE,
		/// <summary>
		/// 見る.
		/// </summary>
		WAIT_SEE,
		
		/// <summary>
		/// MAX equals the number of real types (7) and matches the seven rows of mAiParameter,
		/// which is indexed by (int)AI_TYPE, so passing MAX as a type would index past the table.
		/// </summary>
		MAX,
	};
	
	/// <summary>
	/// 消しゴム行動タイプ.
	/// </summary>
	private enum ACTION_TYPE
	{
		/// <summary>
		/// 通常攻撃.
		/// </summary>
		NORMAL_ATTTACK = 0,
		/// <summary>
		/// 回転攻撃.
		/// </summary>
		ROT_ATTTACK,
		/// <summary>
		/// 落下回避.
		/// </summary>
		HOLE_AVOID,
		/// <summary>
		/// 中心待機.
		/// </summary>
		CENTER_AVOID,
		/// <summary>
		/// 障害物を避ける.
		/// </summary>
		OBSTACLE_AVOID,
		/// <summary>
		/// 通常行動.
		/// </summary>
		NORMAL_ACTION,
	};
		
	/// <summary>
	/// 方向タイプ.
	/// </summary>
	private enum DIR_TYPE
	{
		/// <summary>
		/// 縦方向.
		/// </summary>
		VERTICAL = 0,
		/// <summary>
		/// 横方向.
		/// </summary>
		HORIZONTAL,
	}
	
	/// <summary>
	/// ギズモーモ描画形式.
	/// </summary>
	public enum GIZMO_TYPE
	{
		/// <summary>
		/// 球.
		/// </summary>
		WIRE_SPHERE = 0,
		/// <summary>
		/// 立方体.
		/// </summary>
		WIRE_CUBE,
		/// <summary>
		/// ライン.
		/// </summary>
		LINE,
	};
	
	/// <summary>
	/// 敵の周囲の落下フラグ.
	/// </summary>
	[System.Flags]
	private enum ENEMY_NEARBY_HOLE
	{
		/// <summary>
		/// 安全.
		/// </summary>
		SAFETY = 0,
		/// <summary>
		/// 後ろ.
		/// </summary>
		BACK_HOLE = 1,
		/// <summary>
		/// 右.
		/// </summary>
		RIGHT_HOLE = 1 << 1,
		/// <summary>
		/// 前.
		/// </summary>
		FRONT_HOLE = 1 << 2,
		/// <summary>
		/// 左.
		/// </summary>
		LEFT_HOLE = 1 << 3,
	}
	
	/// <summary>
	/// 敵の机上の位置フラグ.
	/// </summary>
	[System.Flags]
	private enum ENEMY_POSITION_TYPE
	{
		/// <summary>
		/// 上.
		/// </summary>
		TOP = 1,
		/// <summary>
		/// 下.
		/// </summary>
		BOTTOM = 1 << 1,
		/// <summary>
		/// 左.
		/// </summary>
		LEFT = 1 << 2,
		/// <summary>
		/// 右.
		/// </summary>
		RIGHT = 1 << 3,
	}
	
	/// <summary>
	/// 障害物避ける種類.
	/// </summary>
	private enum NEGLECT_OBSTACLE_TYPE
	{
		/// <summary>
		/// なし.
		/// </summary>
		ALL = 0,
		/// <summary>
		/// えんぴつ.
		/// </summary>
		PENCIL,
	}
	
	/// <summary>
	/// プレイヤーの周囲の落下フラグ.
	/// </summary>
	[System.Flags]
	private enum PLAYER_NEARBY_HOLE
	{
		/// <summary>
		/// 安全.
		/// </summary>
		SAFETY = 0,
		/// <summary>
		/// 後ろ.
		/// </summary>
		BACK_HOLE = 1,
		/// <summary>
		/// 右.
		/// </summary>
		RIGHT_HOLE = 1 << 1,
		/// <summary>
		/// 前.
		/// </summary>
		FRONT_HOLE = 1 << 2,
		/// <summary>
		/// 左.
		/// </summary>
		LEFT_HOLE = 1 << 3,
	}
	
	/// <summary>
	/// プレイヤーの机上の位置フラグ.
	/// </summary>
	[System.Flags]
	private enum PLAYER_POSITION_TYPE
	{
		/// <summary>
		/// 上.
		/// </summary>
		TOP = 1,
		/// <summary>
		/// 下.
		/// </summary>
		BOTTOM = 1 << 1,
		/// <summary>
		/// 左.
		/// </summary>
		LEFT = 1 << 2,
		/// <summary>
		/// 右.
		/// </summary>
		RIGHT = 1 << 3,
	}
	#endregion
	
	#region 定数
	/// <summary>
	/// AIパラメータ.
	/// </summary>
	private AI_PARAMETER[] mAiParameter =
	{
		new AI_PARAMETER( POWER_CORRECTION_VALUE[3], MASS_CORRECTION_VALUE[2], 0, 20, 5, 10, 10, 80,  20, 0, 20, 100, 10, 10, 10, 10 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[4], MASS_CORRECTION_VALUE[1], 0, 80, 5, 80, 50, 80,  10, 0, 20, 100, 30, 10, 10, 10 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[3], MASS_CORRECTION_VALUE[2], 70, 0, 0, 100, 80, 100, 20, 0, 50, 100, 10, 50, 10, 30 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[2], MASS_CORRECTION_VALUE[3], 0, 20, 5, 10, 10, 80,  80,  0, 40, 100, 10, 10, 10, 10 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[1], MASS_CORRECTION_VALUE[4], 20, 0, 5, 10, 10, 80,  30, 10, 100, 100, 10, 30, 10, 10 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[4], MASS_CORRECTION_VALUE[1], 0, 80, 5, 70, 70, 90, 10, 20, 30, 30, 30, 80, 5, 0 ),
		new AI_PARAMETER( POWER_CORRECTION_VALUE[1], MASS_CORRECTION_VALUE[4], 0, 10, 5, 10, 10, 100,  20, 70, 70, 70, 30, 70, 0, 50 ),
	};
	
	/// <summary>
	/// 敵レイヤー.
	/// </summary>
	public int ENEMY_LAYER = 23;
	/// <summary>
	/// ぶつかる時の当たり判定調整.
	/// </summary>
	private float AI_ROT_MAG_UP = 2f;
	/// <summary>
	/// やわらか攻撃時の力調整.
	/// </summary>
	private float AI_SHOT_MAG_DOWN = 0.75f;
	/// <summary>
	/// つよ攻撃時の力調整.
	/// </summary>
	private float AI_SHOT_MAG_UP = 1.5f;
	/// <summary>
	/// 近づく行動の距離割合.
	/// </summary>
	private readonly float APPROACH_DISTANCE_RATIO = 0.3f;
	/// <summary>
	/// 避ける行動の距離割合.
	/// </summary>
	private readonly float AVOID_LENGTH_MAG = 0.5f;
	/// <summary>
	/// 近い接触時の注視距離.
	/// </summary>
	private readonly float CHECK_SHORT_DISTANCE = 0.5f;
	/// <summary>
	/// 中心行動する確率.
	/// </summary>
	private readonly int CENTER_AVOID_PER = 30;
	/// <summary>
	/// 障害物を避ける距離.
	/// </summary>
	private readonly float OBSTACLE_AVOID_DISTANCE = 0.5f;
	/// <summary>
	/// 射程範囲.
	/// </summary>
	private readonly float EFFECTIVE_RANGE = 2f;
	/// <summary>
	/// 待機行動する距離.
	/// </summary>
	private readonly float WAIT_ACTION_DISTANVE = 3f;
	/// <summary>
	/// 近づく行動する距離.
	/// </summary>
	private readonly float APPROACH_ACTION_DISTANVE = 4f;
	/// <summary>
	/// 軽い物体質量基準.
	/// </summary>
	private readonly float BOADER_LIGHT_OBJ_MASS = 0.1f;
	/// <summary>
	/// 質量補正のモデルの中央値.
	/// </summary>
	private readonly float BOADER_CORRECTION_MASS = 0.1f;
	/// <summary>
	/// 質量補正のモデルの最高値.
	/// </summary>
	private readonly float MASS_CORRECTION_TOPLINE = 0.85f;
	/// <summary>
	/// ８方向の精度.
	/// </summary>
	private float TARGET_DIR_TILT = 0.043633234f;
	/// <summary>
	/// レイチェック精度.
	/// </summary>
	private readonly float CHECK_PRECISION = 0.025f;
	/// <summary>
	/// 移動速度微調整.
	/// </summary>
	private readonly float SPEED_ADJUST = 3f;
	/// <summary>
	/// 回転速度微調整.
	/// </summary>
	private readonly float ROT_ADJUST = 1f;
	/// <summary>
	/// 机サイドの判定距離.
	/// </summary>
	private readonly float DESK_SIDE_RANGE = 2f;
	/// <summary>
	/// 机サイドの割合.
	/// </summary>
	private readonly float DESK_SIDE_RATIO = 0.2f;
	/// <summary>
	/// 橋探索の距離.
	/// </summary>
	private readonly float BRIDGE_CHECK_RANGE = 5f;
	/// <summary>
	/// 障害物無視に必要な長さ.
	/// </summary>
	private readonly float OBSTACLE_NEED_LENGTH = 1f;
	/// <summary>
	/// 机下レイの距離.
	/// </summary>
	private readonly float DOWN_CHECK = 1.5f;
	
	/// <summary>
	/// Static because the instance field initializer of mAiParameter reads it, and C# field
	/// initializers may not read instance fields; EnemyAction multiplies the caller's speed by the
	/// chosen entry, so entry 4 (1.5) raises MAX_SPEED by half over MAX_SPEED_DEF.
	/// </summary>
	private static readonly float[] POWER_CORRECTION_VALUE =
	{
		0.8f, 0.9f, 1f, 1.25f, 1.5f
	};
	/// <summary>
	/// Static for the same reason as POWER_CORRECTION_VALUE; in this class the chosen entry is
	/// handed out only through GetMassCorrection.
	/// </summary>
	private static readonly float[] MASS_CORRECTION_VALUE =
	{
		0.75f, 0.8f, 1f, 1.25f, 1.4f
	};
	#endregion
	
	#region メンバ
	#region 参照
	/// <summary>
	/// 敵.
	/// </summary>
	private GameObject mEnemy;
	/// <summary>
	/// プレイヤー.
	/// </summary>
	private GameObject mPlayer;
	#endregion
	
	/// <summary>
	/// AI思考行動タイプ.
	/// </summary>
	private AI_TYPE mAiType = AI_TYPE.NORMAL;
	/// <summary>
	/// ターゲット座標.
	/// </summary>
	private Vector3 mTargetPos;

	/// <summary>
	/// プレイヤーまでの距離.
	/// </summary>
	private float mPlayerLength;
	
	/// <summary>
	/// AI確認レイ.
	/// </summary>
	private RaycastHit mAiCheckHit;
	/// <summary>
	/// AI確認座標配列.
	/// </summary>
	private Vector3[] mAiCheckPos = new Vector3[2];
	
	/// <summary>
	/// 消しゴム行動タイプ.
	/// </summary>
	private ACTION_TYPE mActionType = ACTION_TYPE.NORMAL_ATTTACK;

	/// <summary>
	/// 射出方向.
	/// </summary>
	private Vector3 mMoveDir;
	/// <summary>
	/// 射出パワー.
	/// </summary>
	private float mMovePower;
	/// <summary>
	/// 射出ベクトル.
	/// </summary>
	private Vector3 mMoveVector;
	/// <summary>
	/// 回転パワー.
	/// </summary>
	private Vector3 mRotPower;
	
	/// <summary>
	/// 探索範囲.
	/// </summary>
	private Vector3 mLoadCheckRange;
	/// <summary>
	/// 方向を確認.
	/// </summary>
	private DIR_TYPE mBridgeType;
	/// <summary>
	/// 落下地点.
	/// </summary>
	private Vector3 mHolePos;
	/// <summary>
	/// 橋位置.
	/// </summary>
	private Vector3 mBridgePos;
	/// <summary>
	/// 橋探索成功フラグ.
	/// </summary>
	private bool mBridgeDetectionFlg = false;
	/// <summary>
	/// 再試行チェック.
	/// </summary>
	private bool mRetryCheckFlg = false;
	/// <summary>
	/// チェックループ数.
	/// </summary>
	private int mLoopCnt = 0;

	/// <summary>
	/// 射出制限.
	/// </summary>
	private float MAX_SPEED;
	/// <summary>
	/// 射出制限.
	/// </summary>
	private float MIN_SPEED;
	/// <summary>
	/// 射出制限.
	/// </summary>
	private float MAX_SPEED_DEF;
	/// <summary>
	/// それぞれの回転最大値.
	/// </summary>
	private float ROT_POWER;
	
	/// <summary>
	/// プレイヤーの周囲の落下フラグ.
	/// </summary>
	private PLAYER_NEARBY_HOLE mPlayerNearbyHole = PLAYER_NEARBY_HOLE.SAFETY;
	/// <summary>
	/// 消しゴムから机の側面までの距離構造体.
	/// </summary>
	private ERASER_TO_DESK_POS mEnemyGetOnDeskData = new ERASER_TO_DESK_POS();
	/// <summary>
	/// プレイヤーから机の側面までの距離構造体.
	/// </summary>
	private ERASER_TO_DESK_POS mPlayerGetOnDeskData = new ERASER_TO_DESK_POS();
	/// <summary>
	/// 避ける障害物オブジェ.
	/// </summary>
	private GameObject mObstacleObj;
	/// <summary>
	/// 障害物衝突ポイント.
	/// </summary>
	private Vector3 mObstacleCrashPos;
	/// <summary>
	/// プレイヤーポジション.
	/// </summary>
	private PLAYER_POSITION_TYPE mPlayerPositionType;
	/// <summary>
	/// 消しゴムポジション.
	/// </summary>
	private ENEMY_POSITION_TYPE mEnemyPositionType;
	/// <summary>
	/// 敵の周囲の落下フラグ.
	/// </summary>
	private ENEMY_NEARBY_HOLE mEnemyNearbyHole = ENEMY_NEARBY_HOLE.SAFETY;
	/// <summary>
	/// レイヤーのバックアップ.
	/// </summary>
	private int mBackUpLayerEnemy;
	/// <summary>
	/// レイヤーのバックアップ.
	/// </summary>
	private int mBackUpLayerPlayer;
	/// <summary>
	/// 射出したかフラグ.
	/// </summary>
	private bool mShotFlg = false;
	
	/// <summary>
	/// リフレクションのチェック座標列（デバグ用）.
	/// </summary>
	private List<GIZMO_DATA> mGizmoPos = new List<GIZMO_DATA>();

	/// <summary>
	/// ループ回数（デバグ用）.
	/// </summary>
	private int[] mDebaguLoopCnt = new int[20];
	#endregion

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Starting limits; the first EnemyAction call replaces all three from the caller's speed,
		// so these matter only to getters or shots used before that call.
		MAX_SPEED = 8.823529f;
		MIN_SPEED = 3f;
		MAX_SPEED_DEF = 8.823529f;
	}

	/// <summary>
	/// 敵AIのアクション.
	/// </summary>
	/// <param name="_enemy">敵</param>
	/// <param name="_player">プレイヤー</param>
	public void EnemyAction(GameObject _enemy, GameObject _player, float _speed, float _rot, bool _useSkill = false, AI_TYPE _aiType = AI_TYPE.NORMAL)
	{
		// Cleared first so IsShotFlg reports false until EraserShot runs for this new plan.
		mShotFlg = false;
		
		// Debug markers from the previous plan are discarded.
		mGizmoPos.Clear ();
		
		mEnemy = _enemy;
		// The enemy is deactivated for the planning pass, which takes its colliders out of physics
		// queries so the raycasts below do not hit the enemy itself; it is switched back on at the
		// end of this method.
		mEnemy.SetActive (false);
		ROT_POWER = _rot;

		mAiType = _aiType;
		mPlayer = _player;
		// Saved because ObstacleAvoid moves the player onto ENEMY_LAYER during its casts and
		// restores the layer from this copy.
		mBackUpLayerPlayer = mPlayer.layer;
		mTargetPos = mPlayer.transform.position;
		// Every plan starts as a normal attack with no hole flags; the hole checks only add bits
		// with |=, so this reset keeps flags from the previous call out.
		mActionType = ACTION_TYPE.NORMAL_ATTTACK;
		mPlayerNearbyHole = PLAYER_NEARBY_HOLE.SAFETY;
		mEnemyNearbyHole = ENEMY_NEARBY_HOLE.SAFETY;

		// Example: _speed 150 with a power correction of 1.25 gives MAX_SPEED_DEF 150/17 ≈ 8.82,
		// MAX_SPEED 187.5/17 ≈ 11.03 and MIN_SPEED 187.5/50 = 3.75, so the corrected maximum can
		// exceed the reference one.
		MAX_SPEED_DEF = _speed / 17;
		_speed *= mAiParameter [(int)mAiType].mPowerCorrection;
		MAX_SPEED = _speed / 17;
		MIN_SPEED = _speed / 50;

		// Power starts at the full limit and the heading points straight at the player; the checks
		// below may replace either.
		mMovePower = MAX_SPEED;
		mMoveDir = Vector3.Normalize( mTargetPos - mEnemy.transform.position );
		mPlayerLength = CalcManager.Length (mEnemy.transform.position, mTargetPos);
		
		// Order matters: the hole flags must be filled before AvoidAction, CheckCenterAvoid and
		// the action methods read them. The bridge decision comes before the checks that act only
		// while the type is still NORMAL_ATTTACK. AvoidAction ignores the current type, so it can
		// override a bridge or centre choice made above it.
		CheckPlayerNearbyHole ();
		CheckEnemyNearbyHole ();
		HoleDetection ();
		DontCrossBridge ();
		AvoidAction ();
		CheckNearPlayer ();
		CheckBackDeskWhen (_useSkill);
		CheckTravelingDirectionObject ();
		CheckCenterAvoid ();
		// The parameterless overload runs last among the checks and can still reset mMovePower to
		// the distance to the desk edge when neither side of the player has floor.
		CheckBackDeskWhen ();
		// Exactly one action method turns the final type, heading and power into mMoveVector and
		// mRotPower.
		switch (mActionType)
		{
		case ACTION_TYPE.NORMAL_ATTTACK:
			NormalAttack ( mMoveDir, mMovePower );
			break;
		case ACTION_TYPE.ROT_ATTTACK:
			RotAttack ( mMoveDir, mMovePower );
			break;
		case ACTION_TYPE.HOLE_AVOID:
			GoBridge ( mMoveDir, mMovePower );
			break;
		case ACTION_TYPE.CENTER_AVOID:
			CenterAvoid ( mMoveDir, mMovePower );
			break;
		case ACTION_TYPE.OBSTACLE_AVOID:
			ObstacleAvoid ( mMoveDir, mMovePower );
			break;
		case ACTION_TYPE.NORMAL_ACTION:
			NormalAction ( mMoveDir, mMovePower );
			break;
		}
		
		// Restores the enemy switched off at the start so its collider takes part in physics
		// again.
		mEnemy.SetActive (true);
	}
	
	/// <summary>
	/// 移動する方向を取得.
	/// </summary>
	/// <returns>移動方向</returns>
	public Vector3 GetMoveDir()
	{
		// Normalized copy of the planned velocity, so it can differ from mMoveDir when an action
		// rotated or reversed the vector; a zero vector stays zero.
		return mMoveVector.normalized;
	}
	/// <summary>
	/// 移動する力化を取得（割合）.
	/// </summary>
	/// <returns>移動パワー</returns>
	public float GetMovePowerRatio()
	{
		// Divides by the uncorrected limit, so with a power correction above 1 the ratio can
		// exceed 1: a full-power shot with correction 1.5 gives 1.5.
		return mMoveVector.magnitude / MAX_SPEED_DEF;
	}
	
	/// <summary>
	/// 移動する力を取得.
	/// </summary>
	/// <returns>移動パワー</returns>
	public float GetMovePower()
	{
		return mMoveVector.magnitude;
	}
	
	/// <summary>
	/// 最大林を取得.
	/// </summary>
	/// <returns>移動パワー</returns>
	public float GetMaxSpeed()
	{
		return MAX_SPEED;
	}
	
	/// <summary>
	/// 最大林を取得.
	/// </summary>
	/// <returns>移動パワー</returns>
	public float GetMaxSpeedDef()
	{
		return MAX_SPEED_DEF;
	}
	
	/// <summary>
	/// 消しゴム射出.
	/// </summary>
	public void EraserShot()
	{
		// Does nothing before the first EnemyAction call, since mEnemy is set there; afterwards it
		// applies the last plan unchanged, so calling it twice fires the same shot twice.
		if (mEnemy != null)
		{
			// Velocity and spin are assigned rather than added as forces, replacing whatever
			// motion the enemy had.
			mEnemy.rigidbody.velocity = mMoveVector;
			mShotFlg = true;
			mEnemy.rigidbody.angularVelocity = mRotPower;
		}
	}

	/// <summary>
	/// 通常攻撃の行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	/// <param name="_power">力</param>
	private void NormalAttack( Vector3 _dir, float _power )
	{
		// Power is picked by the first case that holds. If the enemy has hole flags but none in
		// front, it uses full MAX_SPEED; if there is a hole behind the player, power for the exact
		// distance. A player at least 3 away and safe gives MIN_SPEED on a wait roll; at least 4
		// away gives 30% of the distance on an approach roll. Otherwise a weak (×0.75) or strong
		// (×1.5, capped) roll applies, or the incoming power stands.
		if (mEnemyNearbyHole != ENEMY_NEARBY_HOLE.SAFETY && CheckEnemyNearbyHole( mEnemyNearbyHole, ENEMY_NEARBY_HOLE.FRONT_HOLE ) == false)
		{
			_power = MAX_SPEED;
		}
		else if ( CheckPlayerNearbyHole( mPlayerNearbyHole, PLAYER_NEARBY_HOLE.BACK_HOLE ) )
		{
			// Example: target 2 away with MIN_SPEED 3 gives 3 + 2 × 3 = 9, capped at MAX_SPEED.
			SetMovePower (ref _power, CalcManager.Length (mTargetPos, mEnemy.transform.position));
		}
		else if(CalcManager.Length (mTargetPos, mEnemy.transform.position) >= WAIT_ACTION_DISTANVE
			&& CheckProbability( mAiParameter[(int)mAiType].mWaitPer ) && mPlayerNearbyHole == PLAYER_NEARBY_HOLE.SAFETY)
		{
			// A distance of zero still yields MIN_SPEED, not a standstill.
			SetMovePower (ref _power, 0f);
		}
		else if (CalcManager.Length (mTargetPos, mEnemy.transform.position) >= APPROACH_ACTION_DISTANVE
			&& CheckProbability( mAiParameter[(int)mAiType].mApproachPer ))
		{
			// Example: 5 away with MIN_SPEED 3 gives 3 + 5 × 0.3 × 3 = 7.5.
			SetMovePower (ref _power, (CalcManager.Length (mTargetPos, mEnemy.transform.position) * APPROACH_DISTANCE_RATIO));
		}
		else if (CheckProbability(mAiParameter[(int)mAiType].mFrailAtkPer))
		{
			// 弱く射出.
			SetMovePowerMag (ref _power, AI_SHOT_MAG_DOWN);
		}
		else if (CheckProbability(mAiParameter[(int)mAiType].mPowerfulAtkPer))
		{
			// 強く射出.
			SetMovePowerMag (ref _power, AI_SHOT_MAG_UP);
		}

		// 方向調整.
		Vector3 vec = _dir = _dir * _power;
		// The scaled vector is turned about the vertical axis in the XZ plane; _dir keeps the
		// unturned copy because both new components need the old x and z. A RIGHT_HOLE without
		// BACK_HOLE tilts by -TARGET_DIR_TILT/4 (about -0.6°) and a LEFT_HOLE by the same amount
		// positive. Otherwise a random angle within ±TARGET_DIR_TILT (about ±2.5°) scatters the
		// shot.
		if ((mPlayerNearbyHole & PLAYER_NEARBY_HOLE.RIGHT_HOLE) != 0 && (mPlayerNearbyHole & PLAYER_NEARBY_HOLE.BACK_HOLE) == 0)
		{
			// The angle goes through CalcManager's shared scratch float, so it is read only within
			// the next two lines before anything else can overwrite it.
			CalcManager.mCalcFloat = -TARGET_DIR_TILT * 0.25f;
			vec.x = _dir.x * Mathf.Cos (CalcManager.mCalcFloat) - _dir.z * Mathf.Sin (CalcManager.mCalcFloat);
			vec.z = _dir.x * Mathf.Sin (CalcManager.mCalcFloat) + _dir.z * Mathf.Cos (CalcManager.mCalcFloat);
		}
		else if ((mPlayerNearbyHole & PLAYER_NEARBY_HOLE.LEFT_HOLE) != 0 && (mPlayerNearbyHole & PLAYER_NEARBY_HOLE.BACK_HOLE) == 0)
		{
			CalcManager.mCalcFloat = TARGET_DIR_TILT * 0.25f;
			vec.x = _dir.x * Mathf.Cos (CalcManager.mCalcFloat) - _dir.z * Mathf.Sin (CalcManager.mCalcFloat);
			vec.z = _dir.x * Mathf.Sin (CalcManager.mCalcFloat) + _dir.z * Mathf.Cos (CalcManager.mCalcFloat);
		}
		else
		{
			CalcManager.mCalcFloat = Random.Range(-TARGET_DIR_TILT, TARGET_DIR_TILT);
			vec.x = _dir.x * Mathf.Cos (CalcManager.mCalcFloat) - _dir.z * Mathf.Sin (CalcManager.mCalcFloat);
			vec.z = _dir.x * Mathf.Sin (CalcManager.mCalcFloat) + _dir.z * Mathf.Cos (CalcManager.mCalcFloat);
		}
		// Height is cleared so the shot stays flat on the desk.
		vec.y = 0f;
		
		mMoveVector = vec;
		// Spin is dropped only when the enemy has no hole around it and the mNotRotAtkPer roll
		// succeeds; any hole flag forces a spun shot.
		if (mEnemyNearbyHole == ENEMY_NEARBY_HOLE.SAFETY && CheckProbability(mAiParameter[(int)mAiType].mNotRotAtkPer))
		{
			mRotPower = CalcManager.mVector3Zero;
		}
		else
		{
			AddGizmoPos (mTargetPos, Color.red, GIZMO_TYPE.WIRE_CUBE);
			// EraserRotation receives the final tilted vector, and its magnitude feeds the spin
			// amount.
			EraserRotation ( vec );
		}
	}
	
	/// <summary>
	/// 回転攻撃の行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	private void RotAttack( Vector3 _dir, float _power )
	{
		// Power is always set from the distance to the player here, replacing any power chosen by
		// the checks.
		SetMovePower (ref _power, CalcManager.Length (mTargetPos, mEnemy.transform.position));

		// 方向調整.
		Vector3 vec = _dir = _dir * _power;
		// Same tilt rule as NormalAttack but with a fifth of TARGET_DIR_TILT and no random spread,
		// so a safe player gets a straight shot.
		if ((mPlayerNearbyHole & PLAYER_NEARBY_HOLE.RIGHT_HOLE) != 0 && (mPlayerNearbyHole & PLAYER_NEARBY_HOLE.BACK_HOLE) == 0)
		{
			CalcManager.mCalcFloat = -TARGET_DIR_TILT * 0.2f;
			vec.x = _dir.x * Mathf.Cos (CalcManager.mCalcFloat) - _dir.z * Mathf.Sin (CalcManager.mCalcFloat);
			vec.z = _dir.x * Mathf.Sin (CalcManager.mCalcFloat) + _dir.z * Mathf.Cos (CalcManager.mCalcFloat);
		}
		else if ((mPlayerNearbyHole & PLAYER_NEARBY_HOLE.LEFT_HOLE) != 0 && (mPlayerNearbyHole & PLAYER_NEARBY_HOLE.BACK_HOLE) == 0)
		{
			CalcManager.mCalcFloat = TARGET_DIR_TILT * 0.2f;
			vec.x = _dir.x * Mathf.Cos (CalcManager.mCalcFloat) - _dir.z * Mathf.Sin (CalcManager.mCalcFloat);
			vec.z = _dir.x * Mathf.Sin (CalcManager.mCalcFloat) + _dir.z * Mathf.Cos (CalcManager.mCalcFloat);
		}
		vec.y = 0f;
		
		mMoveVector = vec;
		
		// The vector is scaled by MAX_SPEED again before the spin calculation; once that magnitude
		// reaches 0.5, EraserRotation's formula passes ROT_POWER and is capped to it.
		EraserRotation ( vec * MAX_SPEED * ROT_ADJUST );
	}
	
	/// <summary>
	/// 橋を渡る行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	private void GoBridge( Vector3 _dir, float _power )
	{
		// mMoveDir and mMovePower were aimed at the bridge and capped at half MAX_SPEED by
		// HoleDetection, and no later check touches them while the type stays HOLE_AVOID; the
		// crossing is not spun.
		_dir *= _power;
		mMoveVector = _dir;
		mRotPower = CalcManager.mVector3Zero;
	}
	
	/// <summary>
	/// 中央行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	private void CenterAvoid( Vector3 _dir, float _power )
	{
		// The destination is the object found straight below the enemy, or this component's own
		// position when the ray finds nothing or finds the enemy itself.
		if (Physics.Raycast (mEnemy.transform.position, Vector3.down, out mAiCheckHit, DOWN_CHECK, ENEMY_LAYER))
		{
			if(mEnemy.gameObject == mAiCheckHit.transform.gameObject)
			{
				CalcManager.mCalcVector3 = transform.position;
			}
			else
			{
				CalcManager.mCalcVector3 = mAiCheckHit.transform.position;
			}
		}
		else
		{
			CalcManager.mCalcVector3 = transform.position;
		}
		// Matching the enemy's height keeps the new heading horizontal.
		CalcManager.mCalcVector3.y = mEnemy.transform.position.y;
		
		AddGizmoPos (CalcManager.mCalcVector3, Color.green, GIZMO_TYPE.WIRE_CUBE);
		// mMoveDir is replaced, so the shot follows this new heading instead of the line to the
		// player.
		mMoveDir = Vector3.Normalize (CalcManager.mCalcVector3 - mEnemy.transform.position);
		
		// A blocked path gets power for the full distance to the desk edge along the heading, a
		// clear one for a quarter of it (edge 4 away, MIN_SPEED 3: 3 + 1 × 3 = 6).
		// CheckTravelingDirObj switches the enemy back on before returning, so the enemy is active
		// for the second cast and the rest of this plan.
		if(CheckTravelingDirObj (mEnemy.transform, CalcManager.mCalcVector3)
			|| Physics.Raycast(mEnemy.transform.position, mMoveDir, out mAiCheckHit, CalcManager.Length (CalcManager.mCalcVector3, mEnemy.transform.position), ENEMY_LAYER))
		{
			SetMovePower (ref _power, DeskSideLength (mEnemy.transform.position, mMoveDir));
			AddGizmoPos (mAiCheckHit.point, Color.red, GIZMO_TYPE.WIRE_SPHERE);
		}
		else
		{
			SetMovePower (ref _power, DeskSideLength (mEnemy.transform.position, mMoveDir) * 0.25f);
		}
		
		mMoveVector = mMoveDir * _power;
		mRotPower = CalcManager.mVector3Zero;
	}
	
	/// <summary>
	/// 障害物を避ける行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	/// <param name="_power">力</param>
	private void ObstacleAvoid( Vector3 _dir, float _power )
	{
		// Requires mObstacleObj, which CheckTravelingDirectionObject stores together with choosing
		// OBSTACLE_AVOID.
		mRotPower = CalcManager.mVector3Zero;
		
		// Fills mEnemyPositionType relative to the travel heading; its RIGHT bit picks which way
		// the search ray turns, and it is flipped after each pass.
		CalcPosOnDesk (_dir);
		
		Vector3 vec = _dir;
		Vector3 vecDef = _dir;
		// 回避ベクトルを求める.
		SetMovePower (ref _power, CalcManager.Length (mObstacleObj.transform.position, mEnemy.transform.position));
		
		// At most two passes: the outer loop repeats only while the last pass asked for a retry
		// and fewer than two passes have run.
		mLoopCnt = 0;
		mDebaguLoopCnt [14] = 0;
		do
		{
			mDebaguLoopCnt [14]++;
			// Guard against an endless loop: after 100000 rounds it logs and stops. The same
			// guard, each with its own slot in mDebaguLoopCnt, protects every loop in this class.
			if ( mDebaguLoopCnt [14] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			mRetryCheckFlg = false;
			
			// Each pass starts again from the original heading.
			vec = vecDef = _dir;
			mDebaguLoopCnt [15] = 0;
			// Inner search: the ray turns by CHECK_PRECISION (0.025 rad, about 1.4°) per round
			// until it no longer ends on the obstacle or on a nearby TargetPack-tagged object;
			// about 251 rounds make a full circle.
			while (true)
			{
				mDebaguLoopCnt [15]++;
				if ( mDebaguLoopCnt [15] >= 100000 )
				{
					Debug.LogError ("Break");
					break;
				}
				
				vecDef = vec;
				// The player is moved onto ENEMY_LAYER only for this cast, and its layer is
				// restored right after on both the hit and the no-hit path.
				mPlayer.layer = ENEMY_LAYER;
				// Cast length is the distance to the obstacle's centre plus
				// OBSTACLE_AVOID_DISTANCE, so a surface up to half a unit beyond the centre still
				// counts as blocking.
				if (Physics.Raycast (mEnemy.transform.position, vec, out mAiCheckHit,
				                     CalcManager.Length (mObstacleObj.transform.position, mEnemy.transform.position) + OBSTACLE_AVOID_DISTANCE, ENEMY_LAYER))
				{
					mPlayer.layer = mBackUpLayerPlayer;
					mObstacleCrashPos = mAiCheckHit.point;
					
					// Positive turn while the RIGHT bit is set, negative otherwise; vecDef holds
					// the pre-turn vector the rotation formula needs.
					if (CheckEnemyPosition (mEnemyPositionType, ENEMY_POSITION_TYPE.RIGHT))
					{
						CalcManager.mCalcFloat = CHECK_PRECISION;
						vec.x = vecDef.x * Mathf.Cos (CalcManager.mCalcFloat) - vecDef.z * Mathf.Sin (CalcManager.mCalcFloat);
						vec.z = vecDef.x * Mathf.Sin (CalcManager.mCalcFloat) + vecDef.z * Mathf.Cos (CalcManager.mCalcFloat);
					}
					else
					{
						CalcManager.mCalcFloat = -CHECK_PRECISION;
						vec.x = vecDef.x * Mathf.Cos (CalcManager.mCalcFloat) - vecDef.z * Mathf.Sin (CalcManager.mCalcFloat);
						vec.z = vecDef.x * Mathf.Sin (CalcManager.mCalcFloat) + vecDef.z * Mathf.Cos (CalcManager.mCalcFloat);
					}
					AddGizmoPos (mEnemy.transform.position, mEnemy.transform.position + (vec * (CalcManager.Length (mObstacleObj.transform.position, mEnemy.transform.position) + OBSTACLE_AVOID_DISTANCE)));
					AddGizmoPos (mObstacleCrashPos, Color.red, GIZMO_TYPE.WIRE_SPHERE );
					
					// A hit whose name contains Eraser, or any other object that is neither the
					// obstacle nor a TargetPack-tagged object within EFFECTIVE_RANGE, ends the
					// search with the ray already turned.
					if (mAiCheckHit.transform.name.IndexOf ("Eraser") < 0)
					{
						if(mAiCheckHit.transform.gameObject == mObstacleObj)
						{
							continue;
						}
						else if (CalcManager.Length (mAiCheckHit.transform.position, mEnemy.transform.position) <= EFFECTIVE_RANGE && mAiCheckHit.transform.tag.IndexOf ("TargetPack") == 0)
						{
							continue;
						}
					}
				}
				// Reached when the ray is clear or hit something that does not keep the search
				// going; the side point is built from the last recorded hit point, which may come
				// from an earlier round.
				mPlayer.layer = mBackUpLayerPlayer;
				AddGizmoPos ( mObstacleCrashPos, Color.green, GIZMO_TYPE.WIRE_CUBE );
				
				// The side point sits half a unit from the hit point, perpendicular to the ray.
				// The 90° or 270° turn is picked from the ray's dominant axis and sign, and from
				// whether the hit lies above or below the obstacle's centre on the other axis.
				if (Mathf.Abs (vec.x) > Mathf.Abs (vec.z))
				{
					if (vec.x > 0f)
					{
						if (mObstacleCrashPos.z > mObstacleObj.transform.position.z)
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 270f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
						else
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 90f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
					}
					else
					{
						if (mObstacleCrashPos.z > mObstacleObj.transform.position.z)
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 90f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
						else
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 270f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
					}
				}
				else
				{
					if (vec.z > 0f)
					{
						if (mObstacleCrashPos.x > mObstacleObj.transform.position.x)
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 90f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
						else
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 270f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
					}
					else
					{
						if (mObstacleCrashPos.x > mObstacleObj.transform.position.x)
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 270f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
						else
						{
							CalcManager.mCalcVector3 = mObstacleCrashPos + CalcManager.PosRotation2D (vec, Vector3.zero, 90f, CalcManager.AXIS.Y) * OBSTACLE_AVOID_DISTANCE;
						}
					}
				}
				
				// 下チェック.
				if (!Physics.Raycast ( CalcManager.mCalcVector3 + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK ))
				{
					AddGizmoPos (CalcManager.mCalcVector3, Color.red, GIZMO_TYPE.WIRE_CUBE );
					// Off the desk: a mNeglectObjPer roll accepts the point anyway with power for
					// its full distance; otherwise this pass asks for a retry.
					if (CheckProbability (mAiParameter[(int)mAiType].mNeglectObjPer))
					{
						vec = Vector3.Normalize (CalcManager.mCalcVector3 - mEnemy.transform.position);
						SetMovePower (ref _power, CalcManager.Length (CalcManager.mCalcVector3, mEnemy.transform.position));
						break;
					}
					else
					{
						mRetryCheckFlg = true;
						mAiCheckPos[1] = CalcManager.mCalcVector3;
						break;
					}
				}
				else
				{
					// On the desk: head for the point with power for half its distance; example: 2
					// away with MIN_SPEED 3 gives 3 + 1 × 3 = 6.
					mAiCheckPos[1] = CalcManager.mCalcVector3;
					vec = Vector3.Normalize (CalcManager.mCalcVector3 - mEnemy.transform.position);
					SetMovePower (ref _power, CalcManager.Length (CalcManager.mCalcVector3, mEnemy.transform.position) * 0.5f);

					AddGizmoPos (CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
					break;
				}
			}
			
			// LEFT and RIGHT are swapped so a retry pass turns the ray the other way.
			if (CheckEnemyPosition (mEnemyPositionType, ENEMY_POSITION_TYPE.LEFT))
			{
				mEnemyPositionType &= ~ENEMY_POSITION_TYPE.LEFT;
				mEnemyPositionType |= ENEMY_POSITION_TYPE.RIGHT;
			}
			else
			{
				mEnemyPositionType &= ~ENEMY_POSITION_TYPE.RIGHT;
				mEnemyPositionType |= ENEMY_POSITION_TYPE.LEFT;
			}
			
			mLoopCnt++;
			// When both passes wanted a retry, the fallback heads straight back along the reversed
			// heading with power for the distance to the desk edge that way. The switch to
			// NORMAL_ACTION happens after the dispatch in EnemyAction and only changes the stored
			// state.
			if (mLoopCnt >= 2 && mRetryCheckFlg)
			{
				vec = -_dir;
				
				AddGizmoPos (mEnemy.transform.position, mEnemy.transform.position + (vec * DeskSideLength (mEnemy.transform.position, vec) * 0.2f));
				SetMovePower ( ref _power, DeskSideLength (mEnemy.transform.position, vec) );
				mActionType = ACTION_TYPE.NORMAL_ACTION;
			}
		}
		while (mLoopCnt <= 1 && mRetryCheckFlg);
		// vec is a unit vector here (a turned copy of _dir, a normalized offset or -_dir), so the
		// stored velocity's magnitude equals _power.
		vec *= _power;
		mMoveVector = vec;
	}

	/// <summary>
	/// 消しゴム射出方向チェック.
	/// </summary>
	/// <param name="_shot">射出ベクトル</param>
	private void EraserRotation( Vector3 _shot )
	{
		// 回転方向取得.
		if (CheckProbability(mAiParameter[(int)mAiType].mFullPowerRotPer))
		{
			// Full-power roll: spin straight at ROT_POWER.
			_shot.y = ROT_POWER;
		}
		else
		{
			// Otherwise spin grows with shot strength and is doubled on a strong roll, then
			// capped. Example: magnitude 0.2 and ROT_POWER 10 give 2 + 5 = 7, doubled to 14,
			// capped to 10; any magnitude of 0.5 or more already reaches the cap.
			_shot.y = (_shot.magnitude * ROT_POWER) + (ROT_POWER * 0.5f);
			if (CheckProbability(mAiParameter[(int)mAiType].mPowerfulRotPer))
			{
				_shot.y = _shot.y * AI_ROT_MAG_UP;
			}
		}
		// Only the vertical component is kept, so the eraser spins about the Y axis.
		_shot.x = 0f;
		_shot.z = 0f;
		
		if (_shot.y > ROT_POWER)
		{
			_shot.y = ROT_POWER;
		}
		
		// Refreshes the player's edge distances and position flags relative to the line toward the
		// player; the sign choice below reads them.
		CalcPosOnDesk (mTargetPos - mEnemy.transform.position);
		
		// 向きから机の位置.
		if (Mathf.Abs (mTargetPos.x - mEnemy.transform.position.x) > Mathf.Abs (mTargetPos.z - mEnemy.transform.position.z))
		{
			// 横方向.
			// 机の位置までの距離取得.
			if (mTargetPos.z > mEnemy.transform.position.z)
			{
				// 上.
				if (mTargetPos.x > mEnemy.transform.position.x)
				{
					// 右上.
					// 右上にいるかもしくは、上側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.RIGHT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.RIGHT)
					    || mPlayerGetOnDeskData.mDeskSideLengthRight <= mPlayerGetOnDeskData.mDeskSideLengthTop)
					{
						// Example: player up and to the right, mostly along x, with its right edge
						// 0.5 away and top edge 2 away: 0.5 ≤ 2, so the spin is positive.
						mRotPower = _shot * ROT_ADJUST;
					}
					else
					{
						// 左上にいるかもしくは、上側にいないなら.
						mRotPower = _shot * -ROT_ADJUST;
					}
				}
				else
				{
					// 左上.
					// 左上にいるかもしくは、上側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.LEFT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.LEFT)
					    || mPlayerGetOnDeskData.mDeskSideLengthLeft <= mPlayerGetOnDeskData.mDeskSideLengthTop)
					{
						// 下.
						mRotPower = _shot * -ROT_ADJUST;
					}
					else
					{
						// 上.
						mRotPower = _shot * ROT_ADJUST;
					}
				}
			}
			else
			{
				// 下.
				if (mTargetPos.x > mEnemy.transform.position.x)
				{
					// 右下にいるかもしくは、上側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.LEFT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.LEFT)
					    || mPlayerGetOnDeskData.mDeskSideLengthRight <= mPlayerGetOnDeskData.mDeskSideLengthBottom)
					{
						// 右下
						mRotPower = _shot * -ROT_ADJUST;
					}
					else
					{
						// 左下にいるかもしくは、上側にいないなら.
						mRotPower = _shot * ROT_ADJUST;
					}
					
				}
				else
				{
					// 左下.
					// 左下にいるかもしくは、上側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.RIGHT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.RIGHT)
					    || mPlayerGetOnDeskData.mDeskSideLengthLeft <= mPlayerGetOnDeskData.mDeskSideLengthBottom)
					{
						mRotPower = _shot * ROT_ADJUST;
					}
					else
					{
						mRotPower = _shot * -ROT_ADJUST;
					}
				}
			}
		}
		else
		{
			// 縦方向.
			// 机の位置までの距離取得.
			if (mTargetPos.z > mEnemy.transform.position.z)
			{
				// 右.
				if (mTargetPos.x > mEnemy.transform.position.x)
				{
					// 右上にいるかもしくは、右側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.LEFT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.LEFT)
					    || mPlayerGetOnDeskData.mDeskSideLengthTop <= mPlayerGetOnDeskData.mDeskSideLengthRight)
					{
						// In the mostly-z branches the roles swap: the edge ahead or behind on z
						// is compared against a side edge on x.
						mRotPower = _shot * -ROT_ADJUST;
					}
					else
					{
						// 左上にいるかもしくは、右側にいないなら.
						mRotPower = _shot * ROT_ADJUST;
					}
				}
				else
				{
					// 左.
					// 左上にいるかもしくは、左側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.RIGHT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.RIGHT)
					    || mPlayerGetOnDeskData.mDeskSideLengthTop <= mPlayerGetOnDeskData.mDeskSideLengthLeft)
					{
						mRotPower = _shot * ROT_ADJUST;
					}
					else
					{
						// 左.
						mRotPower = _shot * -ROT_ADJUST;
					}
				}
			}
			else
			{
				// 右.
				if (mTargetPos.x > mEnemy.transform.position.x)
				{
					// 右下にいるかもしくは、左側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.RIGHT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.RIGHT)
					    || mPlayerGetOnDeskData.mDeskSideLengthLeft <= mPlayerGetOnDeskData.mDeskSideLengthRight)
					{
						mRotPower = _shot * ROT_ADJUST;
					}
					else
					{
						// 左下にいるかもしくは、左側にいないなら.
						mRotPower = _shot * -ROT_ADJUST;
					}
				}
				else
				{
					// 左.
					// 左下にいるかもしくは、左側にいないなら.
					if (CheckPlayerNearbyHole (mPlayerNearbyHole, PLAYER_NEARBY_HOLE.LEFT_HOLE)
					    || CheckPlayerPosition (mPlayerPositionType, PLAYER_POSITION_TYPE.LEFT)
					    || mPlayerGetOnDeskData.mDeskSideLengthBottom <= mPlayerGetOnDeskData.mDeskSideLengthLeft)
					{
						mRotPower = _shot * -ROT_ADJUST;
					}
					else
					{
						// 左.
						mRotPower = _shot * ROT_ADJUST;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 通常行動.
	/// </summary>
	/// <param name="_dir">方向</param>
	/// <param name="_power">力</param>
	private void NormalAction( Vector3 _dir, float _power )
	{
		// Near the desk edge along mMoveDir, power drops to MIN_SPEED; within 1 unit (half
		// EFFECTIVE_RANGE) the heading is also reversed, within 2 units it is kept, and farther
		// away the incoming power stands.
		if (DeskSideLength (mEnemy.transform.position, mMoveDir) <= EFFECTIVE_RANGE * 0.5f)
		{
			SetMovePower (ref _power, 0f);
			_dir *= -1f;
		}
		else if (DeskSideLength (mEnemy.transform.position, mMoveDir) <= EFFECTIVE_RANGE)
		{
			SetMovePower (ref _power, 0f);
		}
		
		mMoveVector = _dir * _power;
		mRotPower = CalcManager.mVector3Zero;
	}


	/// <summary>
	/// 机の安全確認.
	/// </summary>
	private void HoleDetection()
	{
		// 直線上に探す.
		mDebaguLoopCnt [0] = 0;
		// Walks from the enemy toward the player in CHECK_PRECISION steps; the first point without
		// floor within the player's distance counts as a hole and ends the walk. Example: a player
		// 3 away gives up to 120 probes.
		mAiCheckPos[0] = mEnemy.transform.position;
		while (CalcManager.Length (mEnemy.transform.position, mAiCheckPos[0]) < mPlayerLength)
		{
			mDebaguLoopCnt [0]++;
			if ( mDebaguLoopCnt [0] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			// Each probe starts one unit above the point and reaches 1.5 down, so floor up to half
			// a unit below the point still counts.
			if ( !Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK ))
			{
				// 落下する位置だった.
				mHolePos = mAiCheckPos[0];
				
				// 移動経路に沿って橋を探索.
				if (Mathf.Abs (mMoveDir.x) > Mathf.Abs (mMoveDir.z))
				{
					// 水平方向.
					mBridgeType = DIR_TYPE.HORIZONTAL;
				}
				else
				{
					// 垂直方向.
					mBridgeType = DIR_TYPE.VERTICAL;
				}
				
				// Mostly-x travel searches for a bridge along z (HORIZONTAL), mostly-z travel
				// along x (VERTICAL); at most two rounds follow.
				mLoopCnt = 0;
				mBridgeDetectionFlg = false;
				mDebaguLoopCnt [1] = 0;
				while (true)
				{
					mDebaguLoopCnt [1]++;
					if ( mDebaguLoopCnt [1] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					// 水平方向の橋探索.
					if (mBridgeType == DIR_TYPE.HORIZONTAL)
					{
						mBridgeDetectionFlg = BridgeDetection (mHolePos, DIR_TYPE.HORIZONTAL);
					}
					else
					{
						mBridgeDetectionFlg = BridgeDetection (mHolePos, DIR_TYPE.VERTICAL);
					}
					
					// A failed first axis is tried again at once on the other axis, and
					// mBridgeType is switched to match.
					if (mBridgeDetectionFlg == false && mRetryCheckFlg == false)
					{
						if (mBridgeType == DIR_TYPE.HORIZONTAL)
						{
							mBridgeDetectionFlg = BridgeDetection (mHolePos, DIR_TYPE.VERTICAL);
							mBridgeType = DIR_TYPE.VERTICAL;
						}
						else
						{
							mBridgeDetectionFlg = BridgeDetection (mHolePos, DIR_TYPE.HORIZONTAL);
							mBridgeType = DIR_TYPE.HORIZONTAL;
						}
					}
					
					// 橋を渡る準備.
					if (mBridgeDetectionFlg)
					{
						// mMoveDir now points at the bridge centre instead of the player.
						mMoveDir = Vector3.Normalize (mBridgePos - mEnemy.transform.position);
						
						// 移動できる位置を計算.
						mAiCheckPos[1] = mBridgePos;
						
						// 橋の端が見つけられるまで目線を進める.
						mDebaguLoopCnt [2] = 0;
						do
						{
							mDebaguLoopCnt [2]++;
							if ( mDebaguLoopCnt [2] >= 100000 )
							{
								Debug.LogError ("Break");
								break;
							}
							
							// Walks on from the bridge centre until the floor ends, then steps
							// back once so mAiCheckPos[1] is the last floored point beyond the
							// centre.
							mAiCheckPos[1] += mMoveDir * CHECK_PRECISION;
						} while (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
						mAiCheckPos[1] += -mMoveDir * CHECK_PRECISION;
						
						// 消しゴムの足元から端まで確認.
						mAiCheckPos[0] = mEnemy.transform.position;
						mDebaguLoopCnt [3] = 0;
						do
						{
							mDebaguLoopCnt [3]++;
							if ( mDebaguLoopCnt [3] >= 100000 )
							{
								Debug.LogError ("Break");
								break;
							}
							
							// Second walk, from the enemy toward the bridge: a gap on the way is
							// tolerated only if floor reappears within 0.1 units. A longer gap, or
							// an end point closer than 0.5 to the enemy, marks the route as
							// failed.
							if ( !Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK ))
							{
								CalcManager.mCalcVector3 = mAiCheckPos[0];
								mDebaguLoopCnt [4] = 0;
								do
								{
									mDebaguLoopCnt [4]++;
									if ( mDebaguLoopCnt [4] >= 100000 )
									{
										Debug.LogError ("Break");
										break;
									}
									
									mAiCheckPos[0] += mMoveDir * CHECK_PRECISION;
									
									// Example: a gap of 0.05 is crossed in two steps, while one of
									// 0.1 or more sets the retry flag.
									if(CalcManager.Length( CalcManager.mCalcVector3, mAiCheckPos[0] ) >= 0.1f)
									{
										// 突然なんで橋がないの！？.
										mRetryCheckFlg = true;
										break;
									}
								} while(!Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
								break;
							}
							else
							{
								mAiCheckPos[0] += mMoveDir * CHECK_PRECISION;
							}
						} while (CalcManager.Length (mAiCheckPos[0], mEnemy.transform.position) < CalcManager.Length (mBridgePos, mEnemy.transform.position));
						if(CalcManager.Length (mEnemy.transform.position, mAiCheckPos[1]) < 0.5)
						{
							mRetryCheckFlg = true;
						}
					}
					else
					{
						mRetryCheckFlg = true;
					}
					
					// 再試行.
					if (mRetryCheckFlg)
					{
						// Retry: aim at the player again and flip the search axis; two failed
						// rounds end the search.
						mMoveDir = Vector3.Normalize (mTargetPos - mEnemy.transform.position);
						
						mLoopCnt++;
						if(mBridgeType == DIR_TYPE.VERTICAL)
						{
							mBridgeType = DIR_TYPE.HORIZONTAL;
						}
						else
						{
							mBridgeType = DIR_TYPE.VERTICAL;
						}
						mRetryCheckFlg = false;
						if(mLoopCnt >= 2)
						{
							break;
						}
					}
					else
					{
						break;
					}
				}

				// 橋行動.
				if (mBridgeDetectionFlg)
				{
					// Power covers the distance to the end point or to the player, whichever is
					// shorter, capped at half MAX_SPEED. Example: end 0.8 away with MIN_SPEED 3
					// gives 5.4, cut to 4.41 when MAX_SPEED is 8.82.
					if ( CalcManager.Length (mEnemy.transform.position, mAiCheckPos[1]) <= CalcManager.Length (mEnemy.transform.position, mTargetPos) )
					{
						SetMovePower (CalcManager.Length (mEnemy.transform.position, mAiCheckPos[1]));
					}
					else
					{
						SetMovePower (CalcManager.Length (mEnemy.transform.position, mTargetPos));
					}
					
					if(mMovePower >= MAX_SPEED * 0.5f)
					{
						mMovePower = MAX_SPEED * 0.5f;
					}
					mActionType = ACTION_TYPE.HOLE_AVOID;
				}
				else
				{
					// No usable bridge: fall back to the CenterAvoid move.
					mActionType = ACTION_TYPE.CENTER_AVOID;
				}
				
				// Only the first hole matters; the walk ends here either way.
				break;
			}
			else
			{
				mAiCheckPos[0] += mMoveDir * CHECK_PRECISION;
			}
		}
	}

	/// <summary>
	/// 橋探索.
	/// </summary>
	/// <returns><c>true</c> if this instance is bridge detection; otherwise, <c>false</c>.</returns>
	/// <param name="_holePos">落下位置.</param>
	/// <param name="_bridgeType">橋方向.</param>
	private bool BridgeDetection( Vector3 _holePos, DIR_TYPE _bridgeType )
	{
		// Search budget of BRIDGE_CHECK_RANGE (5 units) on one axis: z for HORIZONTAL, x for
		// VERTICAL. The other component stays zero, so the loop test depends only on the active
		// axis.
		mLoadCheckRange = CalcManager.mVector3Zero;

		AddGizmoPos (_holePos, Color.red, GIZMO_TYPE.WIRE_CUBE );
		
		if (_bridgeType == DIR_TYPE.HORIZONTAL)
		{
			mLoadCheckRange.z = BRIDGE_CHECK_RANGE;
		}
		else
		{
			mLoadCheckRange.x = BRIDGE_CHECK_RANGE;
		}
		
		// 落下位置からスタート.
		mAiCheckPos[0] = _holePos;
		// Both probes start three steps (0.075) past the hole along mMoveDir and then spread apart
		// on the search axis, [0] toward + and [1] toward −, each travelling at most 5 units over
		// 200 rounds.
		mAiCheckPos[0] += mMoveDir * CHECK_PRECISION * 3f;
		mAiCheckPos[1] = _holePos;
		mAiCheckPos[1] += mMoveDir * CHECK_PRECISION * 3f;
		
		mDebaguLoopCnt [13] = 0;
		while (mLoadCheckRange.x + mLoadCheckRange.z > 0f)
		{
			mDebaguLoopCnt [13]++;
			if ( mDebaguLoopCnt [13] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			AddGizmoPos (mAiCheckPos[0], Color.white, GIZMO_TYPE.WIRE_SPHERE );
			AddGizmoPos (mAiCheckPos[1], Color.white, GIZMO_TYPE.WIRE_SPHERE );
			
			// Probe [0] found floor: it walks on in + until the floor ends, then back in −
			// measuring the floor's width. The start is the far edge, so the centre lies half the
			// width back; floor from z 1.0 to 1.5 gives a width near 0.5 and a centre near 1.25.
			if (Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK))
			{
				AddGizmoPos (mAiCheckPos[0], Color.green, GIZMO_TYPE.WIRE_SPHERE );
				
				// 橋の片方が見つけた場合、直線に沿って橋の両端を探索.
				mDebaguLoopCnt [5] = 0;
				do
				{
					mDebaguLoopCnt [5]++;
					if ( mDebaguLoopCnt [5] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					if (_bridgeType == DIR_TYPE.HORIZONTAL)
					{
						mAiCheckPos[0].z += CHECK_PRECISION;
						
						// When the hole is at or below the enemy on this axis, the probe stops on
						// reaching the enemy's coordinate, so the span never runs past the enemy's
						// line.
						if (_holePos.z <= mEnemy.transform.position.z)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].z >= mEnemy.transform.position.z)
							{
								break;
							}
						}
					}
					else
					{
						mAiCheckPos[0].x += CHECK_PRECISION;
						
						if (_holePos.x <= mEnemy.transform.position.x)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].x >= mEnemy.transform.position.x)
							{
								break;
							}
						}
					}
				}
				while (Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
				
				AddGizmoPos (mAiCheckPos[0], Color.green, GIZMO_TYPE.WIRE_CUBE );
				
				// mCalcFloat accumulates the width one CHECK_PRECISION per step, starting from the
				// far edge kept in mCalcVector3.
				CalcManager.mCalcFloat = 0f;
				CalcManager.mCalcVector3 = mAiCheckPos[0];
				mDebaguLoopCnt [6] = 0;
				do
				{
					mDebaguLoopCnt [6]++;
					if ( mDebaguLoopCnt [6] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					CalcManager.mCalcFloat += CHECK_PRECISION;
					if (_bridgeType == DIR_TYPE.HORIZONTAL)
					{
						mAiCheckPos[0].z -= CHECK_PRECISION;
						
						if (_holePos.z >= mEnemy.transform.position.z)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].z <= mEnemy.transform.position.z)
							{
								break;
							}
						}
					}
					else
					{
						mAiCheckPos[0].x -= CHECK_PRECISION;
						
						if (_holePos.x >= mEnemy.transform.position.x)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].x <= mEnemy.transform.position.x)
							{
								break;
							}
						}
					}
				}
				while (Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
				AddGizmoPos (mAiCheckPos[0], Color.green + Color.gray, GIZMO_TYPE.WIRE_CUBE );
				
				if (_bridgeType == DIR_TYPE.HORIZONTAL)
				{
					CalcManager.mCalcVector3.z -= CalcManager.mCalcFloat / 2f;
				}
				else
				{
					CalcManager.mCalcVector3.x -= CalcManager.mCalcFloat / 2f;
				}
				AddGizmoPos (CalcManager.mCalcVector3, Color.magenta, GIZMO_TYPE.WIRE_CUBE );
				
				// The centre is refined on the other axis before being stored as mBridgePos.
				mBridgePos = BridgeReDetection (CalcManager.mCalcVector3, _bridgeType);
				
				return true;
			}
			else if (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK))
			{
				AddGizmoPos (mAiCheckPos[1], Color.green, GIZMO_TYPE.WIRE_SPHERE );
				
				mDebaguLoopCnt [7] = 0;
				do
				{
					mDebaguLoopCnt [7]++;
					if ( mDebaguLoopCnt [7] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					if (_bridgeType == DIR_TYPE.HORIZONTAL)
					{
						mAiCheckPos[1].z -= CHECK_PRECISION;
						
						if (_holePos.z >= mEnemy.transform.position.z)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[1].z <= mEnemy.transform.position.z)
							{
								break;
							}
						}
					}
					else
					{
						mAiCheckPos[1].x -= CHECK_PRECISION;
						
						if (_holePos.x >= mEnemy.transform.position.x)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[1].x <= mEnemy.transform.position.x)
							{
								break;
							}
						}
					}
				}
				while (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
				AddGizmoPos (mAiCheckPos[1], Color.green, GIZMO_TYPE.WIRE_CUBE );
				
				CalcManager.mCalcFloat = 0f;
				CalcManager.mCalcVector3 = mAiCheckPos[1];
				mDebaguLoopCnt [8] = 0;
				do
				{
					mDebaguLoopCnt [8]++;
					if ( mDebaguLoopCnt [8] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					CalcManager.mCalcFloat += CHECK_PRECISION;
					if (_bridgeType == DIR_TYPE.HORIZONTAL)
					{
						mAiCheckPos[1].z += CHECK_PRECISION;
						
						if (_holePos.z <= mEnemy.transform.position.z)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[1].z >= mEnemy.transform.position.z)
							{
								break;
							}
						}
					}
					else
					{
						mAiCheckPos[1].x += CHECK_PRECISION;
						
						if (_holePos.x <= mEnemy.transform.position.x)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[1].x >= mEnemy.transform.position.x)
							{
								break;
							}
						}
					}
				}
				while (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
				AddGizmoPos (mAiCheckPos[1], Color.green + Color.gray, GIZMO_TYPE.WIRE_CUBE );
				
				if (_bridgeType == DIR_TYPE.HORIZONTAL)
				{
					CalcManager.mCalcVector3.z += CalcManager.mCalcFloat / 2f;
				}
				else
				{
					CalcManager.mCalcVector3.x += CalcManager.mCalcFloat / 2f;
				}
				AddGizmoPos (CalcManager.mCalcVector3, Color.magenta, GIZMO_TYPE.WIRE_CUBE );
				
				mBridgePos = BridgeReDetection (CalcManager.mCalcVector3, _bridgeType);
				
				return true;
			}
			else
			{
				// 探査できない時.
				if (_bridgeType == DIR_TYPE.HORIZONTAL)
				{
					// Neither probe found floor: spend one step of budget and move both probes
					// further apart.
					mLoadCheckRange.z -= CHECK_PRECISION;
					mAiCheckPos[0].z += CHECK_PRECISION;
					mAiCheckPos[1].z -= CHECK_PRECISION;
				}
				else
				{
					mLoadCheckRange.x -= CHECK_PRECISION;
					mAiCheckPos[0].x += CHECK_PRECISION;
					mAiCheckPos[1].x -= CHECK_PRECISION;
				}
			}
		}
		
		// Budget spent without floor on either side: no bridge on this axis.
		return false;
	}

	/// <summary>
	/// 橋探索再チェック.
	/// </summary>
	/// <returns>The re-detection.</returns>
	/// <param name="_bridgePos">探索位置.</param>
	/// <param name="_bridgeType">探索方向.</param>
	private Vector3 BridgeReDetection( Vector3 _bridgePos, DIR_TYPE _bridgeType )
	{
		// Centres the point on the other axis: step in − (x for HORIZONTAL, z for VERTICAL) until
		// the floor ends or the probe reaches the enemy's line, then step back in + measuring the
		// width and return the midpoint.
		mAiCheckPos[0] = _bridgePos;
		
		mDebaguLoopCnt [9] = 0;
		while (true)
		{
			mDebaguLoopCnt [9]++;
			if ( mDebaguLoopCnt [9] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			// Both axes are tested whatever the type; on the axis that does not move, the test
			// passes only when the point shares the enemy's coordinate exactly.
			if ( !Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK ) ||
			    (_bridgePos.x >= mEnemy.transform.position.x && mAiCheckPos[0].x <= mEnemy.transform.position.x) ||
			    (_bridgePos.z >= mEnemy.transform.position.z && mAiCheckPos[0].z <= mEnemy.transform.position.z))
			{
				CalcManager.mCalcFloat = 0f;
				CalcManager.mCalcVector3 = mAiCheckPos[0];
				AddGizmoPos (mAiCheckPos[0], Color.green, GIZMO_TYPE.WIRE_CUBE );
				
				// 橋の一番幅がある位置を探す.
				mDebaguLoopCnt [10] = 0;
				do
				{
					mDebaguLoopCnt [10]++;
					if ( mDebaguLoopCnt [10] >= 100000 )
					{
						Debug.LogError ("Break");
						break;
					}
					
					CalcManager.mCalcFloat += CHECK_PRECISION;
					if (_bridgeType == DIR_TYPE.HORIZONTAL)
					{
						mAiCheckPos[0].x += CHECK_PRECISION;
						
						if (_bridgePos.x <= mEnemy.transform.position.x)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].x >= mEnemy.transform.position.x)
							{
								break;
							}
						}
					}
					else
					{
						mAiCheckPos[0].z += CHECK_PRECISION;
						
						if (_bridgePos.z <= mEnemy.transform.position.z)
						{
							// y座標が比較して小いもの.
							if (mAiCheckPos[0].z >= mEnemy.transform.position.z)
							{
								break;
							}
						}
					}
				}
				while (Physics.Raycast (mAiCheckPos[0] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
				
				AddGizmoPos (mAiCheckPos[0], Color.green + Color.gray, GIZMO_TYPE.WIRE_CUBE );
				
				if (_bridgeType == DIR_TYPE.HORIZONTAL)
				{
					CalcManager.mCalcVector3.x += CalcManager.mCalcFloat / 2f;
				}
				else
				{
					CalcManager.mCalcVector3.z += CalcManager.mCalcFloat / 2f;
				}
				AddGizmoPos (CalcManager.mCalcVector3, Color.cyan, GIZMO_TYPE.WIRE_CUBE );
				// The midpoint keeps the height of the input point.
				return CalcManager.mCalcVector3;
			}
			else
			{
				if (_bridgeType == DIR_TYPE.HORIZONTAL)
				{
					mAiCheckPos[0].x -= CHECK_PRECISION;
				}
				else
				{
					mAiCheckPos[0].z -= CHECK_PRECISION;
				}
			}
		}
		
		// Reached only when the loop guard breaks the loop; the input point comes back unchanged.
		return _bridgePos;
	}
	
	/// <summary>
	/// 距離計算.
	/// </summary>
	/// <param name="_startPos">スタート位置.</param>
	/// <param name="x">x.</param>
	/// <param name="y">y.</param>
	/// <param name="z">z.</param>
	/// <param name="_showGizmo">Gizmo表示.</param>
	private float DeskSideLength( Vector3 _startPos, float x, float y, float z, bool _showGizmo = false )
	{
		// Steps from the start by (x, y, z) × CHECK_PRECISION until the floor probe fails and
		// returns the straight distance covered; mAiCheckPos[1] and mAiCheckHit are overwritten.
		mAiCheckPos[1] = _startPos;
		
		mDebaguLoopCnt [11] = 0;
		// The loop steps at least once, so a start already off the desk returns one step's length.
		do
		{
			mDebaguLoopCnt [11]++;
			if ( mDebaguLoopCnt [11] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			mAiCheckPos[1] += new Vector3 ( x * CHECK_PRECISION, y * CHECK_PRECISION, z * CHECK_PRECISION );
		}
		while (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
		if(_showGizmo)
		{
			AddGizmoPos (mAiCheckPos[1], Color.cyan, GIZMO_TYPE.WIRE_SPHERE );
		}
		
		return CalcManager.Length (mAiCheckPos[1], _startPos);
	}
	
	/// <summary>
	/// 距離計算.
	/// </summary>
	/// <param name="_startPos">スタート位置.</param>
	/// <param name="_dir">探査方向.</param>
	private float DeskSideLength( Vector3 _startPos, Vector3 _dir, bool _showGizmo = false )
	{
		// A zero direction would never leave the floor and would run into the loop guard, so 0 is
		// returned at once.
		if(_dir.magnitude <= 0f)
		{
			return 0f;
		}
		
		mAiCheckPos[1] = _startPos;

		mDebaguLoopCnt [12] = 0;
		do
		{
			mDebaguLoopCnt [12]++;
			if ( mDebaguLoopCnt [12] >= 100000 )
			{
				Debug.LogError ("Break");
				break;
			}
			
			// Step length scales with the direction's magnitude, so a non-unit direction changes
			// the resolution as well as the heading.
			mAiCheckPos[1] += _dir * CHECK_PRECISION;
		}
		while (Physics.Raycast (mAiCheckPos[1] + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK));
		if(_showGizmo)
		{
			AddGizmoPos (mAiCheckPos[1], Color.cyan, GIZMO_TYPE.WIRE_SPHERE );
		}
		
		// The result overshoots the edge by up to one step: an edge 1.01 away along a unit
		// direction is passed at step 41, giving 1.025.
		return CalcManager.Length (mAiCheckPos[1], _startPos);
	}

	/// <summary>
	/// やっぱ行かないでおくか.
	/// </summary>
	private void DontCrossBridge()
	{
		// A planned bridge crossing is turned into the centre move on a mHoleAvoidCancel roll.
		// Example: for ROTATION the weight is 30, so about three plans in ten switch to
		// CENTER_AVOID.
		if(mActionType == ACTION_TYPE.HOLE_AVOID
			&& CheckProbability(mAiParameter[(int)mAiType].mHoleAvoidCancel))
		{
			mActionType = ACTION_TYPE.CENTER_AVOID;
		}
	}

	/// <summary>
	/// 避ける行動.
	/// </summary>
	private void AvoidAction()
	{
		// 例外：敵の後ろに机の端の方が近い.
		if (DeskSideLength (mEnemy.transform.position, -mMoveDir) >= DeskSideLength (mTargetPos, mMoveDir)
		    && DeskSideLength (mEnemy.transform.position, -mMoveDir) >= APPROACH_ACTION_DISTANVE
			&& CheckProbability( mAiParameter[(int)mAiType].mAvoidPer ) && mPlayerNearbyHole == PLAYER_NEARBY_HOLE.SAFETY)
		{
			// Runs when there is more floor behind the enemy than behind the player along the
			// heading, at least 4 units of it, a mAvoidPer roll and a safe player. The new target
			// is halfway into that space: 6 units behind gives a target 3 units back. Power is for
			// 1.5 units (3 + 1.5 × 3 = 7.5 with MIN_SPEED 3). The current type is not checked, so
			// this can replace a bridge or centre plan.
			mTargetPos = mEnemy.transform.position - (mMoveDir * DeskSideLength (mEnemy.transform.position, -mMoveDir) * AVOID_LENGTH_MAG);
			// Reversed only after the target is computed, because the target formula uses the
			// original heading.
			mMoveDir = -mMoveDir;
			
			AddGizmoPos (mTargetPos, Color.green, GIZMO_TYPE.WIRE_CUBE );
			// Power is for half the already halved distance.
			SetMovePower( CalcManager.Length (mTargetPos, mEnemy.transform.position) * AVOID_LENGTH_MAG );
			mActionType = ACTION_TYPE.NORMAL_ACTION;
		}
	}
	
	/// <summary>
	/// 近いのプレイヤー.
	/// </summary>
	private void CheckNearPlayer()
	{
		// 回転攻撃.
		if (mActionType == ACTION_TYPE.NORMAL_ATTTACK && CalcManager.Length( mEnemy.transform.position, mTargetPos ) <= CHECK_SHORT_DISTANCE
		    && CheckProbability( mAiParameter[(int)mAiType].mNearRotAtkPer ))
		{
			// Only a still-normal attack within 0.5 units of the player can become a spin attack,
			// on a mNearRotAtkPer roll.
			mActionType = ACTION_TYPE.ROT_ATTTACK;
		}
	}
	
	/// <summary>
	/// 机後ろにいるかを確認.
	/// </summary>
	/// <param name="_useSkill">スキル使用中.</param>
	private void CheckBackDeskWhen( bool _useSkill )
	{
		// もし後ろが机外ならでプレイヤーが机上なら中心に行く処理を行う.
		if (mActionType == ACTION_TYPE.NORMAL_ATTTACK && !Physics.Raycast (mEnemy.transform.position + -mMoveDir * 0.5f + Vector3.up, Vector3.down, out mAiCheckHit, DOWN_CHECK ) && !_useSkill
		    && mAiType != AI_TYPE.ATTACk)
		{	
			//Middle Avoid
			if (CheckProbability(mAiParameter[(int)mAiType].mAvoidPer))
			{
				// Reached when no floor lies half a unit behind the enemy, no skill is active and
				// the type is not ATTACk; a mAvoidPer roll picks the centre move.
				mActionType = ACTION_TYPE.CENTER_AVOID;
			}
			
			// The player is then probed one unit away in four directions, starting at +z and
			// turning 90° each round; any floorless probe resets the plan to a normal attack,
			// whatever the roll above decided.
			CalcManager.mCalcVector3.x = 0f;
			CalcManager.mCalcVector3.y = 0f;
			CalcManager.mCalcVector3.z = 1f;
			for (int i = 0; i < 4; i++)
			{
				// 行き先が落下するなら.
				if (!Physics.Raycast (mTargetPos + CalcManager.mCalcVector3 + Vector3.up, Vector3.down,out mAiCheckHit, DOWN_CHECK ))
				{
					// 普通の射出.
					mActionType = ACTION_TYPE.NORMAL_ATTTACK;
					break;
				}
				
				CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 90f, CalcManager.AXIS.Y);
			}
		}
	}
	
	/// <summary>
	/// 進む方向にオブジェクトがあるか探索.
	/// </summary>
	/// <returns>探索結果.</returns>
	/// <param name="_enemy">敵の座標.</param>
	/// <param name="_player">対象の座標.</param>
	/// <param name="_moveDir">進行方向.</param>
	/// <param name="_aiCheckHit">レイ結果.</param>
	private bool CapsuleCastTravelingDirectionObject( Transform _enemy, Transform _player, Vector3 _moveDir, RaycastHit _aiCheckHit )
	{
		// Passes points along both sides of the swept path, half a unit out from the centre line,
		// to AddGizmoPos.
		for (int i = 0; i <= CalcManager.Length (_player.transform.position, _enemy.transform.position) / CHECK_PRECISION; i++)
		{
			AddGizmoPos (_enemy.transform.position + (_moveDir * CHECK_PRECISION * i) + (CalcManager.PosRotation2D (_moveDir, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y) * 0.5f), Color.white, GIZMO_TYPE.WIRE_SPHERE );
			AddGizmoPos (_enemy.transform.position + (_moveDir * CHECK_PRECISION * i) + (CalcManager.PosRotation2D (_moveDir, CalcManager.mVector3Zero, 270f, CalcManager.AXIS.Y) * 0.5f), Color.white, GIZMO_TYPE.WIRE_SPHERE );
		}
		
		// The capsule lies across the path: its ends sit one unit ahead of the start and half a
		// unit to each side, with radius 0.05, and it is swept along _moveDir for the
		// start-to-target distance. The hit goes to the field mAiCheckHit, which callers read.
		if (Physics.CapsuleCast (_enemy.transform.position + _moveDir + (CalcManager.PosRotation2D ( _moveDir, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y ) * 0.5f),
		                         _enemy.transform.position + _moveDir + (CalcManager.PosRotation2D ( _moveDir, CalcManager.mVector3Zero, 270f, CalcManager.AXIS.Y ) * 0.5f), 0.05f, _moveDir, out mAiCheckHit,
		                         CalcManager.Length ( _player.transform.position, _enemy.transform.position ), ENEMY_LAYER))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 進む方向にオブジェクトがあるか探索.
	/// </summary>
	/// <returns>探索結果.</returns>
	/// <param name="_enemyPos">敵の座標.</param>
	/// <param name="_targetPos">対象の座標.</param>
	/// <param name="_moveDir">進行方向.</param>
	/// <param name="_aiCheckHit">レイ結果.</param>
	private bool CapsuleCastTravelingDirectionObject( Vector3 _enemyPos, Vector3 _targetPos, Vector3 _moveDir, RaycastHit _aiCheckHit )
	{
		// Same cast as the Transform overload, from a free start position.
		for (int i = 0; i <= CalcManager.Length (_targetPos, _enemyPos) / CHECK_PRECISION; i++)
		{
			AddGizmoPos (_enemyPos + (_moveDir * CHECK_PRECISION * i) + (CalcManager.PosRotation2D (_moveDir, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y) * 0.5f), Color.white, GIZMO_TYPE.WIRE_SPHERE );
			AddGizmoPos (_enemyPos + (_moveDir * CHECK_PRECISION * i) + (CalcManager.PosRotation2D (_moveDir, CalcManager.mVector3Zero, 270f, CalcManager.AXIS.Y) * 0.5f), Color.white, GIZMO_TYPE.WIRE_SPHERE );
		}
		
		if (Physics.CapsuleCast (_enemyPos + _moveDir + (CalcManager.PosRotation2D ( _moveDir, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y ) * 0.5f),
		                         _enemyPos + _moveDir + (CalcManager.PosRotation2D ( _moveDir, CalcManager.mVector3Zero, 270f, CalcManager.AXIS.Y ) * 0.5f), 0.05f, _moveDir, out mAiCheckHit,
		                         CalcManager.Length ( _targetPos, _enemyPos ), ENEMY_LAYER))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 移動中の方角に何かがあるかを探る.
	/// </summary>
	private void CheckTravelingDirectionObject()
	{
		// Runs only for a still-normal attack on a target within 0.05 in height. The cast starts
		// half a unit behind the enemy, so the capsule begins half a unit ahead of it.
		if (Mathf.Abs (mTargetPos.y - mEnemy.transform.position.y) <= 0.05f && mActionType == ACTION_TYPE.NORMAL_ATTTACK && 
		    CapsuleCastTravelingDirectionObject( mEnemy.transform.position - (mMoveDir * 0.5f), mTargetPos, mMoveDir, mAiCheckHit )
		    && mAiCheckHit.transform != null)
		{
			// Other erasers are not treated as obstacles. For anything else the first case that
			// holds wins: ignore a movable body, push through a light body (mass ≤ 0.1), back away
			// from one within 1 unit, approach it, or else plan an avoidance around it.
			if (mAiCheckHit.transform.name.IndexOf ("Eraser") < 0)
			{
				AddGizmoPos (mAiCheckHit.point, Color.red, GIZMO_TYPE.WIRE_CUBE );
				
				// 障害物を無視する.
				if (CheckProbability (mAiParameter[(int)mAiType].mNeglectObjPer) && mAiCheckHit.rigidbody != null && mAiCheckHit.rigidbody.isKinematic != true)
				{
					// 抜けない処理.
				}
				else if (mAiCheckHit.rigidbody != null && mAiCheckHit.rigidbody.mass <= BOADER_LIGHT_OBJ_MASS 
					&& CheckProbability (mAiParameter[(int)mAiType].mNeglectLightObjPer))
				{
					// The heading stays toward the player while power covers the distance to the
					// light object: 0.8 away with MIN_SPEED 3 gives 5.4.
					SetMovePower (CalcManager.Length (mAiCheckHit.transform.position, mEnemy.transform.position));
					mActionType = ACTION_TYPE.NORMAL_ACTION;
				}
				else if (CheckProbability (mAiParameter[(int)mAiType].mRecedeObjPer) && CalcManager.Length (mAiCheckHit.transform.position, mEnemy.transform.position) <= OBSTACLE_NEED_LENGTH)
				{
					// The heading now points away from the obstacle, with power for the distance
					// to the desk edge that way.
					mMoveDir = -(Vector3.Normalize (mAiCheckHit.transform.position - mEnemy.transform.position));
					SetMovePower (DeskSideLength (mEnemy.transform.position, mMoveDir));
					mActionType = ACTION_TYPE.NORMAL_ACTION;
				}
				// ちかづく所.
				else if (CheckProbability (mAiParameter[(int)mAiType].mApproachObjPer))
				{
					SetMovePower (CalcManager.Length (mEnemy.transform.position, mAiCheckHit.transform.position));
					AddGizmoPos (mAiCheckHit.transform.position, Color.red, GIZMO_TYPE.WIRE_CUBE );
					mActionType = ACTION_TYPE.NORMAL_ACTION;
				}
				else if (mAiCheckHit.transform.gameObject != null)
				{
					// Obstacle and contact point are kept for ObstacleAvoid.
					mObstacleObj = mAiCheckHit.transform.gameObject;
					mObstacleCrashPos = mAiCheckHit.point;
					mActionType = ACTION_TYPE.OBSTACLE_AVOID;
				}
				else if (mAiCheckHit.transform.parent.gameObject != null)
				{
					mObstacleObj = mAiCheckHit.transform.parent.gameObject;
					mObstacleCrashPos = mAiCheckHit.point;
					mActionType = ACTION_TYPE.OBSTACLE_AVOID;
				}
			}
		}
	}
	
	/// <summary>
	/// センターチェック.
	/// </summary>
	private void CheckCenterAvoid()
	{
		// 机の前、かつ近くの場合.
		if (mActionType == ACTION_TYPE.NORMAL_ATTTACK)
		{
			// Operator precedence makes this (less floor behind the enemy than behind the player,
			// under 1 unit of it, and a safe player) OR any hole flag around the enemy.
			if (DeskSideLength (mEnemy.transform.position, -mMoveDir) < DeskSideLength (mTargetPos, mMoveDir)
			    && DeskSideLength (mEnemy.transform.position, -mMoveDir) < 1f
			    && mPlayerNearbyHole == PLAYER_NEARBY_HOLE.SAFETY
			    || mEnemyNearbyHole != ENEMY_NEARBY_HOLE.SAFETY)
			{
				// Random.Range(0, 100) yields 0–99 and <= 30 accepts 31 of them, so this fires 31%
				// of the time, one point more than CheckProbability(30).
				if (Random.Range (0, 100) <= CENTER_AVOID_PER)
				{
					mActionType = ACTION_TYPE.CENTER_AVOID;
				}
			}
		}
	}
	
	/// <summary>
	/// 机後ろにいるかを確認.
	/// </summary>
	private void CheckBackDeskWhen()
	{
		
		// Probes one unit to each side of the player, perpendicular to the heading; if neither
		// side has floor, power is reset to the distance to the desk edge along the heading.
		if (mActionType != ACTION_TYPE.HOLE_AVOID)
		{
			CalcManager.mCalcVector3 = mMoveDir;
			CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 270f, CalcManager.AXIS.Y);
			for (int i = 0; i < 2; i++)
			{
				// 行き先が落下するなら.
				if ( Physics.Raycast ( mTargetPos + CalcManager.mCalcVector3 + Vector3.up, Vector3.down,out mAiCheckHit, DOWN_CHECK ) )
				{
					break;
				}
				
				// The 180° turn gives the opposite side, and the check after it applies the
				// fallback once both sides failed.
				CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 180f, CalcManager.AXIS.Y);
				if (i == 1)
				{
					mRotPower = CalcManager.mVector3Zero;
					// Example: edge 2 away with MIN_SPEED 3 gives 9, capped at MAX_SPEED.
					SetMovePower ( DeskSideLength ( mEnemy.transform.position, mMoveDir ) );
				}
			}
		}
	}
	
	/// <summary>
	/// プレイヤー周りの橋チェック.
	/// </summary>
	private void CheckPlayerNearbyHole()
	{
		// Probes around the player relative to the heading. Round 0 goes one unit along mMoveDir,
		// beyond the player, and sets BACK_HOLE. Rounds 1–3 go half a unit out at 90°, 180° and
		// 270° and set RIGHT_HOLE, FRONT_HOLE and LEFT_HOLE; the 180° probe points back toward the
		// enemy.
		if (mActionType == ACTION_TYPE.NORMAL_ATTTACK)
		{
			CalcManager.mCalcVector3 = mMoveDir;
			// The turn in the for-increment runs after each round, so round i uses mMoveDir turned
			// by 90° × i.
			for (int i = 0; i < 4; i++, CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 90f, CalcManager.AXIS.Y) )
			{
				// 行き先が落下するなら.
				if ( !Physics.Raycast ( mTargetPos + CalcManager.mCalcVector3 * (i == 0 ? 1f : 0.5f) + Vector3.up, Vector3.down,
				                       out mAiCheckHit, DOWN_CHECK ) )
				{
					switch (i)
					{
					case 0:
						mPlayerNearbyHole |= PLAYER_NEARBY_HOLE.BACK_HOLE;
						// The marker uses the unscaled offset, one unit out, even when the probe
						// was at half a unit.
						AddGizmoPos (mTargetPos + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
						break;
					case 1:
						mPlayerNearbyHole |= PLAYER_NEARBY_HOLE.RIGHT_HOLE;
						AddGizmoPos (mTargetPos + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
						break;
					case 2:
						mPlayerNearbyHole |= PLAYER_NEARBY_HOLE.FRONT_HOLE;
						AddGizmoPos (mTargetPos + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
						break;
					case 3:
						mPlayerNearbyHole |= PLAYER_NEARBY_HOLE.LEFT_HOLE;
						AddGizmoPos (mTargetPos + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 敵周りの橋チェック.
	/// </summary>
	private void CheckEnemyNearbyHole()
	{
		// Same idea around the enemy, one unit out on every side, but starting from -mMoveDir, so
		// round 0 is behind and round 2 ahead. Round 1 is the heading turned by 270° and round 3
		// by 90°, which is why LEFT and RIGHT sit in the opposite rounds to the player check; both
		// checks give the same label to the same turn.
		CalcManager.mCalcVector3 = -mMoveDir;
		for (int i = 0; i < 4; i++, CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 90f, CalcManager.AXIS.Y) )
		{
			// 行き先が落下するなら.
			if ( !Physics.Raycast ( mEnemy.transform.position + CalcManager.mCalcVector3 + Vector3.up, Vector3.down,
			                       out mAiCheckHit, DOWN_CHECK ) )
			{
				switch (i)
				{
				case 0:
					mEnemyNearbyHole |= ENEMY_NEARBY_HOLE.BACK_HOLE;
					AddGizmoPos (mEnemy.transform.position + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
					break;
				case 1:
					mEnemyNearbyHole |= ENEMY_NEARBY_HOLE.LEFT_HOLE;
					AddGizmoPos (mEnemy.transform.position + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
					break;
				case 2:
					mEnemyNearbyHole |= ENEMY_NEARBY_HOLE.FRONT_HOLE;
					AddGizmoPos (mEnemy.transform.position + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
					break;
				case 3:
					mEnemyNearbyHole |= ENEMY_NEARBY_HOLE.RIGHT_HOLE;
					AddGizmoPos (mEnemy.transform.position + CalcManager.mCalcVector3, Color.yellow, GIZMO_TYPE.WIRE_SPHERE );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// パラメーターの数値から移動方向を算出.
	/// </summary>
	/// <param name="_dir">移動方向.</param>
	private void CalcPosOnDesk( Vector3 _dir )
	{
		// Measures the floor from the enemy to the edge in the four world directions; left plus
		// right and top plus bottom give the floor's extent through that point in mDeskLength.
		mEnemyGetOnDeskData.mDeskLength.x = mEnemyGetOnDeskData.mDeskSideLengthLeft = DeskSideLength (mEnemy.transform.position, Vector3.left);
		mEnemyGetOnDeskData.mDeskSideLengthRight = DeskSideLength (mEnemy.transform.position, Vector3.right);
		mEnemyGetOnDeskData.mDeskLength.x += mEnemyGetOnDeskData.mDeskSideLengthRight;
		mEnemyGetOnDeskData.mDeskLength.z = mEnemyGetOnDeskData.mDeskSideLengthTop = DeskSideLength (mEnemy.transform.position, Vector3.forward);
		mEnemyGetOnDeskData.mDeskSideLengthBottom = DeskSideLength (mEnemy.transform.position, Vector3.back);
		mEnemyGetOnDeskData.mDeskLength.z += mEnemyGetOnDeskData.mDeskSideLengthBottom;
		// Flags are relative to _dir, reading +z as forward and +x as right from above. TOP or
		// BOTTOM means nearer the edge ahead or behind, and LEFT or RIGHT means nearer the edge on
		// that side. Example: _dir mostly +x, top edge 1 away and bottom 3 gives LEFT; left edge 4
		// and right 2 gives TOP.
		if (Mathf.Abs (_dir.x) > Mathf.Abs (_dir.z))
		{
			// In this +x case ties fall to RIGHT and TOP.
			if (_dir.x >= 0f)
			{
				if (mEnemyGetOnDeskData.mDeskSideLengthBottom > mEnemyGetOnDeskData.mDeskSideLengthTop)
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.LEFT;
				}
				else
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.RIGHT;
				}
				if (mEnemyGetOnDeskData.mDeskSideLengthRight > mEnemyGetOnDeskData.mDeskSideLengthLeft)
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.BOTTOM;
				}
				else
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.TOP;
				}
			}
			else
			{
				if (mEnemyGetOnDeskData.mDeskSideLengthBottom > mEnemyGetOnDeskData.mDeskSideLengthTop)
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.RIGHT;
				}
				else
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.LEFT;
				}
				if (mEnemyGetOnDeskData.mDeskSideLengthRight > mEnemyGetOnDeskData.mDeskSideLengthLeft)
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.TOP;
				}
				else
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.BOTTOM;
				}
			}
		}
		else
		{
			if (_dir.z >= 0f)
			{
				if (mEnemyGetOnDeskData.mDeskSideLengthBottom > mEnemyGetOnDeskData.mDeskSideLengthTop)
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.TOP;
				}
				else
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.BOTTOM;
				}
				if (mEnemyGetOnDeskData.mDeskSideLengthRight > mEnemyGetOnDeskData.mDeskSideLengthLeft)
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.LEFT;
				}
				else
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.RIGHT;
				}
			}
			else
			{
				if (mEnemyGetOnDeskData.mDeskSideLengthBottom > mEnemyGetOnDeskData.mDeskSideLengthTop)
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.BOTTOM;
				}
				else
				{
					mEnemyPositionType = ENEMY_POSITION_TYPE.TOP;
				}
				if (mEnemyGetOnDeskData.mDeskSideLengthRight > mEnemyGetOnDeskData.mDeskSideLengthLeft)
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.RIGHT;
				}
				else
				{
					mEnemyPositionType |= ENEMY_POSITION_TYPE.LEFT;
				}
			}
		}
		
		// The same measurement and labelling for the player's position, filling the data
		// EraserRotation compares.
		mPlayerGetOnDeskData.mDeskLength.x = mPlayerGetOnDeskData.mDeskSideLengthLeft = DeskSideLength (mTargetPos, Vector3.left);
		mPlayerGetOnDeskData.mDeskSideLengthRight = DeskSideLength (mTargetPos, Vector3.right);
		mPlayerGetOnDeskData.mDeskLength.x += mPlayerGetOnDeskData.mDeskSideLengthRight;
		mPlayerGetOnDeskData.mDeskLength.z = mPlayerGetOnDeskData.mDeskSideLengthTop = DeskSideLength (mTargetPos, Vector3.forward);
		mPlayerGetOnDeskData.mDeskSideLengthBottom = DeskSideLength (mTargetPos, Vector3.back);
		mPlayerGetOnDeskData.mDeskLength.z += mPlayerGetOnDeskData.mDeskSideLengthBottom;
		if (Mathf.Abs (_dir.x) > Mathf.Abs (_dir.z))
		{
			if (_dir.x >= 0f)
			{
				if (mPlayerGetOnDeskData.mDeskSideLengthBottom > mPlayerGetOnDeskData.mDeskSideLengthTop)
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.LEFT;
				}
				else
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.RIGHT;
				}
				if (mPlayerGetOnDeskData.mDeskSideLengthRight > mPlayerGetOnDeskData.mDeskSideLengthLeft)
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.BOTTOM;
				}
				else
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.TOP;
				}
			}
			else
			{
				if (mPlayerGetOnDeskData.mDeskSideLengthBottom > mPlayerGetOnDeskData.mDeskSideLengthTop)
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.RIGHT;
				}
				else
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.LEFT;
				}
				if (mPlayerGetOnDeskData.mDeskSideLengthRight > mPlayerGetOnDeskData.mDeskSideLengthLeft)
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.TOP;
				}
				else
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.BOTTOM;
				}
			}
		}
		else
		{
			if (_dir.z >= 0f)
			{
				if (mPlayerGetOnDeskData.mDeskSideLengthBottom > mPlayerGetOnDeskData.mDeskSideLengthTop)
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.TOP;
				}
				else
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.BOTTOM;
				}
				if (mPlayerGetOnDeskData.mDeskSideLengthRight > mPlayerGetOnDeskData.mDeskSideLengthLeft)
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.LEFT;
				}
				else
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.RIGHT;
				}
			}
			else
			{
				if (mPlayerGetOnDeskData.mDeskSideLengthBottom > mPlayerGetOnDeskData.mDeskSideLengthTop)
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.BOTTOM;
				}
				else
				{
					mPlayerPositionType = PLAYER_POSITION_TYPE.TOP;
				}
				if (mPlayerGetOnDeskData.mDeskSideLengthRight > mPlayerGetOnDeskData.mDeskSideLengthLeft)
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.RIGHT;
				}
				else
				{
					mPlayerPositionType |= PLAYER_POSITION_TYPE.LEFT;
				}
			}
		}
	}
	
	/// <summary>
	/// 敵フラグチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check enemy position the specified _check _flg _and_check; otherwise, <c>false</c>.</returns>
	/// <param name="_check">チェック対象.</param>
	/// <param name="_flg">チェックするフラグ.</param>
	/// <param name="_andCheck">全てチェック.</param>
	private bool CheckEnemyPosition( ENEMY_POSITION_TYPE _check, ENEMY_POSITION_TYPE _flg, bool _andCheck = false )
	{
		// With _andCheck every bit of _flg must be set, otherwise any one is enough; _flg LEFT|TOP
		// against a value holding only LEFT gives false and true respectively.
		if(_andCheck)
		{
			return (_check & _flg) == _flg;
		}
		
		return ((_check & _flg) != 0);
	}
	/// <summary>
	/// プレイヤーフラグチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check player position the specified _check _flg _and_check; otherwise, <c>false</c>.</returns>
	/// <param name="_check">チェック対象.</param>
	/// <param name="_flg">チェックするフラグ.</param>
	/// <param name="_andCheck">全てチェック.</param>
	private bool CheckPlayerPosition( PLAYER_POSITION_TYPE _check, PLAYER_POSITION_TYPE _flg, bool _andCheck = false )
	{
		if(_andCheck)
		{
			return (_check & _flg) == _flg;
		}
		
		return ((_check & _flg) != 0);
	}
	/// <summary>
	/// 敵フラグチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check enemy nearby hole; otherwise, <c>false</c>.</returns>
	/// <param name="_check">チェック対象.</param>
	/// <param name="_flg">チェックするフラグ.</param>
	/// <param name="_andCheck">全てチェック.</param>
	private bool CheckEnemyNearbyHole( ENEMY_NEARBY_HOLE _check, ENEMY_NEARBY_HOLE _flg, bool _andCheck = false )
	{
		// An empty _flg (SAFETY) makes the any-bit test always false and the all-bits test always
		// true.
		if(_andCheck)
		{
			return (_check & _flg) == _flg;
		}
		
		return ((_check & _flg) != 0);
	}
	/// <summary>
	/// プレイヤーフラグチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check player nearby hole the specified _check _flg _and_check; otherwise, <c>false</c>.</returns>
	/// <param name="_check">チェック対象.</param>
	/// <param name="_flg">チェックするフラグ.</param>
	/// <param name="_andCheck">全てチェック.</param>
	private bool CheckPlayerNearbyHole( PLAYER_NEARBY_HOLE _check, PLAYER_NEARBY_HOLE _flg, bool _andCheck = false )
	{
		if(_andCheck)
		{
			return (_check & _flg) == _flg;
		}
		
		return ((_check & _flg) != 0);
	}
	
	/// <summary>
	/// 確率チェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check probability the specified _percent; otherwise, <c>false</c>.</returns>
	/// <param name="_percent">Percent.</param>
	private bool CheckProbability( int _percent )
	{
		// Random.Range with ints excludes the upper bound and yields 0–99, so _percent is the
		// chance in percent: 0 never passes, 100 or more always passes.
		return Random.Range (0, 100) < _percent;
	}

	/// <summary>
	/// 移動ベクトル取得.
	/// </summary>
	/// <returns>The move vector.</returns>
	public Vector3 GetMoveVector()
	{
		return mMoveVector;
	}
	/// <summary>
	/// 回転ベクトル取得.
	/// </summary>
	/// <returns>The rotate vector.</returns>
	public Vector3 GetRotVector()
	{
		return mRotPower;
	}

	/// <summary>
	/// 消しゴムの周りの橋チェック.
	/// </summary>
	public bool CheckEraserNearbyHole( Transform _eraser )
	{
		// Probes 1.5 units out in four directions, starting at +z and turning 90° each round, and
		// reports the first floorless probe; unlike the private checks it sets no flags.
		CalcManager.mCalcVector3.x = 0f;
		CalcManager.mCalcVector3.y = 0f;
		CalcManager.mCalcVector3.z = 1.5f;

		for (int i = 0; i < 4; i++)
		{
			// 行き先が落下するなら.
			if ( !Physics.Raycast ( _eraser.transform.position + CalcManager.mCalcVector3 + Vector3.up, Vector3.down,
			                       out mAiCheckHit, DOWN_CHECK ) )
			{
				return true;
			}
			
			CalcManager.mCalcVector3 = CalcManager.PosRotation2D (CalcManager.mCalcVector3, Vector3.zero, 90f, CalcManager.AXIS.Y);
		}
		
		return false;
	}
	
	/// <summary>
	/// 進む方向にオブジェクトがあるか探索.
	/// </summary>
	/// <returns><c>true</c> if this instance check traveling dir object the specified _enemy.</returns>
	/// <param name="_enemy">Enemy.</param>
	/// <param name="_target">Target.</param>
	public bool CheckTravelingDirObj( Transform _enemy, Transform _target )
	{
		// The enemy is switched off during the cast so its own collider cannot be the hit, then
		// switched on again on both paths, whatever its state was before the call.
		_enemy.gameObject.SetActive (false);
		// Hits on objects whose name contains Eraser do not count as blocking.
		if (CapsuleCastTravelingDirectionObject (_enemy, _target, Vector3.Normalize (_target.transform.position - _enemy.transform.position), mAiCheckHit) 
			&& mAiCheckHit.transform.name.IndexOf ("Eraser") < 0)
		{
			_enemy.gameObject.SetActive (true);
			return true;
		}
		_enemy.gameObject.SetActive (true);
		
		return false;
	}
	
	/// <summary>
	/// 進む方向にオブジェクトがあるか探索.
	/// </summary>
	/// <returns><c>true</c> if this instance check traveling dir object the specified _enemy.</returns>
	/// <param name="_enemy">Enemy.</param>
	/// <param name="_targetPos">Target.</param>
	public bool CheckTravelingDirObj( Transform _enemy, Vector3 _targetPos )
	{
		_enemy.gameObject.SetActive (false);
		if (CapsuleCastTravelingDirectionObject (_enemy.transform.position, _targetPos, Vector3.Normalize (_targetPos - _enemy.position), mAiCheckHit) 
		    && mAiCheckHit.transform.name.IndexOf ("Eraser") < 0)
		{
			_enemy.gameObject.SetActive (true);
			return true;
		}
		_enemy.gameObject.SetActive (true);
		
		return false;
	}
	
	/// <summary>
	/// 射程範囲内のチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check effective range the specified _enemy _player; otherwise, <c>false</c>.</returns>
	/// <param name="_enemy">Enemy.</param>
	/// <param name="_player">Player.</param>
	public bool CheckEffectiveRange( Transform _enemy, Transform _player )
	{
		// Inside means ≤ 2 and outside means ≥ 3 (1.5 × EFFECTIVE_RANGE), so distances between 2
		// and 3 make both range checks false.
		return Vector3.Distance (_enemy.position, _player.position) <= EFFECTIVE_RANGE;
	}
	
	/// <summary>
	/// 射程範囲外のチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check effective range the specified _enemy _player; otherwise, <c>false</c>.</returns>
	/// <param name="_enemy">Enemy.</param>
	/// <param name="_player">Player.</param>
	public bool CheckEffectiveRangeOut( Transform _enemy, Transform _player )
	{
		return Vector3.Distance (_enemy.position, _player.position) >= (EFFECTIVE_RANGE * 1.5f);
	}
	
	/// <summary>
	/// 机から落ちていないかチェック.
	/// </summary>
	/// <returns><c>true</c> if this instance check eraser air the specified _enemy; otherwise, <c>false</c>.</returns>
	/// <param name="_enemy">Enemy.</param>
	public bool CheckEraserAir( Transform _enemy )
	{
		// Unlike the desk probes this ray starts at the position itself rather than one unit
		// above, so it finds floor up to 1.5 units below.
		if (Physics.Raycast(_enemy.position, Vector3.down, out mAiCheckHit, DOWN_CHECK))
		{
			return false;
		}
		
		return true;
	}
	
	#region 移動値
	/// <summary>
	/// 移動するパワー.
	/// </summary>
	/// <param name="_power">Power.</param>
	private void SetMovePower( float _power )
	{
		// Maps a distance to a launch power with a cap at MAX_SPEED and no lower clamp. Example:
		// MIN_SPEED 3 and MAX_SPEED 8.82 give 6 for a distance of 1 and the cap for a distance of
		// 2 (9).
		mMovePower = (MIN_SPEED) + (_power * SPEED_ADJUST);
		if ( mMovePower > MAX_SPEED )
		{
			mMovePower = MAX_SPEED;
		}
	}

	/// <summary>
	/// 移動するパワー.
	/// </summary>
	/// <param name="_originPower">Origin power.</param>
	/// <param name="_power">Power.</param>
	private void SetMovePower( ref float _originPower, float _power )
	{
		// Same mapping written into the caller's variable instead of mMovePower, for action
		// methods that work on a local copy.
		_originPower = (MIN_SPEED) + (_power * SPEED_ADJUST);
		if ( _originPower > MAX_SPEED )
		{
			_originPower = MAX_SPEED;
		}
	}
	
	/// <summary>
	/// 移動するパワー.
	/// </summary>
	/// <param name="_mag">Mag.</param>
	private void SetMovePowerMag( float _mag )
	{
		// Only the upper cap applies, so a factor below 1 can take the power under MIN_SPEED.
		mMovePower *= _mag;
		if ( mMovePower > MAX_SPEED )
		{
			mMovePower = MAX_SPEED;
		}
	}
	
	/// <summary>
	/// 移動するパワー.
	/// </summary>
	/// <param name="_originPower">Origin power.</param>
	/// <param name="_mag">Mag.</param>
	private void SetMovePowerMag( ref float _originPower, float _mag )
	{
		// Example: 8 × 1.5 = 12 is cut to MAX_SPEED.
		_originPower *= _mag;
		if ( _originPower > MAX_SPEED )
		{
			_originPower = MAX_SPEED;
		}
	}
	#endregion
	
	/// <summary>
	/// 射出しているかフラグ.
	/// </summary>
	/// <returns><c>true</c> if this instance is shot flg; otherwise, <c>false</c>.</returns>
	public bool IsShotFlg()
	{
		return mShotFlg;
	}
	
	/// <summary>
	/// 質量補正値取得.
	/// </summary>
	/// <returns>The mass correction.</returns>
	/// <param name="_aiType">Ai type.</param>
	public float GetMassCorrection( int _aiType )
	{
		// Indexed by the AI type as an int; values outside 0–6 throw IndexOutOfRangeException.
		return mAiParameter[_aiType].mMassCorrection;
	}
	
	/// <summary>
	/// チェック精度取得.
	/// </summary>
	/// <returns>精度.</returns>
	public float GetCheckPercision()
	{
		return CHECK_PRECISION;
	}
	
	/// <summary>
	/// ギズモーモ描画リストに追加.
	/// </summary>
	/// <param name="_pos">Position.</param>
	/// <param name="_color">Color.</param>
	/// <param name="_type">Type.</param>
	private void AddGizmoPos( Vector3 _pos, Color _color, GIZMO_TYPE _type )
	{
	}
	
	/// <summary>
	/// ギズモーモ描画線描画リストに追加.
	/// </summary>
	/// <param name="_pos">Position.</param>
	/// <param name="_pos2">Position2.</param>
	private void AddGizmoPos( Vector3 _pos, Vector3 _pos2 )
	{
	}
	
	/// <summary>
	/// ギズモーモ描画.
	/// </summary>
	private void OnDrawGizmos()
	{
	}
}
