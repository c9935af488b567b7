/*
 * Holds inspector-edited stage layouts in three arrays, one per area, each sized by
 * Define.STAGE_NUM. Each layout lists objects to spawn with type, position and motion, warp
 * entries with start and end values, and field side positions. GetStageData picks the array by
 * area and indexes it by stage.
 */
using UnityEngine;

public class MainStageData : MonoBehaviour 
{
	// 今回作るオブジェクトの個数
	public enum OBJECT_TYPE 
	{
		PENCIL,
		SCISSORS,
		BANANA,
		RULER,
		CAR1,
		// 上下移動でスキーをする人
		SKI_CHARA,
		SUSHI_MAGURO,
		SUSHI_TAMAGO,
		FUDEBAKO,
		NOTE,
		CAR2,
		CONPAS,

		/// <summary>
		/// Kept last so its value equals the number of types above, twelve.
		/// </summary>
		MAX_NUM,	// おもちゃの数
	};

	// ステージデータの一つの内容
	[System.Serializable]
	public class STAGE_DATE
	{
		public int				mFieldAddNum;
		public Vector3[]		mTargetPos;
		public CREATE_OBJ_DATE[] mCreateObjData;
		public CREATE_WARP_DATE[] mWarpZone;		// 物体のワープ先	
		public float[]			mFieldLeftSidePos;
		public float[]			mFieldRightSidePos;
	};

	// 作るオブジェクトのデータ
	[System.Serializable]
	public class CREATE_OBJ_DATE
	{
		public OBJECT_TYPE mType;				// どのタイプを作るのか
		public Vector3 mCreatePos;			// どこで作るのか
		public Vector3 mMoveDir;			// 移動量
	};

	// 物がワープする時に参照
	[System.Serializable]
	public class CREATE_WARP_DATE
	{
		public Vector3 mCreatePosStart;		// 座標
		public Vector3 mCreatePosEnd;		// 座標
		public Vector3 mMoveDirStart;			// 移動量
		public Vector3 mMoveDirEnd;			// 移動量
	};

	// （大体の）全部のデータをここでいじくりとる________
	private STAGE_DATE[] mStateData;

	public STAGE_DATE[] mStateData01 = new STAGE_DATE[ Define.STAGE_NUM];
	public STAGE_DATE[] mStateData02 = new STAGE_DATE[ Define.STAGE_NUM];
	public STAGE_DATE[] mStateData03 = new STAGE_DATE[ Define.STAGE_NUM];

	// にくずを二次元配列で組んでるので、その部分の個数を返す
	public int GetObjectMaxNum()
	{
		return (int)OBJECT_TYPE.MAX_NUM;
	}

	// ステ＝ジのデータを返す
	public STAGE_DATE GetStageData(int _areaNo, int _stageNo)
	{
		switch( _areaNo )
		{
			case 0:	return mStateData01[_stageNo];
			case 1:	return mStateData02[_stageNo];
			case 2:	return mStateData03[_stageNo];
		}

		// Any area other than 0 to 2 falls back to the first stage of area 0.
		return mStateData01[0];
	}
}
