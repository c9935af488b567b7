/*
 * Fades a guide object out when something first collides with it. Its colour tweens to transparent
 * white over FADE_TIME, and the object is then deactivated.
 */
using UnityEngine;
using System.Collections;
public class GuideEffect : MonoBehaviour
{
    private bool mHitFlg;           //衝突フラグ
    private Color mColor;           //色
	private float FADE_TIME = 0.5f;	//消えるまでの時間

	void Awake()
	{
		// Target colour for the fade: white with zero alpha.
		mColor.a = 0;
		mColor.r = 1;
		mColor.g = 1;
		mColor.b = 1;
	}

    void Update()
    {
    }

    //非transform衝突
    void OnCollisionEnter(Collision collider)
    {
		Debug.Log("Guide Effect > OnCollisionEnter");

        // mHitFlg is never cleared here, so later collisions, including any after reactivation,
        // start no new fade.
        if (!mHitFlg)
        {
            mHitFlg = true;

            iTween.ColorTo(gameObject, iTween.Hash(
                           iTween.PARAM_LIST.COLOR, mColor,
                           iTween.PARAM_LIST.TIME, FADE_TIME,
                           iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));

			// Deactivation is timed to match the tween's length.
			StartCoroutine( DisableGuideEffect(FADE_TIME) );

        }
    }

    IEnumerator DisableGuideEffect( float _waitTime = 0f)
	{
        yield return new WaitForSeconds(_waitTime);
        gameObject.SetActive(false);
	}
}
