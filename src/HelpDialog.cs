/*
 * Shows one help page, chosen by HelpType, using the SimpleDialogBase open and close animation. It
 * stores a callback and an optional next scene, and CloseComplete applies them once the close
 * tween has finished.
 */
using UnityEngine;

/// <summary>
/// 遊び方ダイアログ(種類ごとのページを出し、閉じたらコールバック、指定があればシーン移動)
/// </summary>
public class HelpDialog : SimpleDialogBase {

	// ヘルプの種類
	public enum HelpType {
		BASIC,				// 基本操作
		FIGHT_MODE,			// ファイトイレイサー
		ADVANCE_MOVE,		// ゴーイレイサー
		BATTLE_MODE,		// パーティ対戦
		COOP_MODE,			// パーティ協力
		SCHOOL_MODE_BATTLE,	// パーティ対戦(タイプ切替時)
		SCHOOL_MODE_COOP,	// パーティ協力(タイプ切替時)
	}

	[SerializeField][Header("ヘルプのページ(HelpType順)")]
	private GameObject[]			mHelpPage;

	private System.Action			mCallBack;		// 閉じた後の処理
	private bool					mIsSceneChange;	// 閉じた後にシーン移動するか
	private SceneManager.SCENE_TYPE	mNextScene;		// 移動先のシーン

	/// <summary>
	/// ヘルプを開く
	/// </summary>
	public void Open(HelpType _type, System.Action _callBack, bool _isSceneChange, SceneManager.SCENE_TYPE _nextScene) {
		// A call while the dialog is already open returns before the stored callback and scene are
		// replaced.
		if (IsOpen()) {
			return;
		}

		for (int i = 0; i < mHelpPage.Length; i++) {
			// Only the page whose index equals the enum value stays active, so mHelpPage must
			// follow HelpType order.
			mHelpPage[i].SetActive(i == (int)_type);
		}
		mCallBack = _callBack;
		mIsSceneChange = _isSceneChange;
		mNextScene = _nextScene;
		Open();
	}

	public void ClickOkButton() {
		//フェード中はクリックを遮断する
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		//開いていない、演出中ならば処理しない
		if (!IsBtnActive()) {
			return;
		}

		Close();
	}

	public override void CloseComplete() {
		base.CloseComplete();

		// The callback runs before the scene change is requested.
		if (mCallBack != null) {
			mCallBack();
		}
		if (mIsSceneChange) {
			SingletonCustom<SceneManager>.Instance.NextScene(mNextScene);
		}
	}
}
