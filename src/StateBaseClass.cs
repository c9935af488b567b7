using UnityEngine;

/// <summary>
/// ステート管理の基底クラス
/// 起動時に Init、有効化の度に Resume を呼び、毎フレーム現在のステートを進める
/// </summary>
public class StateBaseClass : MonoBehaviour
{
	// ステートの処理
	public delegate void StateMethod();

	// ポーズの段階
	public enum PAUSE_LEVEL {
		NONE,		// ポーズなし
		GAME,		// ゲームを止める
	}

	private static PAUSE_LEVEL	mPauseLevel = PAUSE_LEVEL.NONE;	// 現在のポーズ段階

	private StateMethod	mStateInit;			// ステートの初期化
	private StateMethod	mStateUpdate;		// ステートの更新
	private bool		mInitEndFlg;		// 初期化が済んでいるか（初期化なしのステートは true）
	protected float		mStateTime;			// ステートに入ってからの時間
	protected float		mIntervalTime;		// この時間が残っている間はステートを止める

	/// <summary>
	/// 1フレームの時間
	/// </summary>
	public static float DELTA_TIME {
		get { return Time.deltaTime; }
	}

	private void Awake()
	{
		Init();
	}

	private void OnEnable()
	{
		Resume();
	}

	/// <summary>
	/// 初期化（起動時）
	/// </summary>
	public virtual void Init() { }

	/// <summary>
	/// 再開（有効化の度）
	/// </summary>
	public virtual void Resume() { }

	/// <summary>
	/// ステートの更新
	/// </summary>
	public virtual void Update()
	{
		// 待ち時間中は止める
		if (mIntervalTime > 0.0f) {
			mIntervalTime -= DELTA_TIME;
			return;
		}

		// 初期化を一度だけ行う
		if (!mInitEndFlg) {
			mInitEndFlg = true;
			if (mStateInit != null) mStateInit();
			// 初期化の中でステートが変わった、待ちが入ったら次のフレームから
			if (!mInitEndFlg || mIntervalTime > 0.0f) return;
		}

		if (mStateUpdate != null) {
			mStateTime += DELTA_TIME;
			mStateUpdate();
		}
	}

	/// <summary>
	/// ステートを設定する（初期化なし）。null で停止
	/// </summary>
	/// <param name="_update">更新処理</param>
	/// <param name="_initEnd">初期化済みとして扱うか</param>
	public void SetState(StateMethod _update, bool _initEnd = true)
	{
		SetState(null, _update, _initEnd);
	}

	/// <summary>
	/// ステートを設定する。待ち時間(mIntervalTime)はそのまま
	/// </summary>
	/// <param name="_init">初期化処理</param>
	/// <param name="_update">更新処理</param>
	/// <param name="_initEnd">初期化済みとして扱うか（true なら _init は呼ばない）</param>
	public void SetState(StateMethod _init, StateMethod _update, bool _initEnd = false)
	{
		mStateInit = _init;
		mStateUpdate = _update;
		mInitEndFlg = _initEnd;
		mStateTime = 0.0f;
	}

	/// <summary>
	/// 今のステートか
	/// </summary>
	public bool IsState(StateMethod _update)
	{
		return mStateUpdate == _update;
	}

	/// <summary>
	/// 今のステート（更新処理）を取得
	/// </summary>
	public StateMethod GetState()
	{
		return mStateUpdate;
	}

	/// <summary>
	/// ステートを外す
	/// </summary>
	public void ResetState()
	{
		SetState(null);
	}

	/// <summary>
	/// ポーズの段階を設定する
	/// </summary>
	public static void SetPauseFlg(PAUSE_LEVEL _level)
	{
		mPauseLevel = _level;
	}

	/// <summary>
	/// 指定の段階以上のポーズ中か
	/// </summary>
	public static bool CheckPauseFlg(PAUSE_LEVEL _level)
	{
		return mPauseLevel >= _level;
	}
}
