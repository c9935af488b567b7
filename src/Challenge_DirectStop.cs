/*
 * Stops the player's forced straight travel when its parent-tagged collider stays in this trigger,
 * optionally only after a minimum unbroken contact time and with its motion zeroed. With
 * LENGTH_FLG set it instead clears the stage once the stopped player is within HIT_LENGTH of this
 * object. Update hides the object once the player manager reports finish, unless
 * NOT_FINISH_INVISIBLE is set.
 */
using UnityEngine;

/// <summary>
/// 特定判定に触れたら、プレイヤー強制直進止めるスクリプト
/// </summary>
public class Challenge_DirectStop : MonoBehaviour
{
	public bool LENGTH_FLG = false;
	public float HIT_LENGTH;
	
	[SerializeField]
	private bool TIME_CHECK_FLG = false ; // trueの場合チェック時間後有効
	private bool mContactFlg = false ; // 特定のオブジェクト接しているか
	private float mContactTime ; // 特定のオブジェクト接した時間
	[SerializeField]
	private bool RESET_VELOCITY = false ; 
	[SerializeField]
	private float CHECK_TIME = -1.0f ; // チェックを開始する時間
	[SerializeField]
	private bool NOT_FINISH_INVISIBLE = false ; // trueの場合終了後もオブジェクトを非表示にしない
	
	void Update () 
	{
		if(!NOT_FINISH_INVISIBLE) gameObject.SetActive(!SingletonCustom<Challenge_PlayerManager>.Instance.GetFinishFlg());
	}
	
	void FixedUpdate () 
	{
		
		// 接している場合は加算
		if(mContactFlg)
		{
			// Inside FixedUpdate, deltaTime is the fixed physics step.
			mContactTime += Time.deltaTime ;
		}
		else
		{
			mContactTime = 0.0f ;
		}
		// The contact flag is cleared every physics step and set again by OnTriggerStay, so mContactTime
		// keeps running only while contact is unbroken.
		mContactFlg = false;
	}
	
	void OnTriggerEnter( Collider other )
	{
	}
	
	void OnTriggerStay( Collider other ) 
	{
		if(LENGTH_FLG)
		{
			if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER && other.transform.parent.GetComponent<Challenge_Player>().IsStop())
			{
				Vector3 vec1 = transform.position ;
				Vector3 vec2 = other.transform.parent.position ;
				
				if(Vector3.Distance(vec1, vec2) <= HIT_LENGTH)
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
				}
			}
		}
		else
		{
			if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
			{
				if(TIME_CHECK_FLG) // タイム計測してから作動する場合
				{
					if(mContactTime >= CHECK_TIME)
					{
						other.transform.parent.GetComponent<Challenge_Player>().SetDirectStopFlg(true);
						if(RESET_VELOCITY)
						{
							other.transform.parent.rigidbody.velocity = CalcManager.mVector3Zero ;
							other.transform.parent.rigidbody.angularVelocity = CalcManager.mVector3Zero ;
						}
					}
					// Only this timed branch sets the contact flag, so mContactTime stays 0
					// otherwise.
					mContactFlg = true ;
				}
				else
				{
					other.transform.parent.GetComponent<Challenge_Player>().SetDirectStopFlg(true);
					if(RESET_VELOCITY)
					{
						other.transform.parent.rigidbody.velocity = CalcManager.mVector3Zero ;
						other.transform.parent.rigidbody.angularVelocity = CalcManager.mVector3Zero ;
					}
				}
			}
		}
	}
}
