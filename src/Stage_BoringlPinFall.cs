/*
 * While players are in standby, switches each fallen pin to its drop state, freezes its rotation
 * and disables its collider, so knocked pins stop interacting.
 */
using UnityEngine;

public class Stage_BoringlPinFall : MonoBehaviour {

	[Header("ピン")]
	[SerializeField]
	private Challenge_Object[] pin;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby() == false)
			return;

		for(int i = 0; i < pin.Length; i++){
			if(this.pin[i].IsFall()){
				this.pin[i].STATE_DROP();
				this.pin[i].rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				this.pin[i].collider.enabled = false;
			}
		}
	}
}
