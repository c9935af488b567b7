/*
 * Returns inspector-set field sizes by index (x as width, z as length), and edge coordinates
 * centered on this object's world position.
 */
using UnityEngine;

public class FieldSizeManager : MonoBehaviour {

	private const int FRONT_ANCHOR       = 0;
	private const int REAR_ANCHOR        = 1;
	private const int LEFT_ANCHOR        = 2;
	private const int RIGHT_ANCHOR       = 3;

	[SerializeField]
	private Vector3[] mFieldSizeData;

	private void OnDrawGizmos()
	{
	}

	public float GetFieldLength(int _no)
	{
		// An index outside the array logs an error and returns 0.
		if(_no < mFieldSizeData.Length && _no >= 0)
		{
			return mFieldSizeData[_no].z;
		}

		Debug.LogError("No Field Data");
		return 0.0f;
	}

	public float GetFieldWidth(int _no)
	{
		if(_no < mFieldSizeData.Length && _no >= 0)
		{
			return mFieldSizeData[_no].x;
		}

		Debug.LogError("No Field Data");
		return 0.0f;
	}

	/// <summary>
	/// 机の位置を返す
	/// </summary>
	/// <param name="_no">機の番号</param>
	/// <param name="_pos">返してほ欲しい位置</param>
	/// <returns>返す値</returns>
	public float GetPos(int _no, int _pos)
	{
		// Each edge sits half the size away from the object's position: with position z 10 and
		// length 4, front is 8 and rear is 12; any other _pos returns 0.
		switch( _pos )
		{
		//前
			case FRONT_ANCHOR:
			return transform.position.z - (mFieldSizeData[_no].z*0.5f);
			//後ろ
			case REAR_ANCHOR:
			return transform.position.z + (mFieldSizeData[_no].z*0.5f);
			//左
			case LEFT_ANCHOR:
			return transform.position.x - (mFieldSizeData[_no].x*0.5f);
			//右
			case RIGHT_ANCHOR:
			return transform.position.x + (mFieldSizeData[_no].x*0.5f);
		}
		return 0.0f;
	}
}
