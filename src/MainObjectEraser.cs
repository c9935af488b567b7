/*
 * Runs one player's eraser piece as a state machine built on the StateBaseClass SetState calls,
 * moving it through appear, standby, stop-check, stop, drop, death and turn-change states. Outside
 * code calls Init once, sets the player number, then drives the piece through the public STATE_
 * methods and polls it with the Is methods. Init must come first, because it creates the death and
 * melt effects that later states and the trigger handlers use. The PlayerPrefs flags CONTINUE_FLG
 * and SINGLE_MODE_FLG choose between a fresh appearance and restoring this player's saved
 * position, velocity and state. Physics callbacks push the piece into the drop state when it
 * touches a GoalCheck trigger, and play a hit effect on other collisions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*----------
	消しゴムコンポーネント
----------*/
public class MainObjectEraser : StateBaseClass
{
	// 停止速度
	private float STOP_SPEED;
	
	// デフォジション
	private Vector3 mDefPos;

	// デフォ回転
	private Quaternion mDefRot;
	
	// 衝突波エフェクトの登録
	public ParticleSystem mCrashWaveEffect;
	
	// 死亡エフェクトの登録
	private ParticleSystem mDeathEffect;
	
	// 死亡フラグ
	private bool mDeathFlg = false;
	
	// 停止フラグ
	private bool mStopFlg = false;
	
	// ターン切替フラグ
	private bool mChangeTurnFlg = false;

	// 出現エフェクト
	public ParticleSystem mApperEffect;

	// 溶けエフェクト
	private ParticleSystem mAfterEffect;

	// ターンエフェクトの登録
	public ParticleSystem mTurnEffect;
	
	// ボス化エフェクト
	public ParticleSystem mBossEffect;

	// オンライン報酬用エフェクト
	[SerializeField]
	GameObject selectOnlineRewardEffect;
	
	// エレース生成アンカー
	Transform mEraserCreateAnchor;
	
	// デフォルトのスケール
	private Vector3 mDefScale;
	
	// プレイヤーカラーデフォルト
	private Color[] mPlayerColor = new Color[4];

	// キャラごとのボスエフェクトの色
	private Color[] CHARA_BOSS_EFFECT_COLOR = new Color[]
	{
		new Color( 0.00f, 0.00f, 0.00f ),
		new Color( 0.00f, 0.00f, 0.00f ),
		new Color( 0.04f, 1.00f, 0.92f ),
		new Color( 1.00f, 0.75f, 0.12f ),
		new Color( 1.00f, 0.21f, 0.12f ),
		new Color( 0.09f, 0.20f, 1.00f ),
		new Color( 1.00f, 0.75f, 0.12f )
	};
	
	// キャラタイプ - ボスエフェクトの色変更に使用します
	[Header( "キャラタイプ" )]
	[SerializeField]
	private CharaType charaType = CharaType.None;
	
	/// <summary>
	/// The first seven members line up with the rows of CHARA_BOSS_EFFECT_COLOR, which is indexed
	/// by casting the member to int. None is last and has no row, so STATE_APPER handles it
	/// separately.
	/// </summary>
	public enum CharaType
	{
		Keshigomukun,
		Ichigochan,
		Jougikun,
		Enpitsukun,
		AkaEnpitsukun,
		Fudebakokun,
		Inazuman,
		None
	};
	
	// 出現演出にかかる時間
	public static float APPER_TIME = 0.300f;
	
	// プレイヤー番号
	private int mPlayerNo = 0;
	
	// 停止位置Y
	private float STOP_POS_Y = 3.0f;
	
	// 2Pで出現演出再生可能かどうか
	private bool	mEraserResetFlg;
	
	// ドロップ演出時間
	private float DROP_INTERVAL = 2.0f;
	
	// 待機時間
	private float STANDBY_DERAY = 1.0f;
	
	// ターンを切り替えたかどうかのフラグ
	private bool	isChangeTurn;
	
	// 途中でドロップしたことになる判定基準のY軸速度
	private float MIDST_DROP_NUM = 1.0f;

	// イナズマンの場合は衝突エフェクトをMainシーンにペアレントしない
	[Header( "イナズマンエフェクト" )]
	[SerializeField]
	bool isInazumanEffect;

	// 初期化
	public override void Init()
	{
		//　MainSceneじゃないときは処理しないようにする。
		if ( SingletonCustom<MainEraserManager>.Instance == null ) {
			// Returning here leaves every effect field unset, so the methods that touch those
			// effects rely on a scene where the manager exists.
			return;
		}

		//----------
		// 念のため変数の初期化も行っておく
		//----------
		mDefPos = transform.position;
		// ResetPuck puts the piece back to the spawn position and rotation recorded here outside
		// online battles.
		mDefRot = transform.rotation;
		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
		
		// 2Pの出現演出再生は初回出現時は再生しない
		if((PlayerPrefs.GetInt("CONTINUE_FLG") == 0) || (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0))
		{
			// On a fresh start or in multiplayer the flag begins false, so the first ResetPuck
			// call only sets it and plays the appear effect, without moving the piece.
			mEraserResetFlg = false;
		}
		else if((PlayerPrefs.GetInt("CONTINUE_FLG") == 1) && (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1))
		{
			// If either PlayerPrefs flag holds a value other than 0 or 1, neither branch runs and
			// the flag keeps its previous value.
			mEraserResetFlg = true;
		}
		

		//----------
		// インスタンスしたものをMainシーンにペアレントする
		// Resources.Loadでゲームオブジェクトを探すと相当時間がかかるので
		// 使い回しできるならしたい
		//----------
		
		// イナズマンの場合は衝突エフェクトの変化はしない
		if ( !isInazumanEffect ) {
			// Under the manager, the effect no longer follows the eraser, so the world position
			// that OnCollisionEnter gives it stays put.
			mCrashWaveEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;
		}

		// 死亡エフェクトはインスタンスしてMainシーンにペアレントする
		mDeathEffect = ( ( Instantiate( Resources.Load( "DeathEffect" ) ) as GameObject ).GetComponent<ParticleSystem>() );
		// Parenting to the eraser and zeroing localPosition moves the effect onto the piece. Unity
		// keeps world position when the parent changes, so the effect stays there after moving to
		// the manager.
		mDeathEffect.transform.parent = transform;
		mDeathEffect.transform.localPosition = Vector3.zero;
		mDeathEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;
	
		// 出現エフェクトはMainシーンにペアレントする
		mApperEffect.transform.parent = SingletonCustom<MainEraserManager>.Instance.transform;
	

		//----------
		// 色をデフォルトで設定
		//----------
		mDefScale = gameObject.transform.localScale;
		gameObject.rigidbody.velocity = Vector3.zero;
		// StateApperInit indexes these four colours by mPlayerNo, so the player number must stay
		// between 0 and 3.
		mPlayerColor[0] = new Color( 0.000f, 1.000f, 0.000f );
		mPlayerColor[1] = new Color( 1.000f, 0.000f, 0.000f );
		mPlayerColor[2] = new Color( 1.000f, 0.258f, 0.815f );
		mPlayerColor[3] = new Color( 1.000f, 0.890f, 0.000f );
		
		// 溶けエフェクトはインスタンスして消しゴムにペアレントする
		mAfterEffect = ( ( Instantiate( Resources.Load( "AfterEffect" ) ) as GameObject ).GetComponent<ParticleSystem>() );
		// Unlike the other effects, the melt effect stays a child of the eraser, so it travels
		// with the piece while StateStopCheck changes its emission.
		mAfterEffect.transform.parent = transform;
		mAfterEffect.transform.localPosition = Vector3.zero;
	}

	// プレイヤーカラーを切り替える
	public void ChangeEraserColor( bool _differentColor, GameSaveData.ERASER_COLOR_TYPE _colorType = GameSaveData.ERASER_COLOR_TYPE.NORMAL, int _hardPlayerNo = 1 )
	{
	}

	// プレイヤーカラーを切り替える
	public void ChangeEraserColor( int _multiSelectTurnNo )
	{
	}

	/// <summary>
	/// Resets the flags, picks colours and the boss effect, then enters the appear state. The
	/// _waitTime argument goes into mIntervalTime.
	/// </summary>
	public void STATE_APPER( float _waitTime = 0 )
	{

		// 出現・回転エフェクト・ボスエフェクト用のためにカラー変更
		ChangeEraserColor( true );
		
		// 本体のカラー変更
		ChangeEraserColor( false );

		// 対戦設定が有効ならオンライン用のカラーに変更
		if ( PlayerPrefs.GetInt( "DEFINE_BATTLE", 0 ) == 1 ) {
			// Player 0 passes true and player 1 passes false to GetOnlineUseEraserColor. Other
			// player numbers keep the colours chosen above.
			if ( mPlayerNo == 0 ) {
				ChangeEraserColor( true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor( true ) );
			} else if ( mPlayerNo == 1 ) {
				ChangeEraserColor( true, (GameSaveData.ERASER_COLOR_TYPE)PuckStatusManager.GetOnlineUseEraserColor( false ) );
			}
		}


		// ボスエフェクトの色変更とか
		if ( mBossEffect != null ) {
			// シングルでオンライン対戦でなければ再生
			if ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 &&
				!Scene_Main.IsOnlineBattle() ) {
				
				// 現在のステージ番号
				int stageNo = 0;

				// EndlessStageの時はGameSaveDataのロード
				if ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 && !GameSaveData.IsRound1Mode() ) {
					// The enclosing check already requires single mode, so exactly one of these
					// two branches runs: endless data or the Round1 score.
					stageNo = GameSaveData.LoadEndlessNowData();
				}
				else if ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 1 && GameSaveData.IsRound1Mode() ) {
					stageNo = GameSaveData.GetRound1NowScore();
				}
				// エフェクト設定
				Color refColor = new Color(0.88f, 0.18f, 1.0f, 1.0f);
				// Noneの場合は指定カラー、それ以外は各キャラクターのブースト演出時カラー
				if ( charaType == CharaType.None ) {
					// Any type other than None looks up its row. For example, Jougikun casts to 2
					// and takes the third row.
					refColor = new Color(0.88f, 0.18f, 1.0f, 1.0f);
				} else {
					refColor = CHARA_BOSS_EFFECT_COLOR[ (int)charaType ];
				}

				// 表現変更
				mBossEffect.transform.FindChild("Aura_1").gameObject.GetComponent<ParticleSystem>().startColor = refColor;
				// The boss effect must have children named Aura_1 and par1, because FindChild
				// returns null for a missing name and the next call would then fail.
				mBossEffect.transform.FindChild("par1").gameObject.GetComponent<ParticleSystem>().startColor = refColor;

				// 使用データを取得して表示させる、現在値は-1されていることに注意しよう
				if ( mPlayerNo == 1 && (stageNo +1) % 5 == 0 ) {
					// For player 1, stageNo 4 gives 5 % 5 == 0, so the effect plays; stageNo 5
					// gives 6, so nothing changes. Other player numbers have it stopped.
					if(!mBossEffect.isPlaying) {
						mBossEffect.Play();
					}
				} else if ( mPlayerNo != 1 ) {
					if(mBossEffect.isPlaying) {
						mBossEffect.Stop();
					}
				}
			} else {
				// Outside single mode, or in an online battle, the boss effect is stopped.
				if ( mBossEffect.isPlaying ) {
					mBossEffect.Stop();
				}
			}
			// オンライン対戦では見えないようにする
			if ( Scene_Main.IsOnlineBattle() ) {
				if ( mBossEffect.isPlaying ) {
					mBossEffect.Stop();
				}
			}
		}
		
		
		// 出現状態に変化後、待機状態へ移行 (APPER_TIMEまでは何もしない)
		SetState(new StateMethod(StateApperInit), new StateMethod(StateApper), false);
		mIntervalTime = _waitTime;
		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
		
		// 挑戦者モードの場合はコンティニューデータがあればそれを採用する
		if((PlayerPrefs.GetInt("CONTINUE_FLG") == 1) && (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1))
		{
			// Each key carries the player number as a suffix, so player 1 reads
			// SAVE_ERASER_POSITION1. Velocity and spin are restored too, so the piece resumes its
			// saved motion.
			transform.localPosition = PlayerPrefsCustom.GetVector3("SAVE_ERASER_POSITION" + mPlayerNo.ToString());
			transform.localEulerAngles = PlayerPrefsCustom.GetVector3("SAVE_ERASER_ROTATION" + mPlayerNo.ToString());
			rigidbody.velocity = PlayerPrefsCustom.GetVector3("SAVE_ERASER_VELOCITY" + mPlayerNo.ToString());
			rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3("SAVE_ERASER_ANGULARVELOCITY" + mPlayerNo.ToString());
		}
		// リセット時には回転音をストップさせる
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ERASER_ROT);
	}
	
	/// <summary>
	/// Runs once when the appear state is entered. It plays the appear sound and tints the turn and
	/// death effects with this player's colour.
	/// </summary>
	private void StateApperInit()
	{
		//----------
		// 移動を可能にする
		//----------
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;

		//----------
		// 出現音
		//----------
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_APPER);

		//----------
		// 独自エフェクトの色変更
		//----------
		mTurnEffect.startColor		= mPlayerColor[ mPlayerNo ];
		// mDeathEffect is created in Init, so this fails if Init did not run first.
		mDeathEffect.startColor		= mPlayerColor[ mPlayerNo ];
	}
	
	/// <summary>
	/// On the fresh path it waits until mStateTime passes APPER_TIME (0.3). In an online battle it
	/// moves on at once if the piece has appeared before. It then picks standby on its own turn or
	/// stop check otherwise, and calls ResetPuck.
	/// </summary>
	private void StateApper()
	{
		/*----------
			前回が通常エンドレスの場合の処理
		----------*/
		if ( (PlayerPrefs.GetInt("CONTINUE_FLG") == 0) || (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0) ) {
			// 演出が終わったら待機中へ
			if ( mStateTime > APPER_TIME ||
				(Scene_Main.IsOnlineBattle() && mEraserResetFlg) ) {
				// 自分のターンだったら
				if ( SingletonCustom<MainEraserManager>.Instance.GetNowTurn() == mPlayerNo ) {
					// 待機状態ならそのまま待機
					SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby), false);
				} else {
					// 動かないなら初期化状態へ
					SetState(new StateMethod(StateStopCheck), true );
				}
				
				/*----------
					消しゴムの位置をリセットして
					出現エフェクトを再生する
				----------*/
				ResetPuck();
			}
			
		}
		
		/*----------
			途中セーブデータを受け取った場合
		----------*/
		else if((PlayerPrefs.GetInt("CONTINUE_FLG") == 1) && (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1))
		{
			// On the continue path it jumps straight to this player's saved state name. A missing
			// or unknown name is logged and leaves the state unchanged.
			switch(PlayerPrefs.GetString("SAVE_ERASER_STATE" + mPlayerNo.ToString()))
			{
				case "StateStandby":
					// 待機状態ならそのまま待機
					SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby), false);
					if(mPlayerNo == 0) Debug.Log("Continue : StateStandby");
					break;
				case "StateStopCheck":
					// 動かないなら初期化状態へ
					SetState(new StateMethod(StateStopCheck), true );
					if(mPlayerNo == 0) Debug.Log("Continue : StateStopCheck");
					break;
				case "StateStop":
					SetState(new StateMethod(StateStopInit), new StateMethod(StateStop), false);
					if(mPlayerNo == 0) Debug.Log("Continue : StateStop");
					break;
				case "StateDeath":
					SetState(new StateMethod(StateDeathInit), new StateMethod(StateDeath), false);
					if(mPlayerNo == 0) Debug.Log("Continue : StateDeath");
					break;
				case "StateChangeTurn":
					SetState(new StateMethod(StateChangeTurnInit), new StateMethod(StateChangeTurn), false);
					if(mPlayerNo == 0) Debug.Log("Continue : StateChangeTurn");
					break;
				case "StateDrop":
					SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop), false);
					if(mPlayerNo == 0) Debug.Log("Continue : StateDrop");
					break;
				default:
					if(mPlayerNo == 0) Debug.Log("Continue : stateがないよ！！");
					break;
			}
		}
	}
	
	// 出現状態か
	public bool IsApper()
	{
		return IsState(new StateMethod(StateApper));
	}

	/// <summary>
	/// Enters standby directly and sets isChangeTurn to true, so a later StateStopCheck on this
	/// player's turn may return the piece to standby.
	/// </summary>
	public void STATE_STANDBY( float _waitTime = 0 )
	{
		SetState(new StateMethod(StateStandbyInit), new StateMethod(StateStandby), false);
		mIntervalTime = _waitTime;
		mDeathFlg = false;
		mStopFlg = false;
		mChangeTurnFlg = false;
		isChangeTurn = true;
	}
	

	/// <summary>
	/// Shows the turn icon once, when standby is entered.
	/// </summary>
	private void StateStandbyInit()
	{
		// ターンアイコンを表示する
		SingletonCustom<MainScreenManager>.Instance.ShowTurnIcon( mPlayerNo );
		
	}
	
	private void StateStandby()
	{
		// ゲーム終了の場合
		if ( SingletonCustom<MainEraserManager>.Instance.GetGameEndFlg() ) {
			return;
		}
		
		// In single mode only players 0 and 2 show the turn effect. In multiplayer every player
		// does.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			if (mPlayerNo == 0 || mPlayerNo == 2)
			{
				// パーティクルが再生中では無ければ再生する
				if(!mTurnEffect.isPlaying)
				{
					// The object is activated before Play because StateStopCheck deactivates it.
					mTurnEffect.gameObject.SetActive(true);
					mTurnEffect.Play();
				}
			}
		}
		else
		{
			// パーティクルが再生中では無ければ再生する
			if(!mTurnEffect.isPlaying)
			{
				mTurnEffect.gameObject.SetActive(true);
				mTurnEffect.Play();
			}
		}

	}
	
	public bool IsStandby()
	{
		return IsState(new StateMethod(StateStandby));
	}

	/// <summary>
	/// Player 1 keeps whatever constraints it already had. Others get X and Z rotation frozen until
	/// StateStopCheck releases them.
	/// </summary>
	public void STATE_STOP_CHECK()
	{
		// 初期化処理。1フレームだけ
		SetState( new StateMethod( StateStopCheck ), true );
		if ( mPlayerNo != 1 ) {
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
		// While this is false, StateStopCheck will not return to standby until
		// SetChangeTurnFlg(true) is called.
		isChangeTurn = false;
	}
	
	private void StateStopCheck()
	{
		// 消しゴムが停止中なら溶けエフェクトを止める
		if ( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) <= STOP_SPEED ) {
			// Once speed is at or below STOP_SPEED, the melt effect stops. The piece moves to the
			// stop state unless it is already dropping.
			mAfterEffect.Stop();
			// ドロップじゃなかったら
			if ( !IsDrop() ) {
				// 停止状態へ移行
				SetState( new StateMethod( StateStopInit ), new StateMethod( StateStop ), false );
			}
			rigidbody.constraints = RigidbodyConstraints.None;
		} else {
			if ( !mAfterEffect.isPlaying ) {
				mAfterEffect.Play();
				// Emission follows speed: a speed of 3 gives a rate of 6.
				mAfterEffect.loop = true;
			}
			
			// エフェクトの放出量を速度に合わせて変更
			mAfterEffect.emissionRate = CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) * 2;
		}
		
		// 少し経過したら軸の固定を解除する
		if ( mStateTime >= 1.0f ) {
			// After one second in this state, constraints are lifted whatever the speed.
			rigidbody.constraints = RigidbodyConstraints.None;
		}

		// 待機演出停止
		if (mPlayerNo == 0 || mPlayerNo == 2)
		{
			// These are the same players that play the turn effect in single mode.
			mTurnEffect.gameObject.SetActive(false);
		}
		
		// 自分のターンなら待機状態へ切り替える
		if ( SingletonCustom<MainEraserManager>.Instance.GetNowTurn() == mPlayerNo ) {
			// また動かすまでは行わない
			if ( !SingletonCustom<MainEraserManager>.Instance.GetEraserMoveFlg( mPlayerNo ) && isChangeTurn ) {
				// 待機状態へ移行
				SetState( new StateMethod( StateStandbyInit ), new StateMethod( StateStandby ), false );
				// シングルモードでなければターンカットインを出す
				if ( PlayerPrefs.GetInt( "SINGLE_MODE_FLG" ) == 0 ) {
					// Going back to standby needs three things: this player's turn, the move flag
					// not set, and isChangeTurn true. The cut-in shows only in multiplayer.
					SingletonCustom<MainScreenManager>.Instance.ShowTurnCutIn( SingletonCustom<MainEraserManager>.Instance.GetNowTurn() );
				}
			}
		} else {
			// On another player's turn, this player's move flag is cleared on every update.
			SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg( mPlayerNo, false );
		}
	}
	
	// 停止確認中かどうか
	public bool IsStopCheck()
	{
		return IsState(new StateMethod(StateStopCheck));
	}
	
	/// <summary>
	/// Marks the piece as stopped and clears its move flag.
	/// </summary>
	private void StateStopInit()
	{
		mStopFlg = true;
		SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg(mPlayerNo, false);
	}
	
	/// <summary>
	/// Any speed above STOP_SPEED sends the piece back to stop check.
	/// </summary>
	private void StateStop()
	{
		// 動き出すまでループ
		if ( CalcManager.Length( CalcManager.mVector3Zero, gameObject.rigidbody.velocity ) > STOP_SPEED ) {

			// 初期化状態へ
			SetState(new StateMethod(StateStopCheck), true);
		}
	}

	// 止まったかどうか
	public bool IsStop()
	{
		return IsState(new StateMethod(StateStop));
	}

	private void StateDeathInit()
	{
		mDeathFlg = true;
	}
	
	private void StateDeath()
	{
	}

	// 死亡したかどうか
	public bool IsDeath()
	{
		// Reads the flag, not the current state. STATE_APPER and STATE_STANDBY clear it.
		return mDeathFlg;
	}


	private void StateChangeTurnInit()
	{
		
	}
	
	private void StateChangeTurn()
	{
		
	}

	// ターンが切り替わったかどうか
	public bool IsChangeTurn()
	{
		return mChangeTurnFlg;
	}
	
	public void STATE_CHANGE_TURN()
	{
		SetState(new StateMethod(StateChangeTurnInit), new StateMethod(StateChangeTurn), false);
	}

	private void StateDropInit()
	{
		// Clears the move flag so the manager no longer treats this piece as moving.
		SingletonCustom<MainEraserManager>.Instance.SetEraserMoveFlg(mPlayerNo, false);
	}
	
	private void StateDrop()
	{
		
	}

	// ドロップ中かどうか
	public bool IsDrop()
	{
		return IsState(new StateMethod(StateDrop));
	}
	
	public void STATE_DROP()
	{
		// DROP_INTERVAL (2.0) is stored before entering the drop state.
		mIntervalTime = DROP_INTERVAL;
		SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop), false);
	}

	// パック用リセット関数
	private void ResetPuck()
	{
		// Works only on the fresh or multiplayer path. The first call after Init just sets the
		// flag and plays the effect after 0.02 s; later calls move the piece back first.
		if((PlayerPrefs.GetInt("CONTINUE_FLG") == 0) || (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0))
		{
			if(mEraserResetFlg)
			{
				if ( Scene_Main.IsOnlineBattle() ) {
					// mEraserCreateAnchor must be set through SetEraserCreateAnchor before an
					// online reset, or this dereferences null.
					transform.position = mEraserCreateAnchor.position;
				} else {
					transform.position = mDefPos;
				}

				// 2人でシングルモードの場合はXポジションランダムを入れる
				if(SingletonCustom<MainEraserManager>.Instance.GetPlayerNum() == 2 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1){
					// Xポジションをランダムにする
					transform.localPosition = new Vector3( Random.Range( -1.0f, 1.0f ), transform.localPosition.y, transform.localPosition.z );

					// プレイヤー座標
					if(mPlayerNo == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
					{
						// With two players in single mode, X is randomised in local space within
						// -1 to 1. Player 1 is then sent back to mDefPos, so only the other player
						// keeps the random offset.
						transform.position = mDefPos;
					}
				}

				if ( Scene_Main.IsOnlineBattle() ) {
					transform.rotation = mEraserCreateAnchor.rotation;
				} else {
					transform.rotation = mDefRot;
				}
				// Clearing both velocities keeps the reset piece from carrying leftover motion.
				gameObject.rigidbody.velocity = Vector3.zero;
				gameObject.rigidbody.angularVelocity = Vector3.zero;
				
				StartCoroutine(PlayApperEffect(0.35f));
			}
			else
			{
				mEraserResetFlg = true;
				StartCoroutine(PlayApperEffect(0.02f));
			}
		}
	}
	
	public IEnumerator PlayApperEffect(float _waitTime = 0)
	{
		// After the wait, the effect goes to wherever the piece is at that moment, not where it
		// was when the coroutine started.
		yield return new WaitForSeconds(_waitTime);
		mApperEffect.transform.position = transform.position;
		mApperEffect.Play();
	}
	
	/// <summary>
	/// Only stop check, stop and standby react. Pieces in appear, drop or death ignore the goal.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		// ゴールとの判定
		if(col.gameObject.tag == "GoalCheck")
		{
			// 停止確認中or停止中or待機中ならドロップさせる
			if(IsStopCheck() || IsStop() || IsStandby())
			{
				mAfterEffect.Stop();
				SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop), false);

				//----------
				// 死亡演出
				//----------
				mDeathEffect.transform.position = transform.position;
				// The effect is placed STOP_POS_Y below the piece: a piece at y 3.5 puts it at
				// 0.5. It is then pitched by -90 degrees.
				mDeathEffect.transform.SetPositionY(mDeathEffect.transform.position.y - STOP_POS_Y);
				mDeathEffect.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
				mDeathEffect.Play();

				//----------
				// 死亡音
				//----------
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);
			}
		}
	}
	
	/// <summary>
	/// A piece that enters the goal in another state and later reaches one of the three states is
	/// still dropped, but without the effect and sound that OnTriggerEnter plays.
	/// </summary>
	private void OnTriggerStay(Collider col)
	{
		// ゴールとの判定
		if(col.gameObject.tag == "GoalCheck")
		{
			// 停止確認中or停止中or待機中ならドロップさせる
			if(IsStopCheck() || IsStop() || IsStandby())
			{
				mAfterEffect.Stop();
				SetState(new StateMethod(StateDropInit), new StateMethod(StateDrop), false);
			}
		}
	}
	
	private void OnCollisionEnter(Collision col)
	{
		// フィールドとの接触は省く
		if (col.gameObject.tag == "Field") {
			return;
		}
				
		// 一度しか再生しないようにする
		if(!mCrashWaveEffect.isPlaying)
		{
			// Only the first contact point is used. While the effect plays, further hits give no
			// effect and no sound.
			mCrashWaveEffect.transform.position = col.contacts[0].point;
			mCrashWaveEffect.Play();
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_HIT);
		}
	}
	
	private void OnCollisionExit(Collision col)
	{
		// フィールドとの接触は省く
		if (col.gameObject.tag == "Field") {
			return;
		}
	}
	
	// 外部から死亡状態にしたい場合は使用
	public void Death()
	{
		//----------
		// 死亡演出
		//----------
		mDeathEffect.transform.position = transform.position;
		// Unlike OnTriggerEnter, this uses no Y offset or rotation and does not change state.
		mDeathEffect.Play();

		//----------
		// 死亡音
		//----------
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_DEATH);

		// 溶けエフェクトは消す
		mAfterEffect.Stop();

		// 一定時間後にドロップ処理を駆動させるため
		mIntervalTime = DROP_INTERVAL;
	}
	
	// 現在STATEを渡す
	public StateMethod GetStateMethod()
	{
		return GetState();
	}
	
	// プレイヤー番号をセットする
	public void SetPlayerNo(int _no)
	{
		mPlayerNo = _no;
	}
	
	// エフェクトをデストロイ
	public void DestroyEffect()
	{
		// Only the three effects reparented to the manager are destroyed. The melt effect is a
		// child of the eraser and goes with it.
		if ( mCrashWaveEffect != null ) {
			DestroyObject(mCrashWaveEffect.gameObject);
		}
		if ( mDeathEffect != null ) {
			DestroyObject(mDeathEffect.gameObject);
		}
		if ( mApperEffect != null ) {
			DestroyObject(mApperEffect.gameObject);
		}
	}

	// 登場位置の変更 - 登場位置を変えたい場合に使用する
	public void SetEraserCreateAnchor( Transform _anchor ) {
		mEraserCreateAnchor = _anchor;
	}

	// オンライン報酬のエフェクトの表示切り替え
	public void ShowOnlineRewardEffect( bool _flg = true ) {
		if ( selectOnlineRewardEffect != null ) {
			selectOnlineRewardEffect.SetActive( _flg );
		}
	}

	// オンライン報酬のエフェクト情報の取得
	public GameObject GetOnlineRewardEffect() {
		return selectOnlineRewardEffect;
	}

	// 途中ドロップ中かどうか
	public bool IsMidstDrop() {
		// The absolute vertical speed is compared to 1.0: -1.2 gives true and 0.5 gives false.
		return Mathf.Abs( rigidbody.velocity.y ) >= MIDST_DROP_NUM;
	}

	// プレイヤー番号を取得する
	public int GetPlayerNo() {
		return mPlayerNo;
	}

	// ターンを切り替えたかどうかの設定
	public void SetChangeTurnFlg( bool _value ) {
		// StateStopCheck reads this value to decide whether to return to standby.
		isChangeTurn = _value;
	}

	// キャラクターの種類を取得する
	public CharaType GetCharaType() {
		return charaType;
	}
}
