/*
 * Singleton that switches between the game's screens. NextScene records the target and starts a
 * fade through LoadingManager. LoadScene hides ads, shifts the current screen to past, and shows
 * the target in one of three ways: it reactivates a cached screen object, instantiates one from
 * Resources, or, for the VR classroom, loads a real Unity scene in landscape. DestroyScene handles
 * the current screen: main, challenge and Go Eraser screens are destroyed and memory reclaimed,
 * while other screens are only deactivated for reuse. Escape, Home or Menu opens the finish dialog
 * while no fade runs.
 */
using UnityEngine;
using System;

public class SceneManager : SingletonCustom<SceneManager> {
	
	public LoadingManager	mLoadingManager;
	private SCENE_TYPE		mPastScene;					// 何時のシーンか
	private SCENE_TYPE		mNowScene;					// 今のシーン
	private SCENE_TYPE		mNextScene;					// 次のシーン
	/// <summary>
	/// Indexed by (int)SCENE_TYPE. A non-null entry means that screen is live or cached inactive,
	/// and NextScene uses this to choose its fade argument.
	/// </summary>
	private GameObject[]	mSceneObject;				// シーンオブジェクト
	private GameObject[]	mSceneObjectPref;			// シーンオブジェクトのプレファブ
	
	public Transform		mDialogAnchor;				// ダイアログを作るアンカー
	public GameObject		mDialogManagerPref;			// ダイアログのプレファブ
	public bool				mDialogCreateFlg;			// ダイアログ作成が終わったか

	// その他管理系プレファブ入れ
	[SerializeField]
	private GameObject		mOtherManagerAnchorPref;	// プレファブを入れるところ
	private GameObject		mOtherManagerAnchor;		// はじめにインスタンスするもの

	/// <summary>
	/// ロードするシーンの名前一覧
	/// </summary>
	private string[] LOAD_SCENE_NAME = new string[]{
		"Scene_Title", "Scene_Main", "Scene_Challenge", "Scene_SingleAreaSelect", "Scene_SchoolSeries", "Scene_PartyModeSelect", "Scene_GoEraser", "Scene_VRClassroom"
	};

	[SerializeField, Header("開始シーン")]
	private SCENE_TYPE START_SCENE = SCENE_TYPE.TITLE;	// 開始シーン

	[SerializeField]
	private FinishDialog finishDialog = null;

	// シーン
	public enum SCENE_TYPE {
		TITLE,		// タイトル
		MAIN,		// メイン
		CHALLENGE,	// チャレンジ
		SINGLE_AREA_SELECT,	// シンゴルエリア
		SCHOOL_SERIES,	// パーティ
		PARTY_MODE_SELECT,	// パーティモードセレクト
		GO_ERASER_MODE,		// GoEraserMode
		VR_CLASSROOM,		// VR教室

		// 以下便利な値
		MAX,	// 最大個数
	}
	
	// Use this for initialization
	void Start () {
		// 管理する配列生成
		mSceneObject = new GameObject[(int)SCENE_TYPE.MAX];
		mSceneObjectPref = new GameObject[(int)SCENE_TYPE.MAX];

		// 現在シーン情報を初期化
		mPastScene = mNowScene = mNextScene = START_SCENE;

		// 最初のシーンのロード
		NextScene(mNowScene);

		mDialogCreateFlg = false;

		// With vSync disabled, targetFrameRate takes effect and caps the game at 60 fps; with
		// vSync on, the target would be ignored.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	void Update () {

		// フェードが終わるまでリターンする
		if (mLoadingManager.GetFadeFlg()) return;

		// 戻るキー
		if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			
			// 終了ダイアログ
			finishDialog.Open();
			
			return;
		}
	}
	
	// Yes
	public void ResultFinishGameDialogYes() {
		Application.Quit();
	}

	// No
	public void ResultFinishGameDialogNo() {

	}

	/// <summary>
	/// 次のシーンに変える
	/// </summary>
	public void NextScene(SCENE_TYPE _scene, LoadingManager.FADE_TYPE _type = LoadingManager.FADE_TYPE.OUT, bool _NonLoadingScene = false) {

		// フェード中ならリターンする
		if (mLoadingManager.GetFadeFlg()) return;

		// その他管理するものアンカーがなければインスタンスする
		if (!mOtherManagerAnchor && _scene != SCENE_TYPE.TITLE) {
			// Created once, on the first move to any screen other than the title, as a sibling of
			// this object under its parent.
			mOtherManagerAnchor = Instantiate(mOtherManagerAnchorPref, transform.parent.position, Quaternion.identity) as GameObject;
			mOtherManagerAnchor.transform.parent = transform.parent;
		}

		// 次のシーンが指定したシーンに変わり
		mNextScene = _scene;
		
		// A cached screen object or the _NonLoadingScene flag passes 0 as the last fade argument,
		// and a fresh load passes 15. For example, returning to a deactivated title screen passes
		// 0.
		if(mSceneObject[(int)_scene] || _NonLoadingScene)	// インスタンスしていたら
			mLoadingManager.STATE_FADE(_type, true, 0);
		else
			mLoadingManager.STATE_FADE(_type, true, 15);
		
		// ポーズのフラグ
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
	}

	/// <summary>
	/// 現在のシーンを破壊する
	/// </summary>
	public void DestroyScene(SCENE_TYPE _scene = SCENE_TYPE.MAX) {

		// メインシーンとチャレンジシーンじゃなかったら、非表示にする
		if(mSceneObject[(int)mNowScene] != null) {
			// MAIN, CHALLENGE and GO_ERASER_MODE are rebuilt from scratch on their next entry.
			// Other screens stay in mSceneObject inactive, so LoadScene can reactivate them.
			if (mNowScene == SCENE_TYPE.MAIN ||
			    mNowScene == SCENE_TYPE.CHALLENGE ||
			    mNowScene == SCENE_TYPE.GO_ERASER_MODE ) {
				Destroy(mSceneObject[(int)mNowScene]);
				mSceneObject[(int)mNowScene] = null;

				//Prefab破棄
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
			else {
				mSceneObject[(int)mNowScene].SetActive(false);
			}
		}
	}

	/// <summary>
	/// シーンをロードする
	/// </summary>
	public void LoadScene(SCENE_TYPE _scene = SCENE_TYPE.MAX) {
		// 最大値だったら次の値にする
		if (_scene == SCENE_TYPE.MAX) { _scene = mNextScene; }
		
		// 広告を非表示に
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
		AdManager.Instance.FelloActive(true);
		for( int i=0; i<4; ++i )
		{
			AdManager.Instance.ShowIMobileIcon(i, false);
		}
		AdManager.Instance.HideNativeAd(true);
		
		// mNowScene takes mNextScene even when an explicit _scene was passed, so the stored
		// current screen follows the last NextScene call rather than the argument.
		mPastScene = mNowScene;		// 前のシーンを格納する
		mNowScene = mNextScene;		//　現在のシーンを格納する
		
		// 横画面シーンにする
		if(mNextScene == SCENE_TYPE.VR_CLASSROOM) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// The VR classroom is a separate Unity scene loaded by name rather than a prefab under
			// this object, so it gets no mSceneObject entry.
			Application.LoadLevel(LOAD_SCENE_NAME[(int)_scene]);
		}
		else if(mSceneObject[(int)_scene] != null) {
			// シーンが保持させているオブジェクトを復活させる
			mSceneObject[(int)_scene].SetActive(true);
		}
		else {	// シーンのインスタンスがなかったら
			if (mSceneObjectPref[(int)_scene] == null) {
				mSceneObjectPref[(int)_scene] = Resources.Load(LOAD_SCENE_NAME[(int)_scene]) as GameObject;
			}
			mSceneObject[(int)_scene] = Instantiate(mSceneObjectPref[(int)_scene], transform.position, Quaternion.identity) as GameObject;
			mSceneObject[(int)_scene].transform.parent = transform;
			// After instantiating, the prefab reference is dropped and unused assets are unloaded,
			// unless the new current screen is MAIN or CHALLENGE; those prefabs stay cached for
			// their repeated rebuilds.
			if(mNowScene != SCENE_TYPE.MAIN && mNowScene != SCENE_TYPE.CHALLENGE &&
				mSceneObjectPref[(int)_scene] != null){
				mSceneObjectPref[(int)_scene] = null;
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
		}

		// ダイアログを閉じる
		SingletonCustom<Tk2dDialogManager>.Instance.DirectDialogClose();
	}

	/// <summary>
	/// アプリケーションを閉じる
	/// </summary>
	public void ApplicationQuit() {

		Debug.Log("ApplicationQuit");
	}

	
	/// <summary>
	/// フェードフラグを取得する
	/// </summary>
	/// <returns>フレードフラグ</returns>
	public bool GetFadeFlg() {
		return mLoadingManager.GetFadeFlg();
	}
	
	/// <summary>
	/// 今指定したシーンかどうか
	/// </summary>
	public bool CheckNowScene(SCENE_TYPE _scene) {
		return mNowScene == _scene;
	}

	/// <summary>
	/// 過去指定したシーンかどうか
	/// </summary>
	public bool CheckPastScene(SCENE_TYPE _scene) {
		return mPastScene == _scene;
	}
	
	/// <summary>
	/// 現在のシーンを取得
	/// </summary>
	/// <returns>現在のシーン</returns>
	public SCENE_TYPE GetNowScene() {
		return mNowScene;
	}
	
	/// <summary>
	/// 過去のシーンを取得
	/// </summary>
	/// <returns>過去のシーン</returns>
	public SCENE_TYPE GetPastScene() {
		return mPastScene;
	}
}
