/*
 * Damps the player's linear and angular velocity when it hits or rests against this object,
 * through collisions or triggers. Hit damping applies on each entry; stay damping applies at most
 * once per DECAY_INTERVAL seconds, using a cooldown that Update counts down. Both parent-tagged
 * and self-tagged player colliders are handled.
 */
using UnityEngine;

public class Challenge_Cushion : MonoBehaviour
{
	[SerializeField]
	private bool HIT_EFFECT = false ;

	[SerializeField]
	private bool STAY_EFFECT = false ;

	[SerializeField]
	private float DECAY_POWER_HIT ;
	[SerializeField]
	private float DECAY_POWER_STAY ;
	/// <summary>
	/// When true only spin is damped.
	/// </summary>
	[SerializeField]
	private bool ROT_ONLY = false ;
	
	[SerializeField]
	private float DECAY_INTERVAL = 0.0f ;

	private float mDecayInterval ;
	
	void Start()
	{
		// The inspector values become multipliers: 2 gives 0.5 for velocity and 0.25 for spin,
		// since spin always uses half the multiplier.
		DECAY_POWER_HIT = 1 / DECAY_POWER_HIT ;
		DECAY_POWER_STAY = 1 / DECAY_POWER_STAY ;
		mDecayInterval = 0.0f ;
	}

	void Update()
	{
		mDecayInterval -= Time.deltaTime ;
	}
	
	void OnCollisionEnter( Collision col )
	{
		if(!HIT_EFFECT)
			return ;
		
		if(col.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			if(!ROT_ONLY)
				col.transform.parent.rigidbody.velocity *= DECAY_POWER_HIT ;
			col.transform.parent.rigidbody.angularVelocity *= DECAY_POWER_HIT / 2.0f ;
		}
	}
	
	void OnCollisionStay( Collision col )
	{
		// A DECAY_INTERVAL of 0 damps on every stay call.
		if(!STAY_EFFECT || mDecayInterval > 0.0f)
			return ;
		
		if(col.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			if(!ROT_ONLY)
				col.transform.parent.rigidbody.velocity *= DECAY_POWER_STAY ;
			col.transform.parent.rigidbody.angularVelocity *= DECAY_POWER_STAY / 2.0f ;
			mDecayInterval = DECAY_INTERVAL ;
		}
		// Not an else branch, so a collider matching both tag checks is damped twice in one call.
		if(col.transform.tag == Challenge_Data.TAG_PLAYER)
		{
			if(col.rigidbody != null) // 何の影響かエラーになってしまうので回避
			{
				if(!ROT_ONLY)
					col.rigidbody.velocity *= DECAY_POWER_STAY ;
				col.rigidbody.angularVelocity *= DECAY_POWER_STAY / 2.0f ;
				mDecayInterval = DECAY_INTERVAL ;
			}
		}
	}
	
	void OnTriggerEnter( Collider col )
	{
		if(!HIT_EFFECT)
			return ;
		
		if(col.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			if(!ROT_ONLY)
				col.transform.parent.rigidbody.velocity *= DECAY_POWER_HIT ;
			col.transform.parent.rigidbody.angularVelocity *= DECAY_POWER_HIT / 2.0f ;
		}
		else if(col.transform.tag == Challenge_Data.TAG_PLAYER && col.rigidbody)
		{
			if(!ROT_ONLY)
				col.rigidbody.velocity *= DECAY_POWER_HIT ;
			col.rigidbody.angularVelocity *= DECAY_POWER_HIT / 2.0f ;
		}
	}
	
	void OnTriggerStay( Collider col )
	{
		if(!STAY_EFFECT || mDecayInterval > 0.0f)
			return ;
		
		if(col.transform.parent.tag == Challenge_Data.TAG_PLAYER)
		{
			if(!ROT_ONLY)
				col.transform.parent.rigidbody.velocity *= DECAY_POWER_STAY ;
			col.transform.parent.rigidbody.angularVelocity *= DECAY_POWER_STAY / 2.0f ;
			mDecayInterval = DECAY_INTERVAL ;
		}
		if(col.transform.tag == Challenge_Data.TAG_PLAYER)
		{
			if(col.rigidbody != null) // 何の影響かエラーになってしまうので回避
			{
				if(!ROT_ONLY)
					col.rigidbody.velocity *= DECAY_POWER_STAY ;
				col.rigidbody.angularVelocity *= DECAY_POWER_STAY / 2.0f ;
				mDecayInterval = DECAY_INTERVAL ;
			}
		}
	}
}
