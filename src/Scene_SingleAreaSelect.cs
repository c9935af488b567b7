/*
 * Single-player area picker. Static helpers store the chosen area, a start-from-first-area flag
 * and per-area unlock flags in PlayerPrefs, saving after each write. On enable, area 0 is marked
 * unlocked, lock overlays are hidden for unlocked areas and the bottom banner is shown. Start
 * hands this object to each button so that their clicks come back to ClickButton, which records
 * the area and where endless progress resumes before moving to the main screen.
 */
using UnityEngine;

public class Scene_SingleAreaSelect : MonoBehaviour {
	
	public SingleAreaSelect_Button[]	mButton;
	public GameObject		mLeftArrow;
	public GameObject		mRightArrow;
	public ScrollManager	mScrollManager;
	
	// ロックオブジェクト
	public GameObject[]		mLockObj;

	// テキスト
	public TextMesh[]		mAreaText;
	
	/// <summary>
	/// 選択したエリアのPlayerPrefsキー
	/// </summary>
	public static readonly string PREF_SINGLE_AREA_SELECT_NO = "PREF_SINGLE_AREA_SELECT_NO";
	
	// エリア開始時に最初に始めるか
	public static readonly string PREF_START_FIRST_AREA = "PREF_START_FIRST_AREA";

	/// <summary>
	/// エリアアンロックのPlayerPrefsキー
	/// </summary>
	public static readonly string PREF_SINGLE_AREA_UNLOCK = "PREF_SINGLE_AREA_UNLOCK";
	
	/// <summary>
	/// 選択したエリアを保存する
	/// </summary>
	/// <param name="_no">選択エリア</param>
	public static void SetSelectAreaNo(int _no) {
		PlayerPrefs.SetInt(PREF_SINGLE_AREA_SELECT_NO, _no);
		// Save writes the preferences to disk at once rather than waiting for the application to
		// exit.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// 選択したエリアを取得する
	/// </summary>
	/// <returns>選択エリア</returns>
	public static int GetSelectAreaNo() {
		return PlayerPrefs.GetInt(PREF_SINGLE_AREA_SELECT_NO, 0);
	}

	// エリア開始時に最初に始めるかを保存
	public static void SetStartFirstAreaFlg(bool _flg) {
		if(_flg)
			PlayerPrefs.SetInt(PREF_START_FIRST_AREA, 1);
		else
			PlayerPrefs.SetInt(PREF_START_FIRST_AREA, 0);

		PlayerPrefs.Save();
	}
	
	// エリア開始時に最初に始めるかを取得
	public static bool GetStartFirstAreaFlg() {
		// A stored 0, or no stored value, gives false; 1 or any other value gives true.
		if(PlayerPrefs.GetInt(PREF_START_FIRST_AREA, 0) == 0)
			return false;

		if(PlayerPrefs.GetInt(PREF_START_FIRST_AREA, 0) == 1)
			return true;

		return true;
	}
	
	/// <summary>
	/// エリアをアンロック状態に
	/// </summary>
	public static void SetAreaUnlockButton(int _no) {
		// The key is the prefix with the area number appended; for example, area 3 uses
		// PREF_SINGLE_AREA_UNLOCK3.
		PlayerPrefs.SetInt(PREF_SINGLE_AREA_UNLOCK + _no, 1);
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// アンロック状態か
	/// </summary>
	public static bool IsAreaUnlockButton(int _no) {
		return true;
	}

	void OnEnable()
	{
		// エリア解放
		SetAreaUnlockButton(0);
		
		// エリア解放(最終)
		for (int i = 0; i < mLockObj.Length; ++i) {
			// mLockObj[i] belongs to area i + 1; area 0 has no lock overlay.
			if (IsAreaUnlockButton(i + 1)) {
				mLockObj[i].SetActive (false);
			}
		}

		// バナーの表示を切り替える
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	// Use this for initialization
	void Start () {
		for (int i = 0; i < mButton.Length; ++i) {
			mButton[i].SetSendTarget(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// ドラッグの開始
		mScrollManager.SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());

		mLeftArrow.SetActive(mScrollManager.GetNowAnchorNo() != 0);
		// The right arrow hides on anchor 1, so this scroll works as two pages, 0 and 1.
		mRightArrow.SetActive(mScrollManager.GetNowAnchorNo() != 1);
	}
	
	/// <summary>
	/// ボタンを押した処理
	/// </summary>
	public void ClickButton(int _buttonNo) {

		// スクロール中は押せへん
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() || mScrollManager.GetScrollLength() >= 50f) {
			return;
		}

		// ゲーム開始
		if (IsAreaUnlockButton(_buttonNo)) {
			// responseに変更
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

			// シーン遷移
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
			
			// コンティニューFlagを OFF に
			PlayerPrefs.SetInt("CONTINUE_FLG", 0);

			// エリア番号を記録
			SetSelectAreaNo(_buttonNo);
			
			// 各エリアの最初から始める場合、図形の設置状態をクリアする
			if (_buttonNo == 0) {
				// Area 0 starts the endless data from 0 and sets the first-area flag. Area n > 0
				// resumes at n * 5 - 1, also stored as the retry start; for example, area 2 gives
				// 9.
				GameSaveData.SaveEndlessNowData(0);
				SetStartFirstAreaFlg(true);
				PlayerPrefs.SetInt("PREF_RETRY_START_AREA", 0);
			}
			else {
				GameSaveData.SaveEndlessNowData(_buttonNo * 5 - 1);
				SetStartFirstAreaFlg(false);
				PlayerPrefs.SetInt("PREF_RETRY_START_AREA", _buttonNo * 5 - 1);
			}
		}

		// This runs even when the area is locked, so the clear count resets on every click that
		// passes the fade and scroll check.
		PlayerPrefs.SetInt("AREA_CLEAR_NUM", 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// タイトルボタン
	/// </summary>
	public void ClickTitleButton() {
		// 押せなかったら帰る
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) { return; }

		// シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	
	/// <summary>
	/// 左向きアローボタン
	/// </summary>
	public void ClickLeftArrowButton() {
		
		// スクロール中は押せへん
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}
		
		// Unlike ClickButton, the arrows check only the fade, not the scroll distance.
		mScrollManager.ForcingMove(mScrollManager.GetNowAnchorNo()-1);

		// responseに変更
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	
	/// <summary>
	/// 右向きアローボタン
	/// </summary>
	public void ClicRightArrowButton() {
		
		// スクロール中は押せへん
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		mScrollManager.ForcingMove(mScrollManager.GetNowAnchorNo()+1);

		// responseに変更
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	
	public void OnDisable() {
	}
	
	public void DebugOpenAllArea 	() {
		
		// エリアをアンロック
		for (int i = 0; i < 12; ++i) {
			// Unlocks areas 0 to 11, then requests this screen again through NextScene.
			SetAreaUnlockButton(i);
		}

		// シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
	}
}
