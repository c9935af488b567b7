/*
 * Before each camera renders the object, copies its world position and scale, plus that camera's
 * view matrix and its inverse, into its material.
 */
using UnityEngine;

public class ParticleScaling : MonoBehaviour
{
	//GameObjectで行列を取ってこれないので、スクリプト経由で取ります。
	public void OnWillRenderObject ()
	{
		renderer.material.SetVector ("_Center", transform.position);
		renderer.material.SetVector ("_Scaling", transform.lossyScale);
		renderer.material.SetMatrix ("_Camera", Camera.current.worldToCameraMatrix);
		renderer.material.SetMatrix ("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
	}
}
