/*
 * Extension methods that change one or a few parts of a Transform's world position, local
 * position, local scale or Euler angles and leave the rest as it was. Each single-axis setter
 * reads the current vector, changes one component and writes the whole vector back. The Add
 * methods use the same read-then-write step.
 */
using UnityEngine;

/// <summary>
/// Transform の座標・回転・拡縮を一要素ずつ変える拡張メソッド
/// </summary>
public static class TransformExtension
{
	// 座標
	public static void SetPosition(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.position = new Vector3(_x, _y, _z);
	}
	public static void SetPositionX(this Transform _trans, float _x)
	{
		// position returns a Vector3 struct by value, so changing pos.x alone would not move the
		// Transform. The assignment back is what applies the change, and it keeps y and z as they
		// were read.
		Vector3 pos = _trans.position;
		pos.x = _x;
		_trans.position = pos;
	}
	public static void SetPositionY(this Transform _trans, float _y)
	{
		Vector3 pos = _trans.position;
		pos.y = _y;
		_trans.position = pos;
	}
	public static void SetPositionZ(this Transform _trans, float _z)
	{
		Vector3 pos = _trans.position;
		pos.z = _z;
		_trans.position = pos;
	}

	// ローカル座標
	public static void SetLocalPosition(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localPosition = new Vector3(_x, _y, _z);
	}
	public static void SetLocalPositionX(this Transform _trans, float _x)
	{
		Vector3 pos = _trans.localPosition;
		pos.x = _x;
		_trans.localPosition = pos;
	}
	public static void SetLocalPositionY(this Transform _trans, float _y)
	{
		Vector3 pos = _trans.localPosition;
		pos.y = _y;
		_trans.localPosition = pos;
	}
	public static void AddLocalPositionY(this Transform _trans, float _y)
	{
		// This adds to the value instead of setting it: a local y of 2 with _y = 0.5 ends at 2.5,
		// and x and z stay unchanged.
		SetLocalPositionY(_trans, _trans.localPosition.y + _y);
	}

	// ローカル拡縮（Z を省くと今の値のまま）
	public static void SetLocalScale(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localScale = new Vector3(_x, _y, _z);
	}
	public static void SetLocalScale(this Transform _trans, float _x, float _y)
	{
		// The current z scale is read and passed on, so only x and y change.
		SetLocalScale(_trans, _x, _y, _trans.localScale.z);
	}
	public static void SetLocalScaleY(this Transform _trans, float _y)
	{
		Vector3 scale = _trans.localScale;
		scale.y = _y;
		_trans.localScale = scale;
	}

	// 回転
	public static void SetLocalEulerAngles(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localEulerAngles = new Vector3(_x, _y, _z);
	}
	public static void SetLocalEulerAnglesX(this Transform _trans, float _x)
	{
		// Unity rebuilds Euler angles from the stored rotation and reports them mostly in 0 to
		// 360. The axes left untouched can therefore come back as equal but different-looking
		// angles, such as 330 for -30.
		Vector3 rot = _trans.localEulerAngles;
		rot.x = _x;
		_trans.localEulerAngles = rot;
	}
	public static void SetLocalEulerAnglesY(this Transform _trans, float _y)
	{
		Vector3 rot = _trans.localEulerAngles;
		rot.y = _y;
		_trans.localEulerAngles = rot;
	}
	public static void SetLocalEulerAnglesZ(this Transform _trans, float _z)
	{
		Vector3 rot = _trans.localEulerAngles;
		rot.z = _z;
		_trans.localEulerAngles = rot;
	}
	public static void AddLocalEulerAngles(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localEulerAngles += new Vector3(_x, _y, _z);
	}
	public static void SetEulerAnglesY(this Transform _trans, float _y)
	{
		Vector3 rot = _trans.eulerAngles;
		rot.y = _y;
		_trans.eulerAngles = rot;
	}

	/// <summary>
	/// ワールドの回転角を各軸 0～360 で取得する（負の値は 360 を足して正にする）
	/// </summary>
	public static Vector3 GetNegativeNumberRotation(this Transform _trans)
	{
		Vector3 rot = _trans.eulerAngles;
		// Mathf.Repeat wraps each world angle into [0, 360): -30 becomes 330, 360 becomes 0 and
		// 370 becomes 10.
		return new Vector3(Mathf.Repeat(rot.x, 360.0f), Mathf.Repeat(rot.y, 360.0f), Mathf.Repeat(rot.z, 360.0f));
	}
}
