/*
 * Runs the main match scene as a chain of states. Init sets up the camera, audio, ads and buttons,
 * then hands control to StateCreateObjectEndlessStage, which builds the stage and then either
 * plays the start direction or goes straight to the end check. StateCheckEndlessGaemEnd polls
 * MainEraserManager every frame. When a match ends it branches to the single-player clear or
 * failed results, or to the multiplayer camera zoom and result screens. A single-player clear
 * loops back through EndlessNextStage and UpdateStageNum to build the next stage. Mode, progress
 * and restart flags live in PlayerPrefs and GameSaveData, so they outlive this scene, while menus
 * and result panels are loaded from Resources when first needed.
 */
using UnityEngine;
using System.Collections;
using System;

public class Scene_Main : StateBaseClass
{
	// GameSceneの状態.
	enum GAME_TYPE
	{
		SINGLE,		// シングルモード
		MULTI,		// マルチ.
		ONLINE,
	};

	// 各オブジェクトのPrefabを入れておく
	private GameObject				mMultiResultObjPref;
	/// <summary>
	/// Each prefab/instance pair here follows the same lazy pattern: the prefab is loaded from
	/// Resources only while its field is null, and the instance is created only while its own field
	/// is null. After that the instance is just toggled active.
	/// </summary>
	private GameObject				mMultiResultObject;

	private GameObject				mOnlineResultObjPref;
	private GameObject				mOnlineResultObject;

	private ResultEndlessFailedManager	mResultEndlessFailedObjPref;
	private ResultEndlessFailedManager	mResultEndlessFailedObject;

	private PauseMenuManager		mSingleMenuObjPref;
	private PauseMenuManager		mSingleMenuObject;

	private PauseMenuManager		mMultiMenuObjPref;
	private PauseMenuManager		mMultiMenuObject;



	private GameStart				mStartDirectionPref;
	private GameStart				mStartDirection;

	/// <summary>
	/// Created on the first EndlessNextStage call directly from Resources, with no separate prefab
	/// field kept.
	/// </summary>
	private EndlessNextStage		mEndlessNextStage;


	[LabelAttribute("UIアンカー")]
	[SerializeField] private Transform				mUIAnchor;
	[LabelAttribute("バックフェード")]
	[SerializeField] private GameObject				mBackFade;
	/// <summary>
	/// Shown only when an online battle resumes after being in the background for 60 seconds or
	/// more.
	/// </summary>
	[SerializeField][Label("通信失敗ダイアログ")] private GameObject			mAccessFailedDialog;
	public Main3DObjectManger		mMain3DObjectManger;	// 背景関連のオブジェクト生成.
	public SelectObjectNumManager	mSelectObjNumObject;

	/// <summary>
	/// Time at which an online battle went to the background; OnApplicationPause compares it on
	/// resume.
	/// </summary>
	private DateTime saveTime;

	/// <summary>
	/// While true, ClickMenuButton refuses to open a menu. It is cleared in Init and
	/// EndlessNextStageInit, and set when MainEraserManager reports the match ended.
	/// </summary>
	private bool					mGameEndFlg;			// ゲームが終了したかのフラグ.

	public tk2dButtonController		mPauseBtn;
	public tk2dButtonController		mScreenShotBtn;
	private Texture2D				mScreenShotTex;

	public static bool				mEndlessFlg;			// エンドレスフラグ.
	private float[]					mEndlessStageNumEffectRate;
	

	public MainStageManager			mMainStageManager;
	public GameObject				mMainScreenObject;
	/// <summary>
	/// Entry k (counting from 1) is the endless stage count at which UnlockSubCharaEraser(k) is
	/// called, checked only on boss stages (multiples of 5).
	/// </summary>
	int[]	subCharaUnlockStageNo = { 10, 20, 30, 40, 50 };
  


	// ボスが倒されたかどうかのフラグ.
	private static bool				mBossDeathFlg;

	//========================================
	// セーブ・ロードで使用する.
	//========================================
	public const string ENDLESS_STAGE_FLG = "ENDLESS_STAGE_FLG";
	/// <summary>
	/// PlayerPrefs key holding 1 from the start direction until a result screen. If it is still 1
	/// at Init, the play is treated as a retry: no play is counted and the direction is skipped.
	/// </summary>
	public const string ENDLESS_RESTART_FLG = "ENDLESS_RESTART_FLG";

	//----------------------------------------
	// 初期化.
	//----------------------------------------
	public override void Init()
	{
		// シーンのカメラ回りを変更
		SingletonCustom<GlobalCameraManager>.Instance.SetCameraGlobalRect(mMainStageManager.GetStageCamera());

		// 最初に再生されているBGMを全て止める.
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);


		mEndlessFlg=true;

		// シングルモードか.
		PlayerPrefs.SetInt("SINGLE_MODE_FLG", 1);
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1)
		{
			// ゲームを開始する.
			SetState(StateCreateObjectEndlessStage, true);
		}
		else
		{

			// ゲームを開始する.
			SetState(StateCreateObjectEndlessStage, true);

		}


		// エンドレスの開始回数を記録(リトライ以外).
		if (!IsEndlessStartFlg())
		{
			// Counted only when ENDLESS_RESTART_FLG is 0, so a retry that left the flag at 1 does
			// not add a play.
			GameSaveData.AddEndlessPlayNum();
		}

		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00, true, 0f, 0.5f, 1f);

		mGameEndFlg = false;

		// 広告.
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		AdManager.Instance.FelloActive(false);

		// ボスフラグを折る.
		mBossDeathFlg = false;

		// Screen-sized texture allocated once and passed by ref to ScreenShotManager.Shot, so Shot
		// is able to reassign it.
		mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);

		// オンラインマルチの場合.
		if (PlayerPrefs.GetInt("DEFINE_BATTLE") == 1)
		{
			// 相手の名前を表示.
			SingletonCustom<MainScreenManager>.Instance.ShowOnlinePlayerName(true);

			//オンラインの場合
			mPauseBtn.gameObject.SetActive(false);
			// Online play hides both buttons, matching Update and OnApplicationPause, which also
			// never open the menu during an online battle.
			mScreenShotBtn.gameObject.SetActive(false);
		}
		else
		{
			//オフラインの場合
			mPauseBtn.gameObject.SetActive(true);
			mScreenShotBtn.gameObject.SetActive(true);
		}
        
        

		// Reset on entry so the flag is 1 only after a record is beaten in this scene.
		PlayerPrefs.SetInt("MAIN_NEW_RECORD_FLG", 0);




	}

	/// <summary>
	/// Empty update used as a halting state after a result panel is shown.
	/// </summary>
	private void StatePause()
	{


	}

	//----------------------------------------
	// メニューを開く.
	//----------------------------------------
	public void ClickMenuButton()
	{
		// ゲーム終了していたら表示しない.
		if (mGameEndFlg)
		{
			// Blocks the menu from the moment a match ends until the next stage starts.
			return;
		}

		// ゲームが開始していないなら表示しない.
		if (!SingletonCustom<MainEraserManager>.Instance.GetGameStartFlg())
		{
			return;
		}

		// SINGLE_MODE_FLG picks which of the two pause menus is created and shown.
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			if (mSingleMenuObject == null)
			{
				if (mSingleMenuObjPref == null)
				{
					mSingleMenuObjPref = (Resources.Load("UI/PauseSingleMenuAnchor") as GameObject).GetComponent<PauseMenuManager>();
				}
				// The spawn point is the UI anchor position plus the prefab's own position, so the
				// prefab's offset is kept relative to the anchor before it is parented.
				mSingleMenuObject = Instantiate(mSingleMenuObjPref, mUIAnchor.transform.position + mSingleMenuObjPref.transform.position, Quaternion.identity) as PauseMenuManager;
				mSingleMenuObject.transform.parent = mUIAnchor;
			}
			ShowMenuSingle(true);
		}
		else
		{
			// メニューを開く.
			if (mMultiMenuObject == null)
			{
				if (mMultiMenuObjPref == null)
				{
					mMultiMenuObjPref = (Resources.Load("UI/PauseMulitiMenuAnchor") as GameObject).GetComponent<PauseMenuManager>();
				}
				mMultiMenuObject = Instantiate(mMultiMenuObjPref, mUIAnchor.transform.position + mMultiMenuObjPref.transform.position, Quaternion.identity) as PauseMenuManager;
				mMultiMenuObject.transform.parent = mUIAnchor;
			}
			ShowMenuMulti(true);
		}
		// Game-level pause is set only after the menu is visible; this method never clears it.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
	}


	public void ClickScreenShotButton()
	{
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0.0f, 1f, 1f);

		// Only while the failed-result panel is active are these two icon placements hidden first.
		// ScreenShot then hides every placement anyway.
		if (mResultEndlessFailedObject != null && mResultEndlessFailedObject.gameObject.activeSelf)
		{
			AdManager.Instance.ShowIMobileIcon((int)AdManager.IMOBILE_PLACEMENT_INDEX.ENG_AREA_BANNER, false);
			AdManager.Instance.ShowIMobileIcon((int)AdManager.IMOBILE_PLACEMENT_INDEX.OVER_ADOVERTISING, false);
			Debug.Log("リザルト");
		}

		StartCoroutine(ScreenShot());
	}

	private IEnumerator ScreenShot()
	{

		// Hides every icon placement from index 0 up to MAX - 1 so none appear in the capture.
		for (int i = 0; i < (int)AdManager.IMOBILE_PLACEMENT_INDEX.MAX; i++)
		{
			AdManager.Instance.ShowIMobileIcon(i, false);
		}

		// Waiting for the end of the frame lets the frame render without the hidden icons before
		// the capture is taken.
		yield return new WaitForEndOfFrame();

		string path = SingletonCustom<ScreenShotManager>.Instance.Shot(ref mScreenShotTex, "JPG");
        
		yield return new WaitForEndOfFrame();

		// The path returned by Shot is handed back to the manager before the preview is shown.
		SingletonCustom<ScreenShotManager>.Instance.SetTexturePath(path);

		SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);

	}

	// Update.
	void Update()
	{
		// Keeps the StateBaseClass per-frame logic running before the key check.
		base.Update();

		// Escape is also the Android back key in Unity. It opens the pause menu except during an
		// online battle, where no menu button exists.
		if (Input.GetKeyDown(KeyCode.Escape) == true
			&& IsOnlineBattle() == false)
		{
			ClickMenuButton();
		}
	}

	void OnApplicationPause(bool isPause)
	{

		// Offline, going to the background opens the pause menu. Online, only the time is stored,
		// because the match cannot pause.
		if (isPause)
		{

			if (IsOnlineBattle())
			{
				//ポーズ中の時刻を保持しておく
				saveTime = DateTime.Now;

			}
			else
			{
				ClickMenuButton();
			}

		}
		else
		{

			// On resume, an online battle away for 65 s shows the access-failed dialog, while one
			// away for 59 s continues silently.
			if (IsOnlineBattle())
			{
				//ポーズ後60秒未満なら切断エラーを起こさない
				if ((DateTime.Now - saveTime).TotalSeconds >= 60)
				{
					mAccessFailedDialog.SetActive(true);
					mBackFade.SetActive(true);


					// The shared scratch vector starts the dialog at 0.01 scale in x and y, with z
					// kept at 1.
					CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
					CalcManager.mCalcVector3.z = 1f;
					mAccessFailedDialog.transform.localScale = CalcManager.mCalcVector3;


					// A zero-time tween pins the scale at 0.01 before the 0.2 s ease-out grows it
					// to full size.
					iTween.ScaleTo(mAccessFailedDialog, iTween.Hash(
						iTween.PARAM_LIST.X, 0.01f,
						iTween.PARAM_LIST.Y, 0.01f,
						iTween.PARAM_LIST.TIME, 0f
						));

					iTween.ScaleTo(mAccessFailedDialog, iTween.Hash(
						iTween.PARAM_LIST.X, 1f,
						iTween.PARAM_LIST.Y, 1f,
						iTween.PARAM_LIST.TIME, 0.2f,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
						));



					// Waits the same 0.2 s as the pop-in tween before setting the game-level
					// pause.
					StartCoroutine(_GamePause(0.2f));
				}
			}
		}
	}

	/// <summary>
	///	_waitTime後にGamePause発動
	/// </summary>
	/// <param name="_waitTime"></param>
	/// <returns></returns>
	private IEnumerator _GamePause(float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);

		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);

	}


	//----------------------------------------
	// タイトル画面に戻る.
	//----------------------------------------
	public void ReturnTitle()
	{
		// シーンを遷移.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	//----------------------------------------
	// エンドレスモードで表示されているステージを生成する.
	//----------------------------------------
	private void StateCreateEndlessStage()
	{
		SetState(StateCreateObjectEndlessStage, true);
		mIntervalTime = 1f;
	}

	private void StateCreateObjectEndlessStage()
	{
		// シングルかマルチか.
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG", 0) == 1)
		{
			// Single mode shows the next stage number as the saved count plus one, so a count of 0
			// displays 1.
			mMain3DObjectManger.CreateObjectEndlessStage(true, 0, 2);
			SingletonCustom<MainScreenManager>.Instance.SetNowAreaNum(Scene_Main.GetEndlessStageNum() + 1);
		}
		else
		{
			mMain3DObjectManger.CreateObjectEndlessStage(false, 5, 2);
		}
		// エレイザー管理クラスの3Dカメラを設定する.
		SingletonCustom<MainEraserManager>.Instance.Set3DCamera(mMainStageManager.GetStageCamera());

		// エレイザーを表示する.
		SingletonCustom<MainEraserManager>.Instance.STATE_ERASER_APPER();

		// ゲーム開始演出を表示するかしないか.
		//仕様を変える（v1.7.2）：リトライ時or続きから時は演出を飛ばす
		if (!IsEndlessStartFlg())
		{
			// On a first start, the direction plays unless this is a single-mode continue. In
			// multiplayer it plays every time.
			if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0 || PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
			{
				// 演出をしてからゲームが開始する.
				SetState(StateEndlessStartDirection, true);
				// Setting the restart flag here means a retry from the failed screen skips the
				// direction.
				SetEndlessStartFlg(true);
			}

			else if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
			{
				// すぐゲーム終了チェックに飛ぶ.
				SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd, false);

				// ターンの不整合をなくす為にターンを設定する.
				SingletonCustom<MainEraserManager>.Instance.SetNowTurn((MainEraserManager.PLAYER_TYPE)PlayerPrefs.GetInt("SAVE_PLAYER_TURN"));
				// For a continue, the saved turn is restored and the start flag set at once, since
				// the direction that would normally set them is skipped.
				SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);    // これがないと出来ない、ターンが合わない等の問題が発生する。		

			}
		}
		else
		{
			// すぐゲーム終了チェックに飛ぶ.
			SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd, false);
			// リトライは飛ばした演出と同じくプレイヤー1のターンから (続きからはセーブしたターンのまま).
			if (PlayerPrefs.GetInt("CONTINUE_FLG") == 0) SingletonCustom<MainEraserManager>.Instance.SetNowTurn(MainEraserManager.PLAYER_TYPE.PLAYER_1);
		}

		mIntervalTime = 0.8f;
	}

	private void StateSelectObjectNumInit()
	{
		// Multiplayer retry path: RetryMultiMode shows this panel, and StateSelectObjectNum waits
		// for its button.
		mSelectObjNumObject.gameObject.SetActive(true);
	}

	private void StateSelectObjectNum()
	{
		if (mSelectObjNumObject.IsButtonDown())
		{
			// Once pressed, the stage is rebuilt, and the panel is hidden and its button flag
			// reset so the next retry waits again.
			SetState(StateCreateObjectEndlessStage, true);
			mSelectObjNumObject.gameObject.SetActive(false);
			mSelectObjNumObject.SetButtonDownFlg(false);
		}
	}


	//----------------------------------------
	// エンドレスゲーム開始演出.
	//----------------------------------------
	private void StateEndlessStartDirection()
	{
		// The start direction object is created once under this transform, offset by the prefab
		// position, and reused on later stages.
		if (mStartDirection == null)
		{
			if (mStartDirectionPref == null)
			{
				mStartDirectionPref = (Resources.Load("Direction/StartDirection") as GameObject).GetComponent<GameStart>();
			}
			mStartDirection = Instantiate(mStartDirectionPref, transform.position + mStartDirectionPref.transform.position, Quaternion.identity) as GameStart;
			mStartDirection.transform.parent = transform;
		}

		// 開始演出を始める.
		mStartDirection.STATE_START();

		// ゲーム開始してもエレイザーは動かないようにする.
		SetState(StateCheckEndlessGaemEndInit, StateCheckEndlessGaemEnd, false);

		// 演出の時間を取得する.
		mIntervalTime = mStartDirection.GetDirectionTime();	
		mIntervalTime = 1f;
	}

	//----------------------------------------
	// エンドレスゲーム終了チェック初期化.
	//----------------------------------------
	private void StateCheckEndlessGaemEndInit()
	{
		// エレイザーをゲーム開始状態にする.
		SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);

		//コンティニューした時、途中動いたターンを更新する
		if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// Clearing CONTINUE_FLG here makes the next stage of this run take the normal
			// start-direction path instead of the continue path.
			PlayerPrefs.SetInt("CONTINUE_FLG",0);
		}
	}

	//----------------------------------------
	// ゲーム終了チェック.
	//----------------------------------------
	private void StateCheckEndlessGaemEnd()
	{
		// ゲーム開始演出を飛ばしたときの対処.
		if (mStateTime > 1f)
		{
			// After more than 1 s in this state, the start flag is forced on in case the direction
			// never set it.
			SingletonCustom<MainEraserManager>.Instance.SetGameStartFlg(true);
		}

		// ゲームが終了したかどうか.
		if (SingletonCustom<MainEraserManager>.Instance.GetGameEndFlg())
		{
			//勝利後の中間待機時間v1.6b(0.7→0.5)
			mIntervalTime = 0.5f;

			// In single mode, a winner other than PLAYER_1, PLAYER_2 or PLAYER_3 leaves the state
			// unchanged, so the check repeats next frame.
			mGameEndFlg = true;

			// シングルかマルチか.
			if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
			{
				// 勝ったのは味方キャラクターか敵キャラクターか.
				if (SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_1
					|| SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_3)
				{
					//勝利後の中間待機時間v1.6a
					mIntervalTime = 1f;
					
					mGameEndFlg = true;

					//エンドレスorラウンド
					if (!GameSaveData.IsRound1Mode())
					{
						// Saved stage count goes up by one per win, for example 9 becomes 10.
						GameSaveData.SaveEndlessNowData(GameSaveData.LoadEndlessNowData() + 1);

						//５ステージ毎にボスを倒した場合、エレイザーのストックを１増やす
						if ( GameSaveData.LoadEndlessNowData() % 5 == 0)
						{
							// Every fifth cleared stage (5, 10, 15 and so on) counts as a boss
							// stage: the flag is raised and the winning side gains one eraser
							// stock.
							mBossDeathFlg = true;
							// 増やすエレイザーは勝利したエレイザー共通.
							if (SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_1)
							{
								SingletonCustom<MainEraserManager>.Instance.AddEraserStock(MainEraserManager.PLAYER_TYPE.PLAYER_1, 1);
							}
							else if (SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_3)
							{
								SingletonCustom<MainEraserManager>.Instance.AddEraserStock(MainEraserManager.PLAYER_TYPE.PLAYER_3, 1);
							}

							// 5ステージ毎にエリア解放ボタンを解放する
							Scene_SingleAreaSelect.SetAreaUnlockButton(GameSaveData.LoadEndlessNowData() / 5);
							//サブキャラ解放
							for (int i = 1; i < subCharaUnlockStageNo.Length + 1; i++)
							{
								// The loop compares the count with each table entry: stage 10
								// matches entry 1 and unlocks sub character 1, and stage 50
								// unlocks 5. Stage 60 matches none.
								if (GameSaveData.LoadEndlessNowData() == subCharaUnlockStageNo[i - 1])
								{
									GameSaveData.UnlockSubCharaEraser(i);
								}
							}
						}

						// 記録更新のステージ数ならば保存する.
						if (GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData())
						{
							// A count above the saved best replaces it and marks a new record;
							// otherwise the record flag is explicitly reset to 0.
							GameSaveData.SaveEndlessClearData(GameSaveData.LoadEndlessNowData());

							PlayerPrefs.SetInt("MAIN_NEW_RECORD_FLG", 1);
						}
						else
						{
							PlayerPrefs.SetInt("MAIN_NEW_RECORD_FLG", 0);
						}


						// エレイザーポイントを増やす.
						GameSaveData.AddEraserPoint(10);

					}
					//ラウンド1
					else
					{
						// Round-1 mode only bumps its score and skips boss rewards, record
						// tracking and points.
						GameSaveData.SetRound1NowScore(GameSaveData.GetRound1NowScore()+1);
					}
					// Counted for both endless and round-1 wins, and written to disk immediately.
					PlayerPrefs.SetInt("AREA_CLEAR_NUM", PlayerPrefs.GetInt("AREA_CLEAR_NUM", 0) + 1);
					PlayerPrefs.Save();

					SetState(StateResultEndlessClearInit, StateResultEndlessClear);
				}
				else if (SingletonCustom<MainEraserManager>.Instance.GetWinPlayer() == MainEraserManager.PLAYER_TYPE.PLAYER_2)
				{
					mIntervalTime = 1f;

					mGameEndFlg = true;
					// PLAYER_2 winning means the player lost, which leads to the continue-or-quit
					// panel.
					SetState(StateResultEndlessFailedInit, StateResultEndlessFailed);
				}
			}
			else
			{
				// マルチ用のカメラズームイン.
				SetState(StateMultiCameraZoomInit, StateMultiCameraZoom);
			}
		}
	}

	/// <summary>
	/// Hides whichever menu is open and deletes all stage objects before the next-stage direction.
	/// </summary>
	private void StateResultEndlessClearInit()
	{
		// 設定を非表示にする.
		if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			ShowMenuSingle(false);
		}
		else
		{
			ShowMenuMulti(false);
		}

		// オブジェクトを全て削除しておく.
		mMain3DObjectManger.AllDeleteObject();
	}

	private void StateResultEndlessClear()
	{
		// Waits until no menu is visible. A menu that was never created counts as hidden, so this
		// usually passes on the first frame.
		if (!IsShowMenuSingle() && !IsShowMenuMulti())
		{
			// 次のステージの演出を行う.
			SetState(EndlessNextStageInit, EndlessNextStage);
		}
	}

	public void EndlessNextStageInit()
	{
		// Reopens the pause menu for the coming stage and shows its number, for example a saved
		// count of 10 shows 11.
		mGameEndFlg = false;

		SingletonCustom<MainScreenManager>.Instance.SetNowAreaNum(Scene_Main.GetEndlessStageNum() + 1);
	}

	public void EndlessNextStage()
	{

		if (mEndlessNextStage == null)
		{
			// Unlike the other lazy objects, this one is placed exactly at this transform, with no
			// prefab offset.
			mEndlessNextStage = Instantiate((Resources.Load("Direction/EndlessNextStage") as GameObject).GetComponent<EndlessNextStage>(), transform.position, Quaternion.identity) as EndlessNextStage;
			mEndlessNextStage.transform.parent = transform;
		}
		
		//エピローグがあるから式を変更v1.7.3(ラウンド1でも使ってるよ）
		if (!GameSaveData.IsRound1Mode())
		{
			// After clearing stage 10, the area passed is (10 - 1) / 5 = 1, wrapped by
			// Define.AREA_NUM, and the next number is 11. GetEndlessAreaNum gives 10 / 5 = 2 for
			// the same count, so the two differ exactly at multiples of 5.
			mEndlessNextStage.START_DIRECTION((int)(GameSaveData.LoadEndlessNowData() - 1) / 5 % (int)Define.AREA_NUM, GameSaveData.LoadEndlessNowData() + 1);

			// Either result of this comparison enters UpdateStageNum.
			if (Scene_Main.GetEndlessAreaNum() != (GameSaveData.LoadEndlessNowData() - 1) / 5 % (int)Define.AREA_NUM)
			{
				SetState(UpdateStageNum, true);
			}
			else
			{
				SetState(UpdateStageNum, true);
			}              
		}
		else
		{
			// Same calculation as the endless branch, but based on the round-1 score.
			mEndlessNextStage.START_DIRECTION((int)(GameSaveData.GetRound1NowScore() - 1) / 5 % (int)Define.AREA_NUM, GameSaveData.GetRound1NowScore() + 1);

			if (Scene_Main.GetEndlessAreaNum() != (GameSaveData.GetRound1NowScore() - 1) / 5 % (int)Define.AREA_NUM)
			{
				SetState(UpdateStageNum, true);
			}
			else
			{
				SetState(UpdateStageNum, true);
			}
		}
	}




	public void ReloadMainGame()
	{
		// Reloads the MAIN scene with a fade out, starting this scene's Init again.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT, false);
	}


	/// <summary>
	/// Failure is single-mode only, so only the single menu needs hiding.
	/// </summary>
	private void StateResultEndlessFailedInit()
	{
		// 設定を非表示にする.
		ShowMenuSingle(false);

		// 現在のエリアの単語を消しておく.
		SingletonCustom<MainScreenManager>.Instance.HideWord();
	}

	private void StateResultEndlessFailed()
	{
		// The continue panel is built only outside round-1 mode. In both modes the restart flag is
		// cleared, the state halts, and the chime replaces the BGM.
		if (!IsShowMenuSingle())
		{
			// 続けるかやめるかの選択.
			if (!GameSaveData.IsRound1Mode())
			{
				if (mResultEndlessFailedObject == null)
				{
					if (mResultEndlessFailedObjPref == null)
					{
						mResultEndlessFailedObjPref = (Resources.Load("UI/ResultEndlessFailedAnchor") as GameObject).GetComponent<ResultEndlessFailedManager>();
					}
					mResultEndlessFailedObject = Instantiate(mResultEndlessFailedObjPref, mUIAnchor.transform.position + mResultEndlessFailedObjPref.transform.position, Quaternion.identity) as ResultEndlessFailedManager;
					mResultEndlessFailedObject.transform.parent = mUIAnchor;
				}
				mResultEndlessFailedObject.gameObject.SetActive(true);
			}
			// 終了したので開始フラグを戻しておく.
			SetEndlessStartFlg(false);


			// 止める.
			SetState(StatePause, true);

			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SCHOOL_CHIME, false, 0.0f, 1f, 1f);

			// BGMを止める.
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_00);
		}
	}




	//----------------------------------------
	// マルチ用のカメラズームイン初期化.
	//----------------------------------------
	private void StateMultiCameraZoomInit()
	{
		// 設定を非表示にする.
		ShowMenuMulti(false);
		// Hides the main screen UI so only the zooming stage camera is visible.
		mMainScreenObject.gameObject.SetActive(false);

		// キングサラザールシャシャの場合
		if (PuckStatusManager.GetMultiUseEraserNo((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()) == 17)
		{
			// Multiplayer eraser number 17 gets a camera target 3 above the winner. All others use
			// 1.5.
			CalcManager.mCalcVector3 = new Vector3(SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.x,
				SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.y + 3,
				SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z
				);
		}
		else
		{
			CalcManager.mCalcVector3 = new Vector3(SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.x,
				SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.y + 1.5f,
				SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z
				);
		}


		// カメラをズームインする.
		iTween.MoveTo(mMainStageManager.GetStageCamera().gameObject, iTween.Hash(
			"x", CalcManager.mCalcVector3.x,
			"y", CalcManager.mCalcVector3.y,
			"z", CalcManager.mCalcVector3.z,
			"time", 1f	// ゲームシーンのスクリーンのフェードが1秒かかるので、合わせる.
			));

		// Second move starts after 1.5 s, when the first one has finished, and pulls the camera to
		// one unit past the winner's z over 0.5 s.
		iTween.MoveTo(mMainStageManager.GetStageCamera().gameObject, iTween.Hash(
		"z", SingletonCustom<MainEraserManager>.Instance.GetEraser((int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer()).transform.position.z + 1,
		"delay", 1.5f,
		"time", 0.5f
				));

	}

	//----------------------------------------
	// マルチ用のカメラズームイン.
	//----------------------------------------
	void StateMultiCameraZoom()
	{
		// カメラのズームイン時間経過したゲームの状態を次の状態にする.
		if (mStateTime >= 1.5f)
		{
			// After 1.5 s, DEFINE_BATTLE decides between the local and online result panels; a
			// missing key counts as local.
			if (PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 0)
			{
				SetState(StateMultiResultInit, StateMultiResult);
			}
			else
			{
				SetState(StateMultiResultInit, StateOnlineResult);

			}
		}
	}

	private void StateMultiResultInit()
	{
		// 設定を非表示にする.
		ShowMenuMulti(false);
	}

	private void StateMultiResult()
	{
		// 設定が終了していたら.
		if (!IsShowMenuMulti())
		{
			Debug.Log("winPlayer : " + SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
			Debug.Log("winPlayer : " + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());
			if (mMultiResultObject == null)
			{
				if (mMultiResultObjPref == null)
				{
					mMultiResultObjPref = Resources.Load("UI/MultiResultAnchor") as GameObject;
				}
				// Result panel is created once under the UI anchor with its prefab offset, then
				// reused on retries.
				mMultiResultObject = Instantiate(mMultiResultObjPref, mUIAnchor.transform.position + mMultiResultObjPref.transform.position, Quaternion.identity) as GameObject;
				mMultiResultObject.transform.parent = mUIAnchor;
			}

			// 勝った画像をセットする.
			mMultiResultObject.transform.FindChild("ClearBack").FindChild("PlayerWin").gameObject.GetComponent<tk2dSprite>().SetSprite("text_win_" + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());

			// The sprite name above is "text_win_" followed by the winner's integer value, for
			// example "text_win_2" for value 2.
			mMultiResultObject.SetActive(true);

			// 終了したので開始フラグを戻しておく.
			SetEndlessStartFlg(false);

			// 止める.
			SetState(StatePause, true);

			// Plays the clear sound after the result panel is shown and the state has halted.
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR, false, 0.0f, 1f, 1f);
		}
	}

	/// <summary>
	/// オンライン戦の時
	/// </summary>
	private void StateOnlineResult()
	{
		// 設定が終了していたら.
		if (!IsShowMenuMulti())
		{
			// Online counterpart of StateMultiResult, with its own lazily created panel.
			if (mOnlineResultObject == null)
			{
				if (mOnlineResultObjPref == null)
				{
					mOnlineResultObjPref = Resources.Load("UI/OnlineResultAnchor") as GameObject;
				}
				mOnlineResultObject = Instantiate(mOnlineResultObjPref, mUIAnchor.transform.position + mOnlineResultObjPref.transform.position, Quaternion.identity) as GameObject;
				mOnlineResultObject.transform.parent = mUIAnchor;
			}
			// 勝った画像をセットする.
			mOnlineResultObject.transform.FindChild("Back").FindChild("ResultTex").gameObject.GetComponent<tk2dSprite>().SetSprite("result_" + (int)SingletonCustom<MainEraserManager>.Instance.GetWinPlayer());


			// The sprite name above is "result_" plus the winner's integer value. No sound is
			// played here.
			mOnlineResultObject.SetActive(true);

			// 終了したので開始フラグを戻しておく.
			SetEndlessStartFlg(false);

			// 止める.
			SetState(StatePause, true);
		}
	}


	//----------------------------------------
	// ステージ数を更新する.
	//----------------------------------------
	public void UpdateStageNum()
	{
		// エレイザー系の変数を初期化.
		SingletonCustom<MainEraserManager>.Instance.ResetEraserManager();
		
		// 時間経過したら次の状態にする.
		SetState(StateCreateObjectEndlessStage, true);
		// The eraser manager is reset before the next stage objects are created.
		mIntervalTime = 2f;
	}


	//----------------------------------------
	// 現在のエンドレスモードのエリア数を取得する.
	//----------------------------------------
	public static int GetEndlessAreaNum()
	{
		// Area index is the stage count divided by 5, wrapped by Define.AREA_NUM: 12 gives 2, and
		// 4 gives 0.
		if (!GameSaveData.IsRound1Mode())
		{
			//エピローグと合わせてるよ
			return ((int)(GameSaveData.LoadEndlessNowData()) / 5 % (int)Define.AREA_NUM);
		}
		else
		{
			return ((int)(GameSaveData.GetRound1NowScore()) / 5 % (int)Define.AREA_NUM);
		}


	}

	//----------------------------------------
	// 現在のエンドレスモードのステージ数を取得する.
	//----------------------------------------
	public static int GetEndlessStageNum()
	{
		// Round-1 mode reports its score in place of the endless stage count.
		if (!GameSaveData.IsRound1Mode())
		{
			return (GameSaveData.LoadEndlessNowData());
		}
		else
		{
			return GameSaveData.GetRound1NowScore();
		}
		
	}

	//----------------------------------------
	// エンドレスの開始フラグを取得する.
	//----------------------------------------
	public bool IsEndlessStartFlg()
	{
		// A missing key reads as 0, so a fresh install reports no restart.
		return PlayerPrefs.GetInt(ENDLESS_RESTART_FLG, 0) == 1;
	}

	//----------------------------------------
	// エンドレスの開始フラグを設定する.
	//----------------------------------------
	public static void SetEndlessStartFlg(bool _flg)
	{
		// フラグの設定.
		if (_flg)
		{
			PlayerPrefs.SetInt(ENDLESS_RESTART_FLG, 1);
		}
		else
		{
			PlayerPrefs.SetInt(ENDLESS_RESTART_FLG, 0);
		}

		// セーブしておく.
		PlayerPrefs.Save();
	}

	// マルチモードのリトライする
	public void RetryMultiMode()
	{
		// ゲーム開始
		SetState(StateSelectObjectNumInit, StateSelectObjectNum);
	}

	// ボスが倒されたかどうかを取得する.
	public static bool GetBossDeathFlg()
	{
		// Static, so it outlives the scene instance. Init resets it to false, and a boss-stage win
		// sets it to true.
		return mBossDeathFlg;
	}

	// ボスが倒されたかどうかを設定する.
	public static void SetBossDeathFlg(bool _flg)
	{
		mBossDeathFlg = _flg;
	}

	// オンラインバトル中か
	public static bool IsOnlineBattle()
	{
		// Online only when single mode is off and DEFINE_BATTLE is 1. A missing DEFINE_BATTLE key
		// counts as offline.
		return (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0
			&& PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 1);
	}

	private void ShowMenuSingle(bool _flg)
	{
		// Silently skipped if the menu was never created.
		if (mSingleMenuObject != null)
		{
			mSingleMenuObject.gameObject.SetActive(_flg);
		}
	}

	private void ShowMenuMulti(bool _flg)
	{
		if (mMultiMenuObject != null)
		{
			mMultiMenuObject.gameObject.SetActive(_flg);
		}
	}

	private bool IsShowMenuSingle()
	{
		// A menu that was never created counts as not shown, so state checks waiting on it pass
		// immediately.
		if (mSingleMenuObject == null)
		{
			return false;
		}

		return mSingleMenuObject.gameObject.activeSelf;
	}

	private bool IsShowMenuMulti()
	{
		if (mMultiMenuObject == null)
		{
			return false;
		}

		return mMultiMenuObject.gameObject.activeSelf;
	}
}
