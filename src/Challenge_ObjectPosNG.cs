/*
 * Each frame, reports a failed attempt when any object in mTargetObj is at or below this object's
 * world height.
 */
using UnityEngine;

public class Challenge_ObjectPosNG : MonoBehaviour
{

	#region 判定を行いたいオブジェクト
	//===================================================
	// 判定を行いたいオブジェクト
	//===================================================
	[SerializeField] private GameObject[] 	mTargetObj;
	#endregion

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
		for( int i = 0; i < mTargetObj.Length; ++i )
		{
			Vector3		targetObjPos = mTargetObj[ i ].transform.position;

			// Compares world y only. Example: with this object at y 0 and a target at y -0.1, the
			// failure is reported on every frame while the target stays that low.
			if( targetObjPos.y <= transform.position.y )
			{
				Challenge_StageManager.Instance.SetGameOnceFailed( true );
			}
		}
		#endregion
	}
}
