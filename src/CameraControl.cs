/*
 * Lets the user rotate this object by dragging the mouse or touch while the Cardboard VR mode is
 * off, and does nothing while it is on. On press it copies the head's current rotation onto the
 * main rig so the drag starts from where the user was looking. Each held frame it passes the
 * pointer movement, scaled by ROT_SPEED and frame time, to AddLocalEulerAngles.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	[SerializeField]private Cardboard		  cardboardMain;
	[SerializeField]private CardboardHead	  cardboardHead;
	[SerializeField]private Transform		  cardboardHeadAnchor;
						private Vector3		  moveDir;
						private float		  ROT_SPEED = 5.0f;
	private bool isTouch;
	private Vector3    touchPos;
	private Vector3    touchPosPrev;
	private Vector3    touchDeltaPos;

	// Update is called once per frame
	void Update () {
		if( cardboardMain.VRModeEnabled ){
			return;
		}

		CamearMove();
	}

	void CamearMove(){
		if( Input.GetMouseButtonDown(0) ){
			isTouch = true;

			touchPosPrev = touchPos = Input.mousePosition;

			// Unparenting keeps the anchor's world pose fixed while the rig is rotated, and
			// reparenting afterwards keeps that pose under the new rig rotation.
			cardboardHeadAnchor.parent = null;
			cardboardMain.transform.rotation = cardboardHead.transform.rotation;
			cardboardHeadAnchor.parent = cardboardMain.transform;
		}else if( Input.GetMouseButtonUp(0) ){
			isTouch = false;
		}else{
			if( Input.GetMouseButton(0) ){
				touchPosPrev = touchPos;
				touchPos     = Input.mousePosition;

				touchDeltaPos = touchPos - touchPosPrev;

				// A 10-pixel drag to the right at ROT_SPEED 5 and a 0.02 s frame passes -1 as the
				// second angle.
				transform.AddLocalEulerAngles( touchDeltaPos.y * ROT_SPEED * Time.deltaTime, -touchDeltaPos.x * ROT_SPEED * Time.deltaTime, 0 );
			}
		}
	}
}
