/*
 * At start, attaches the chain's first and last joints to the rigidbodies of player erasers 0 and
 * 1, so the two players are physically linked.
 */
using UnityEngine;

public class Stage_CommonDestiny : MonoBehaviour {

	[Header("先頭ジョイント")]
	[SerializeField]
	private CharacterJoint startChain;

	[SerializeField]
	[Header("末尾ジョイント")]
	private CharacterJoint endChain;

	// Use this for initialization
	void Start ()
	{
		this.startChain.connectedBody = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(0).rigidbody;
		this.endChain.connectedBody = SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(1).rigidbody;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
