/*
 * Runs the VR classroom scene. On start it applies the one- or two-eye choice held in a static
 * flag, fades in, starts the scene music, and pops up a dialog with a scale animation when the
 * device has no gyroscope. Each frame it refreshes an FPS readout, advances any running fade, and
 * treats the Escape key like the return button. A fade-out ends by showing the loading image and
 * loading Scene_Main. A fade-in ends by hiding the fade image. The return and dialog buttons are
 * ignored while a fade runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scene_VRClassroom : MonoBehaviour {
	public enum FadeType{
		NONE,
		IN,
		OUT
	}
	[SerializeField][Header("フェード時間")]
	private float		FADE_TIME = 0.5f;
	[SerializeField]private Cardboard	cardboardMain;
	private float		fadeTime;
	[SerializeField][Header("フェード")]
	private Image		fade;
	[SerializeField][Header("読み込み中")]
	private Image		loading;
	private Color		fadeColor;
	[SerializeField][Header("ジャイロ未搭載ダイアログ")]
	private RectTransform	noFuncGyroscopeDialog;
	private FadeType	fadeType;

	[SerializeField][Header("FPS")]
	private Text		fps;
	private int			frameCount;
	private float		prevTime;
	/// <summary>
	/// Static so the choice survives scene loads; VrHelpDialog sets it through SetTwoEyes before
	/// this scene is loaded.
	/// </summary>
	private static bool	isTwoEyes = false;
	private bool		isDialogAnimation = false;

	void Awake(){
		// Runs in Awake so the mode is in place before Start and before CameraControl's first
		// Update checks it.
		cardboardMain.VRModeEnabled = isTwoEyes;
	}


	public static void SetTwoEyes( bool _isTwoEyes ){
		isTwoEyes = _isTwoEyes;
	}
	public static bool IsTwoEyes(){
		return isTwoEyes;
	}

	// Use this for initialization
	void Start () {
		//フェードインを行う
		FadeStart( FadeType.IN );

		if (SingletonCustom<AudioManager>.Instance != null)
		{
			//BGM再生
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.VR_CLASSROOM, true, 0.0f, 0.5f, 1.0f);
		}

		frameCount = 0;
		prevTime   = 0.0f;


		//ジャイロに対応していなければダイアログを表示する
		if( !SystemInfo.supportsGyroscope ){
			Debug.Log( "ジャイロに対応していない" );
			isDialogAnimation = true;
			// Stopping any running tween and zeroing the scale makes the pop-up always grow from
			// nothing.
			iTween.Stop( noFuncGyroscopeDialog.gameObject );
			noFuncGyroscopeDialog.SetLocalScale( 0.0f, 0.0f, 1.0f );
			noFuncGyroscopeDialog.gameObject.SetActive( true );
			iTween.ScaleTo( noFuncGyroscopeDialog.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete", iTween.PARAM_LIST.DELAY, 0.5f ) );
		}
	}
	public void OpenComplete(){
		isDialogAnimation = false;
		Debug.Log( "OpenComplete" );
	}
	/// <summary>
	/// Frees unused assets and forces a collection when the scene is torn down.
	/// </summary>
	void OnDestroy(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Counts frames and, once at least half a second of real time has passed, shows frames divided
	/// by elapsed time. For example, 30 frames in 0.5 s shows 60. Because prevTime starts at 0, the
	/// first reading spans the time since startup.
	/// </summary>
	void UpdateFPS(){
		frameCount ++;
		float time = Time.realtimeSinceStartup - prevTime;
		
		if( time >= 0.5f ){
			fps.text = "FPS" + System.Environment.NewLine + (frameCount/time);
			frameCount = 0;
			prevTime   = Time.realtimeSinceStartup;
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateFPS();

		FadeUpdate();


		//Android用
		if( Input.GetKeyDown( KeyCode.Escape )){
			ClickReturnButton();
		}
	}

	/// <summary>
	/// fadeTime counts down from FADE_TIME to 0. A fade-in sets alpha to fadeTime/FADE_TIME, going
	/// from 1 to 0, and a fade-out uses the inverse. For example, with FADE_TIME 0.5, after 0.2 s a
	/// fade-in alpha is 0.6 and a fade-out alpha is 0.4.
	/// </summary>
	void FadeUpdate(){
		switch( fadeType ){
			case FadeType.NONE:
				break;
			default:
				if( fadeTime > 0.0f ){
					// Clamping at zero makes the last frame land exactly on full or zero alpha.
					fadeTime = Mathf.Max( 0.0f, fadeTime - Time.deltaTime );
					fadeColor = fade.color;
					switch( fadeType ){
						case FadeType.IN:
							fadeColor.a = fadeTime / FADE_TIME;
							break;
						case FadeType.OUT:
							fadeColor.a = 1.0f - fadeTime / FADE_TIME;
							break;
					}
					fade.color = fadeColor;
					if( fadeTime <= 0.0f ){
						if( fadeType == FadeType.OUT ){
							loading.gameObject.SetActive(true);
							Application.LoadLevel( "Scene_Main" );
						}else{
							fade.gameObject.SetActive( false );
						}
						fadeType = FadeType.NONE;
					}
				}
				break;
		}
	}
	public void ClickReturnButton(){
		//フェード中はクリックを遮断する
		if( IsFade() ){
			return;
		}

		//縦にする
		Screen.orientation = ScreenOrientation.Portrait;

		FadeStart( FadeType.OUT );
	}
	/// <summary>
	/// Sets the starting alpha, shows the fade image and restarts the timer; calling it mid-fade
	/// restarts from the beginning.
	/// </summary>
	public void FadeStart( FadeType _type ){
		fadeType = _type;
		fadeColor = fade.color;
		switch( _type ){
			case FadeType.IN:
				fadeColor.a = 1.0f;
				break;
			case FadeType.OUT:
				fadeColor.a = 0.0f;
				break;
		}
		fade.color = fadeColor;
		fade.gameObject.SetActive( true );
		fadeTime = FADE_TIME;
	}
	public bool IsFade(){
		return fadeType != FadeType.NONE;
	}
	public void ClickChangeCameraMode(){
		// Toggles only the live Cardboard setting, not the static isTwoEyes flag. While VR mode is
		// on, CameraControl ignores drags.
		cardboardMain.VRModeEnabled = !cardboardMain.VRModeEnabled;
	}
	public void ClickNoFuncGyroscopeDialog(){
		//フェード中はクリックを無効化する
		if( IsFade() ){
			return;
		}

		// Starts the dialog from full scale and shrinks it to zero over 0.5 s.
		iTween.Stop( noFuncGyroscopeDialog.gameObject );
		noFuncGyroscopeDialog.SetLocalScale( 1.0f, 1.0f, 1.0f );
		iTween.ScaleTo( noFuncGyroscopeDialog.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete" ) );
	}
}
