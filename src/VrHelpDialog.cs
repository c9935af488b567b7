/*
 * Opens and closes a help dialog by tweening a background's alpha and scaling the dialog panel,
 * and starts the VR classroom in one- or two-eye mode. Whether the dialog is open is read from the
 * background's active state, which Open sets and CloseComplete clears. isDialogAnimation stays
 * true from the start of an open or close tween until its end callback, and blocks the OK button
 * meanwhile. The mode buttons store the eye choice in Scene_VRClassroom's static flag before
 * asking the scene manager to load that scene. All buttons do nothing while the scene manager
 * reports a fade.
 */
using UnityEngine;

public class VrHelpDialog : MonoBehaviour {
	[SerializeField][Header("ヘルプ開閉時間")]
	private float					OPEN_TIME = 0.5f;
	[SerializeField][Header("背景")]
	private tk2dSpriteController	backGround;
	private Color					colorTemp;
	[SerializeField][Header("背景フェードAlpha値")]
	private float					FADE_ALPHA = 0.5f;
	[SerializeField][Header("ダイアログ")]
	private GameObject				dialog;

	private bool					isDialogAnimation;

	/// <summary>
	/// ヘルプメニューを開く
	/// </summary>
	public void Open(){
		if( IsOpen() ){
			return;
		}

		isDialogAnimation = true;
		iTween.Stop( backGround.gameObject );
		// Only alpha changes, so the background keeps its tint. It reaches FADE_ALPHA in half the
		// open time; for example, OPEN_TIME 0.5 gives 0.25 s.
		colorTemp = backGround.SpriteColor;
		colorTemp.a = FADE_ALPHA;
		backGround.gameObject.SetActive( true );
		iTween.ColorTo( backGround.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f ) );

		iTween.Stop( dialog );
		// Stopping any tween and zeroing the scale makes every open grow from nothing.
		dialog.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		dialog.SetActive( true );
		iTween.ScaleTo( dialog, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete" ) );
	}

	public void OpenComplete(){
		isDialogAnimation = false;
		Debug.Log( "OpenComplete" );
	}
	public void ClickOkButton(){
		//フェード中はクリックを遮断する
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}

		//開いていない、演出中ならば処理しない
		if( !IsOpen() || isDialogAnimation ){
			return;
		}

		Close();
	}
	/// <summary>
	/// Does no open check of its own. The background fades over the full OPEN_TIME, unlike the half
	/// time used by Open.
	/// </summary>
	public void Close(){
		isDialogAnimation = true;
		iTween.Stop( backGround.gameObject );
		colorTemp = backGround.SpriteColor;
		colorTemp.a = 0.0f;
		iTween.ColorTo( backGround.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME ) );

		iTween.Stop( dialog );
		dialog.transform.SetLocalScale( 1.0f, 1.0f, 1.0f );
		iTween.ScaleTo( dialog, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete" ) );
	}
	/// <summary>
	/// Reached through the scale tween's end callback by name. Hiding the background here is what
	/// makes IsOpen return false.
	/// </summary>
	void CloseComplete(){
		backGround.gameObject.SetActive( false );
		isDialogAnimation = false;
	}
	public bool IsOpen(){
		return backGround.gameObject.activeSelf;
	}
	public void ClickOneEyeButton(){
		//フェード中はクリックを遮断する
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}

		// Setting the flag before NextScene lets the new scene's Awake read it.
		Scene_VRClassroom.SetTwoEyes( false );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.VR_CLASSROOM, LoadingManager.FADE_TYPE.OUT, false );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false, 0.0f, 1.0f, 1.0f );
	}
	public void ClickTwoEyesButton(){
		//フェード中はクリックを遮断する
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ){
			return;
		}

		// Same as the one-eye button, but with two-eye mode stored.
		Scene_VRClassroom.SetTwoEyes( true );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.VR_CLASSROOM, LoadingManager.FADE_TYPE.OUT, false );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02, false, 0.0f, 1.0f, 1.0f );
	}
}
