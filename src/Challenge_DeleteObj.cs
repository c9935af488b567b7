/*
 * Fades out and deactivates this object once the player touches it or, with STOP_FLG, touches it
 * while stopped. A TextMesh is tweened to transparent over 0.25 s and a tk2d sprite fades linearly
 * over 0.5 s, after which the object is disabled.
 */
using UnityEngine;

/// <summary>
/// Challenge_DeleteObj.
/// 判定の所に行くと徐々にオブジェクトを消す処理
/// </summary>
public class Challenge_DeleteObj : MonoBehaviour
{
	private TextMesh mTextMesh ;
	private tk2dSprite mSprite ;
	private Color	mAnimationColor;
	[SerializeField]
	private bool STOP_FLG = false ; // trueでキャラは止まっていないと消えない
	private Color mColor ;
	private bool mEraseFlg = false ;
	private float mEraseTime;

	void Start () 
	{
		// TextMeshプロパティを取得
		mTextMesh = transform.GetComponent<TextMesh>();
		if(mTextMesh != null)
		{
			// Gives the text a fixed render queue.
			mTextMesh.renderer.material.renderQueue = 1000;
			mColor = mTextMesh.color ;
		}
		mSprite = transform.GetComponent<tk2dSprite>();
		if ( mSprite != null )
		{
			mAnimationColor = mSprite.color;
		}
		// mColor becomes the tween target: the text's own colour with zero alpha.
		mColor.a = 0.0f ;
		mEraseTime = 0.0f ;
	}
	
	void Update () 
	{
		if(mEraseFlg)
		{
			mEraseTime += Time.deltaTime ;
			if ( mSprite != null )
			{
				// Linear from 1: at 0.25 s alpha is 0.5, and at 0.5 s it is 0.
				mAnimationColor.a = 1.0f - (mEraseTime / 0.5f);
				mSprite.color = mAnimationColor;
			}
			if(mEraseTime > 0.5f)
			{
				gameObject.SetActive(false) ;
			}
		}
	}

	void OnTriggerStay( Collider other )
	{
		// mEraseFlg makes the fade start only once.
		if(mEraseFlg)
			return ;

		if(STOP_FLG)
		{
			if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER && other.transform.parent.GetComponent<Challenge_Player>().IsStop())
			{
				iTween.ColorTo (gameObject,
				                iTween.Hash(	iTween.PARAM_LIST.COLOR, mColor,
				            				iTween.PARAM_LIST.TIME, 0.25f,
				            				iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeInQuart));
				
				mEraseFlg = true ;
				mEraseTime = 0.0f ;
			}
		}
		else
		{
			if(other.transform.parent.tag == Challenge_Data.TAG_PLAYER)
			{
				iTween.ColorTo (gameObject,
				                iTween.Hash(	iTween.PARAM_LIST.COLOR, mColor,
				            				iTween.PARAM_LIST.TIME, 0.25f,
				            				iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeInQuart));
				mEraseFlg = true ;
				mEraseTime = 0.0f ;
			}
		}
	}

	public bool IsErase() {
		return mEraseFlg;
	}
}
