/*
 * Blacks out ambient light and hides the stage light while this object exists, restoring the saved
 * ambient colour on destroy.
 */
using UnityEngine;

public class Challenge_Darkness : MonoBehaviour {

	private Color mAmbientLight;

	void Awake()
	{
		mAmbientLight = RenderSettings.ambientLight ;
		RenderSettings.ambientLight = Color.black ;
	}

	void Start () {
		SingletonCustom<Challenge_StageManager>.Instance.SetVisibleLight(false);
	}

	void OnDestroy() {
		RenderSettings.ambientLight = mAmbientLight;
	}
}
