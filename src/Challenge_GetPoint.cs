/*
 * Tracks the distinct player-tagged colliders currently inside this trigger and reports their
 * count multiplied by GET_POINT. OnTriggerStay adds colliders not yet listed, and OnTriggerExit
 * removes listed ones, so the list reflects current occupancy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// あたったら何かをするチャレンジ
/// </summary>
public class Challenge_GetPoint : MonoBehaviour 
{
		public bool STOP_FLG;
		[SerializeField]
		private int GET_POINT;
		

		//停止判定を行う速度を管理するフロート型の変数
		private float STOP_SPEED = 0.05f;							
		/// <summary>
		/// Kept free of duplicates because every addition first goes through CheckHitObj.
		/// </summary>
		private List<GameObject> mInObj = new List<GameObject>();
		private int mInFlg;


		void Awake()
		{
		
		}
		
		void Update () 
		{
		
		}
		///<summary>
		///Colliderのtriggerが実行中
		///引数に相手のColliderが自動で入ります
		///</summary> 
		void OnTriggerStay(Collider other)
		{
				//触れたのがプレイヤーだったら
				if(other.tag == Challenge_Data.TAG_PLAYER && other.transform.parent.rigidbody)
				{
						// CheckHitObj returns true only when the object is not yet in the list.
						if(CheckHitObj(other.gameObject))
						{
								mInObj.Add(other.gameObject);
						}

				}

				//触れたのがプレイヤーだったら
				if(other.tag == Challenge_Data.TAG_PLAYER && other.transform.parent.rigidbody && 
				   !other.transform.parent.GetComponent<Challenge_Player>())
				{
						if(CheckHitObj(other.gameObject))
						{
								mInObj.Add(other.gameObject);
						}
				}
		}


		///<summary>
		///Colliderのtriggerが抜けた
		///引数に相手のColliderが自動で入ります
		///</summary>
		void OnTriggerExit(Collider other)
		{
				// Removes only objects that are listed (CheckHitObj false); exits of unlisted
				// objects are ignored.
				if(!CheckHitObj(other.gameObject))
				{
						mInObj.Remove(other.gameObject);
				}

		}

		/// <summary>
		/// Linear search; returns true when _inObj is absent and false when it is already present.
		/// </summary>
		private bool CheckHitObj(GameObject _inObj)
		{
				//現在触れているボールかどうか確認する
				for(int i = 0; i < mInObj.Count; i++)
				{
						//同一のボールの場合は処理を抜ける
						if(mInObj[i] == _inObj)
						{
								return false;
						}
				}	
				return true;	
		}

		public int GetPoint()
		{
				// Example: three player objects inside with GET_POINT 10 give 30; an empty list
				// gives 0.
				return mInObj.Count*GET_POINT;
		}
		
}
