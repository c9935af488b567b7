using UnityEngine;

/// <summary>
/// Fails the stage when the current eraser's position falls to or below this object's height.
/// </summary>
public class Challenge_PlayerPosNG : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		#region 座標を判定させる
		//===================================================
		// 座標を判定させる
		//===================================================
		Vector3		targetObjPos = Challenge_PlayerManager.Instance.GetMyEraser( -1 ).transform.position;

		if( targetObjPos.y <= transform.position.y )
		{
			Challenge_StageManager.Instance.SetGameOnceFailed( true );
		}
		#endregion
	}
}
