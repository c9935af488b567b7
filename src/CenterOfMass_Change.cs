using UnityEngine;

public class CenterOfMass_Change : MonoBehaviour 
{
	public Transform mCenterObj = null;
	
	void Awake()
	{
		// Set in Awake so the mass centre is in place before the first physics step.
		rigidbody.centerOfMass = transform.position - mCenterObj.position;
	}
}
