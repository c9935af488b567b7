/*
 * Debug panel for the challenge screens, active only when Challenge_Data.DEBUG is true. Toggling
 * the panel pauses or resumes the game. The clear and reset handlers rewrite the persisted clear
 * flags and then load the title scene in single mode, or the party-mode select scene in any other
 * mode, so the next screen reads the new flags. The screenshot handler hides chosen objects,
 * captures the screen through ScreenShotManager after the frame has rendered, and then shows the
 * objects again.
 */
using UnityEngine;
using System.Collections;

/// <summary>チャレンジでのデバック制御</summary>
public class Challenge_Debug : MonoBehaviour {

	public GameObject				mDebugAnchor;			//デバック系アンカー
	private Texture2D 				mScreenShotTex;			//スクショ保存用のテクスチャー
	public GameObject[] 			mScreenShotDisableObject;//スクショで消しておくオブジェクトネーム
	
	[SerializeField]
	private TextMesh				mTimeText;	//時間表示テキスト
	[SerializeField]
	private TextMesh				mTestText;	//テスト表示テキスト
	private System.DateTime			mDateTime;	//時間格納用
	private System.TimeSpan			mAddTime;

	//**************************************************	
	private void Awake (){

		//アクティブ管理
		transform.gameObject.SetActive(Challenge_Data.DEBUG);

		//スクショ系
		mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

	}

	//**************************************************
	private void Update (){

	}

	/// <summary>デバッグボタン押下時</summary>
	public void ClickDebugButton (){

		mDebugAnchor.SetActive(!mDebugAnchor.activeSelf);

		// timeScale follows the panel's new state: 0 while it is open freezes physics and
		// deltaTime-driven logic such as Challenge_Move's delay timer, and 1 restores normal
		// speed.
		if (mDebugAnchor.activeSelf == true) {
			Time.timeScale = 0.0f;
		}else{
			Time.timeScale = 1.0f;
		}

	}

	/// <summary>オールクリアボタン押下時</summary>
	public void ClickAllClear () {
		Debug.Log("ClickAllClear");

		// Visits all 18 area and stage slots and passes the current mode, although the stored key
		// does not depend on the mode; ClickAllReset walks the same slots and writes false.
		for (int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM; ++i) {
			for (int j = 0; j < Challenge_Data.CHALLENGE_ONESET_NUM; ++j) {
				Challenge_Data.SetChallengeClearData(Challenge_Data.GetChallengeTye(), i, j, true);
			}
		}

		// Loading a new scene after the write makes the next screen read the changed flags; single
		// mode goes back to the title, every other mode to party-mode select.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE) == true) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}else{	
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}

	}

	/// <summary>オールリセットボタン押下時</summary>
	public void ClickAllReset () {
		Debug.Log("ClickAllReset");

		for (int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM; ++i) {
			for (int j = 0; j < Challenge_Data.CHALLENGE_ONESET_NUM; ++j) {
				Challenge_Data.SetChallengeClearData(Challenge_Data.GetChallengeTye(), i, j, false);
			}
		}

		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE) == true) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}else{	
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}

	}

	/// <summary>一エリアクリアボタン押下時</summary>
	public void ClickOneClear () {
		Debug.Log("ClickAllClear");

		bool b = false;

		// Marks every uncleared stage in the first area that has one, then stops after finishing
		// that area. If area 0 is fully cleared and area 1 lacks stages 2 and 5, both are set and
		// area 2 is left untouched. If every stage is already cleared, nothing is written.
		for (int i = 0; i < Challenge_Data.CHALLENGE_SET_NUM; ++i) {
			for (int j = 0; j < Challenge_Data.CHALLENGE_ONESET_NUM; ++j) {
				if (Challenge_Data.GetChallengeClearData(Challenge_Data.GetChallengeTye(), i, j) == false) {
					Challenge_Data.SetChallengeClearData(Challenge_Data.GetChallengeTye(), i, j, true);
					b = true;
				}
			}
			if (b == true) {
				break;
			}
		}

		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE) == true) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}else{	
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}

	}

	/// <summary>一エリアリセットボタン押下時</summary>
	public void ClickOneAreaClear () {
		Debug.Log("ClickAllReset");

		// Only changes the scene; no clear flags are written here.
		if (Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.SINGLE) == true) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}else{	
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
		
	}

	/// <summary>1000P取得</summary>
	public void Click1000PGet () {
		GameSaveData.AddEraserPoint(1000);
	}

	/// <summary>スクショ</summary>
	public void ClickScreenShot (){

		// The objects are hidden before the coroutine starts, so they are absent from the frame
		// that gets captured.
		for( int i = 0; i < mScreenShotDisableObject.Length; i++ ) {

			mScreenShotDisableObject[i].SetActive(false);

		}

		StartCoroutine(ScreenShot ());
	}

	private IEnumerator ScreenShot (){

		// Waiting for the end of the frame lets it render with the objects hidden before the
		// capture call runs.
		yield return new WaitForEndOfFrame();
		
		// スクリーンショットを撮る
		string path = SingletonCustom<ScreenShotManager>.Instance.Shot("JPG");
		
		// The objects stay hidden until the end of one more frame before they are shown again.
		yield return new WaitForEndOfFrame();

		for( int i = 0; i < mScreenShotDisableObject.Length; i++ ) {
			
			mScreenShotDisableObject[i].SetActive(true);
			
		}

	}

	/*======================================================*/
	// Test
	/*======================================================*/
	public void ClickTest () {
		AdManager.Instance.ShowTapjoyOfferWall();
	}
}
