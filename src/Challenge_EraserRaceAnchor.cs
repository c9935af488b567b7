using UnityEngine;

public class Challenge_EraserRaceAnchor : MonoBehaviour {

	private bool mStayFlg;

	private GameObject mStayObj;

	/// <summary>
	/// Cleared every physics step and set again by OnTriggerStay, so the flag only reflects stays reported
	/// since the last FixedUpdate.
	/// </summary>
	void FixedUpdate()
	{
		mStayFlg = false;
		mStayObj = null;
	}

	// 滞在しているか、
	public bool IsStay()
	{
		return mStayFlg;
	}

	// 滞在しているものの、オブジェクトを取得
	public GameObject GetStayObj()
	{
		return mStayObj;
	}

	// 滞在しているか、
	void OnTriggerStay( Collider _collider )
	{
		if( _collider.transform.parent.tag == Challenge_Data.TAG_ENEMY )
		{
			mStayObj = _collider.transform.parent.gameObject;
			mStayFlg = true;
		}
	}
}
