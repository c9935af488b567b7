/*
 * On Start, registers the lemons with the stage manager and reparents them under the stage
 * transform. When this object is destroyed, destroys each lemon that still exists.
 */
using UnityEngine;

//ぶら下がってる檸檬を管理するスクリプト
public class Challenge_LemonController : MonoBehaviour 
{
		//ぶら下がってる檸檬
		public Challenge_Object[] mLemons;

		void Start () 
		{
				//檸檬を登録
				SingletonCustom<Challenge_StageManager>.Instance.AddObject(mLemons);

				for(int i = 0; i < mLemons.Length; i++)
				{
						// After reparenting, the lemons are no longer children of this object, so
						// they would not be destroyed along with it; OnDestroy removes them
						// explicitly.
						mLemons[i].transform.parent = SingletonCustom<Challenge_StageManager>.Instance.GetStageTransform();
				}
		}
		
		void OnDestroy()
		{
				//檸檬を破壊
				for(int i = 0; i < mLemons.Length; i++)
				{
						// Unity's null equality also matches destroyed objects, so lemons already
						// destroyed are skipped.
						if(mLemons[i] != null)
						{
								Destroy(mLemons[i].gameObject);
						}
				}
		}
}
