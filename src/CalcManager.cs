/*
 * Static math helpers plus public scratch fields. Any caller anywhere may overwrite those fields,
 * so a value left in them is only good until the next write.
 */
using UnityEngine;

/// <summary>
/// 計算用の共有作業領域と計算処理
/// </summary>
public static class CalcManager
{
	// 軸
	public enum AXIS {
		X,
		Y,
		Z,
	}

	// 計算用の作業領域
	public static Vector3		mCalcVector3;
	public static float			mCalcFloat;
	public static int			mCalcInt;
	public static Quaternion	mCalcQuaternion = Quaternion.identity;

	// ゼロベクトル
	public static Vector3		mVector3Zero = Vector3.zero;

	/// <summary>
	/// 2点間の距離
	/// </summary>
	public static float Length(Vector3 _a, Vector3 _b)
	{
		return (_a - _b).magnitude;
	}

	/// <summary>
	/// 2次元(XY)の外積
	/// </summary>
	public static float Vec2Cross(Vector3 _a, Vector3 _b)
	{
		// This is the Z of the 3D cross product. It is positive when _b turns counterclockwise
		// from _a, for example (1,0) and (0,1) give 1.
		return _a.x * _b.y - _a.y * _b.x;
	}

	/// <summary>
	/// 中心を軸回りに角度(度)だけ回した座標
	/// </summary>
	public static Vector3 PosRotation2D(Vector3 _pos, Vector3 _center, float _angle, AXIS _axis)
	{
		Vector3 axis = _axis == AXIS.X ? Vector3.right : (_axis == AXIS.Y ? Vector3.up : Vector3.forward);
		// The offset from the center is rotated and then added back. For example, (1,0,0) rotated
		// around the origin by 90 on Z gives (0,1,0).
		return _center + Quaternion.AngleAxis(_angle, axis) * (_pos - _center);
	}

	/// <summary>
	/// 値が基準値から範囲内か
	/// </summary>
	public static bool ChackRange(float _value, float _standard, float _range)
	{
		// The check is inclusive: value 5, standard 3 and range 2 count as in range.
		return Mathf.Abs(_value - _standard) <= _range;
	}

	/// <summary>
	/// 配列を混ぜる
	/// </summary>
	public static T[] ShuffleList<T>(T[] _list)
	{
		// Shuffles in place from the end, swapping each slot with a random slot at or before it.
		// Random.Range excludes its int maximum, hence i + 1. The returned array is the one that
		// was passed in.
		for (int i = _list.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T tmp = _list[i];
			_list[i] = _list[j];
			_list[j] = tmp;
		}
		return _list;
	}
}
