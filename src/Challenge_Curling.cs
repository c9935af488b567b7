/*
 * Each instance is a scoring ring trigger that keeps a list of the objects resting in it. The
 * instance flagged MAIN_PROCESSING scores all rings once stock is used up and everything has
 * stopped. Ring i is worth GET_POINT[i], and the stage clears when the sum reaches CLEAR_POINT.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Challenge_Curling : MonoBehaviour {

	[SerializeField]
	private bool MAIN_PROCESSING = false;
	[SerializeField]
	private int CLEAR_POINT;
	/// <summary>
	/// Indexed in step with mCurlingCircle.
	/// </summary>
	public	int[] GET_POINT;
	private int mTotalePoint ;
	
	public Challenge_Curling[] mCurlingCircle = null;
	private float STOP_SPEED = 0.05f ;
	
	private List<GameObject> mInObj = new List<GameObject>() ;
	public bool STOP_FLG = false;

	void Update () {
		// 全てのオブジェクトが止まってからポイント処理開始
		if(MAIN_PROCESSING && SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum() < 0 && IsAllStop() && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStop())
		{
			mTotalePoint = 0;
			for(int i = 0; i < mCurlingCircle.Length; i++)
			{
				for(int j = 0; j < mCurlingCircle[i].GetInObj().Count; j++)
				{
					if(CheckHitObj(mCurlingCircle[i].GetInObj()[j]))
					{
						// Counted objects join the main list, so CheckHitObj skips them in later
						// frames.
						mInObj.Add(mCurlingCircle[i].GetInObj()[j]) ;
//						ポイントを足していく
						mTotalePoint += GET_POINT[i];
					}
				}
			}
			Debug.Log("TotalePoint = " + mTotalePoint);
			if(mTotalePoint >= CLEAR_POINT)
				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			// ポイントを加算
			// クリアポイントより多ければ勝ち
		}
	}
	void OnTriggerStay( Collider other ) // 押し出したもの除外
	{
		// 押し出されていなければ
		if(CheckHitObj(other.transform.parent.gameObject))
		{
			mInObj.Add(other.transform.parent.gameObject) ;
            Debug.Log("mInObj " + mInObj.Count + " : " + other.transform.parent.gameObject.GetHashCode());
		}
	}
	
	void OnTriggerExit( Collider other )
	{
		// 無限ループを防止する
		for(int i = mInObj.Count-1; i >= 0; i--)
		{
			// 押し出されている場合はリストから除外
			if(mInObj[i] == other.transform.parent.gameObject)
			{
				mInObj.RemoveAt(i) ;
				Debug.Log("mInObj " + i + " : " + other.transform.parent.gameObject.GetHashCode());
			}
		}
	}
	
	bool IsAllStop()
	{
		for(int i = 0; i < mInObj.Count; i++)
		{
			// Only this instance's own list is checked, and a speed above 0.05 counts as moving.
			if(Vector3.Distance(mInObj[i].rigidbody.velocity, Vector3.zero) > STOP_SPEED)
				return false;
		}
		return true;
	}
	
	bool CheckHitObj(GameObject _inObj)
	{
		for(int i = 0; i < mInObj.Count; i++)
		{
			if(mInObj[i] == _inObj) // 相手リスト入っている場合はそれは押し出されていると判定として返す
			{
				Debug.Log ("if(mInObj[i].Equals(_inObj))");
				return false ;
			}
		}
		return true ;
	}
	public List<GameObject> GetInObj() 
	{
		return mInObj ;
	}
}
