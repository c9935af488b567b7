/*
 * Runs the fade as a chain of StateBaseClass states. OUT begins at StateFadeOut, while IN skips
 * straight to StateLoadInit with the screen fully dark. Each state sets the next one, and the last
 * state clears both the state and the pause level.
 */
using UnityEngine;

/// <summary>
/// シーン切り替えのフェード
/// 暗くなりきったら SceneManager でシーンを入れ替え、読み込み時間だけ待ってから明るくする
/// 明るくなりきるまでフェード中フラグを立て、終わったらポーズを解除する
/// </summary>
public class LoadingManager : StateBaseClass
{
	// フェードの種類
	public enum FADE_TYPE {
		IN,		// 暗い状態から明るくするだけ
		OUT,	// 暗くしてから明るくする
	}

	[SerializeField][Header("フェード時間")]
	private float FADE_TIME = 0.5f;

	public tk2dSpriteController	mFade;		// フェード用の板
	public GameObject			mLoading;	// 読み込み中表示

	private bool	mFadeFlg;			// フェード中か
	private bool	mSceneChangeFlg;	// 暗くなりきったらシーンを入れ替えるか
	private int		mLoadTime;			// 読み込み待ちのフレーム数

	/// <summary>
	/// フェード中か
	/// </summary>
	public bool GetFadeFlg()
	{
		return mFadeFlg;
	}

	/// <summary>
	/// フェード開始
	/// </summary>
	/// <param name="_type">フェードの種類</param>
	/// <param name="_sceneChange">暗くなりきったらシーンを入れ替えるか</param>
	/// <param name="_loadTime">読み込み待ちのフレーム数</param>
	public void STATE_FADE(FADE_TYPE _type, bool _sceneChange, int _loadTime)
	{
		mFadeFlg = true;
		mSceneChangeFlg = _sceneChange;
		mLoadTime = _loadTime;
		mFade.gameObject.SetActive(true);
		if (_type == FADE_TYPE.OUT) {
			mFade.ColorA = 0.0f;
			// Passes true to mark the state as initialized, because StateFadeOut has no init
			// method.
			SetState(StateFadeOut, true);
		}
		else {
			SetState(StateLoadInit, StateLoad, false);
		}
	}

	// 暗くする
	private void StateFadeOut()
	{
		// mStateTime grows by the frame time before each call, so with FADE_TIME 0.5 the alpha is
		// 0.5 after 0.25 seconds.
		mFade.ColorA = Mathf.Min(1.0f, mStateTime / FADE_TIME);
		if (mStateTime >= FADE_TIME) SetState(StateLoadInit, StateLoad, false);
	}

	// 暗くなりきったのでシーンを入れ替える
	private void StateLoadInit()
	{
		mFade.ColorA = 1.0f;
		// The loading display appears only when there are frames to wait.
		mLoading.SetActive(mLoadTime > 0);
		if (mSceneChangeFlg) {
			SingletonCustom<SceneManager>.Instance.DestroyScene();
			SingletonCustom<SceneManager>.Instance.LoadScene();
		}
	}

	// 読み込み待ち
	private void StateLoad()
	{
		// This is a post-decrement: with mLoadTime 2, the method returns on its first two calls
		// and moves on during the third.
		if (mLoadTime-- > 0) return;
		mLoading.SetActive(false);
		SetState(StateFadeIn, true);
	}

	// 明るくする
	private void StateFadeIn()
	{
		mFade.ColorA = Mathf.Max(0.0f, 1.0f - mStateTime / FADE_TIME);
		if (mStateTime < FADE_TIME) return;

		mFade.gameObject.SetActive(false);
		mFadeFlg = false;
		// The pause level becomes NONE whatever it was before the fade.
		SetPauseFlg(PAUSE_LEVEL.NONE);
		SetState(null);
	}
}
