using UnityEngine;

public class CenterOfMass_Change : MonoBehaviour 
{
	public Transform mCenterObj = null;
	
	void Awake()
	{
		// Set in Awake so the mass centre is in place before the first physics step. centerOfMass
		// follows the transform's position and rotation but not its scale.
		rigidbody.centerOfMass = Quaternion.Inverse(transform.rotation) * (mCenterObj.position - transform.position);
	}
}
