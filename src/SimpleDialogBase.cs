/*
 * Animates a dialog open and closed with iTween. The background's alpha and the dialog's scale
 * tween together, and when the scale tween ends iTween calls OpenComplete or CloseComplete by
 * name. The background's active state serves as the open flag, and mIsDialogAnimation blocks
 * buttons while either tween runs.
 */
using UnityEngine;

/// <summary>
/// 背景フェードとダイアログの拡縮で開閉するダイアログの基底(VrHelpDialogと同じ開閉)
/// </summary>
public class SimpleDialogBase : MonoBehaviour {
	[SerializeField][Header("ダイアログ開閉時間")]
	protected float					OPEN_TIME = 0.5f;
	[SerializeField][Header("背景")]
	protected tk2dSpriteController	mBackGround;
	[SerializeField][Header("背景フェードAlpha値")]
	protected float					FADE_ALPHA = 0.5f;
	[SerializeField][Header("ダイアログ")]
	protected GameObject			mDialog;

	// ダイアログが開き始めた時の処理
	protected System.Action			OnOpenStart;

	private bool					mIsDialogAnimation;
	private Color					mColorTemp;

	/// <summary>
	/// ダイアログを開く(開いている間、閉じている途中は何もしない)
	/// </summary>
	public void Open() {
		if (IsOpen()) {
			return;
		}

		mIsDialogAnimation = true;

		// Any unfinished open or close tween is stopped first, so it cannot keep driving the
		// object toward its old target.
		iTween.Stop(mBackGround.gameObject);
		mColorTemp = mBackGround.SpriteColor;
		// Only the alpha changes; the sprite keeps its current RGB.
		mColorTemp.a = FADE_ALPHA;
		mBackGround.gameObject.SetActive(true);
		// IGNORE_TIME_SCLAE lets the tweens run while the time scale is 0. The background reaches
		// FADE_ALPHA in half of OPEN_TIME, which is 0.25 s when OPEN_TIME is 0.5.
		iTween.ColorTo(mBackGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, mColorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f));

		iTween.Stop(mDialog);
		mDialog.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
		mDialog.SetActive(true);
		// The end method is called by its string name, so renaming OpenComplete would leave
		// mIsDialogAnimation stuck at true and the buttons blocked.
		iTween.ScaleTo(mDialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));

		if (OnOpenStart != null) {
			OnOpenStart();
		}
	}

	public void OpenComplete() {
		mIsDialogAnimation = false;
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public void Close() {
		// The background stays active during the close tween, so IsOpen stays true and Open is
		// ignored until CloseComplete.
		mIsDialogAnimation = true;
		iTween.Stop(mBackGround.gameObject);
		mColorTemp = mBackGround.SpriteColor;
		mColorTemp.a = 0.0f;
		iTween.ColorTo(mBackGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, mColorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME));

		iTween.Stop(mDialog);
		mDialog.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
		iTween.ScaleTo(mDialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack, iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"));
	}

	// 背景を消すと閉じた扱いになる
	public virtual void CloseComplete() {
		// Overrides must call this base version, or the objects stay visible and the animation
		// flag never clears.
		mBackGround.gameObject.SetActive(false);
		mDialog.SetActive(false);
		mIsDialogAnimation = false;
	}

	public bool IsOpen() {
		return mBackGround.gameObject.activeSelf;
	}

	/// <summary>
	/// ボタンが押せるか(開ききっている間だけ)
	/// </summary>
	public bool IsBtnActive() {
		return IsOpen() && !mIsDialogAnimation;
	}
}
