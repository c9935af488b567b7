/*
 * Builds the challenge stage for the current session, then acts as the one place other code asks
 * for stage rules, player anchors and results. CreateStage reads Challenge_Data to choose SINGLE
 * or PARTY mode, instantiates the matching stage prefab under this object, spawns the eraser
 * players at the stage's anchors and hands them to Challenge_PlayerManager. Most other methods
 * switch on the stored challengeType: they forward to Challenge_Stage in SINGLE mode or read
 * PartyMode_Stage settings in PARTY mode, so they need CreateStage to have run first, and they
 * return fixed defaults for any other type. In PARTY mode two per-anchor tables record which
 * player calls each anchor home and which anchors are occupied now; GetPlayerAnchor and
 * CheckCanUsePlayerAnchor read and update them. The game state flags, ranking slots, draw flag and
 * winner list are shared state that other code sets and reads.
 */
using UnityEngine;

public class Challenge_StageManager : SingletonCustom<Challenge_StageManager>
{
	/// <summary>
	/// One ranking slot; playerNo -1 marks the slot as empty, which the one-argument SetPlayerRank
	/// relies on.
	/// </summary>
	public struct PlayerRankData
	{
		public int rank;
		public int playerNo;
	}
	[System.Serializable]
	public struct STAGE_LIST_NAME
	{
		public string[]		mStageName;
	}

	[SerializeField]
	private STAGE_LIST_NAME[]	mStageNameList;

	private Challenge_Stage		mStage;
	private PartyMode_Stage		mPartyModeStage;

	/// <summary>
	/// Selected challenge number captured by CreateStage; in SINGLE mode it encodes both a set and
	/// an index within that set.
	/// </summary>
	private int		mSelectNo;

	private bool	mGameClearFlg;
	private bool	mGameFailedFlg;
	private bool	mGameOnceFailedFlg;
	private bool	mGameEndFlg;

	[SerializeField]
	private Light	mMainLight;
	[SerializeField]
	private Camera	m3DCamera;

	[SerializeField]
	private NumberSpriteManager		mCountDown;

	private Challenge_Data.ChallengeType	challengeType;

	private PlayerRankData[]				playerRankData;

	private bool		isDraw;

	private bool mEnemyStopFlg = true;

	/// <summary>
	/// Turn order by player number; entries repeat when a party stage has more anchors than players
	/// (see SettingPlayerTurnOrder).
	/// </summary>
	private int		[]playerTurnOrder;

	/// <summary>
	/// Per anchor, the player currently occupying it, or -1 when it is free; used only in PARTY
	/// mode.
	/// </summary>
	int[]			usePlayerAnchorData;

	/// <summary>
	/// Per anchor, the player whose home it is; filled during CreatePartyStage and searched by
	/// GetPlayerAnchor.
	/// </summary>
	int[]			playerAnchorData;

	/// <summary>
	/// Not filled here; callers get the live list from GetWinPlayerNo and its count from
	/// GetWinPlayerNoNum.
	/// </summary>
	System.Collections.Generic.List<int>		winPlayerNo = new System.Collections.Generic.List <int>();

	/// <summary>
	/// ゲーム終了をアルかどうかのアクセサ
	/// </summary>
	/// <returns>true GAME_CLEAR</returns>
	/// <returns>false GAME_CLEAR じゃない</returns>
	public bool IsGameClear()
	{
		return mGameClearFlg;
	}
	/// <summary>
	/// GAME_CLEAR状態かどうかのセット
	/// </summary>
	public void SetGameClear( bool _flg )
	{
		mGameClearFlg = _flg;
	}
	/// <summary>
	/// GAME_FAIRD状態かどうかのアクセサ
	/// </summary>
	public bool IsGameFailed()
	{
		return mGameFailedFlg;
	}
	/// <summary>
	/// GAME_FAIRD状態かどうかのセット
	/// </summary>
	public void SetGameFailed( bool _flg )
	{
		mGameFailedFlg = _flg;
	}

	public bool IsGameOnceFaile()
	{
		return mGameOnceFailedFlg;
	}

	public void SetGameOnceFailed( bool _flg )
	{
		mGameOnceFailedFlg = _flg;;
	}

	/// <summary>
	/// ゲームが終了したかどうか
	/// </summary>
	public bool IsGameEnd()
	{
		return mGameEndFlg;
	}
	/// <summary>
	/// ゲームが終了したかどうかのアクセサ
	/// </summary>
	public void SetGameEnd( bool _flg )
	{
		mGameEndFlg = _flg;
	}

	/// <summary>ステージの作成 </summary>
	public void CreateStage()
	{
		// Any type other than SINGLE is treated as PARTY. challengeType must be set before the
		// Create*Stage call, because GetPlayerUserNo switches on it.
		challengeType = Challenge_Data.CheckChallengeType (Challenge_Data.ChallengeType.SINGLE) ? Challenge_Data.ChallengeType.SINGLE : Challenge_Data.ChallengeType.PARTY;

		mSelectNo = Challenge_Data.GetSelectChallengeNo();

		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			CreateSingleStage();
			break;
		case Challenge_Data.ChallengeType.PARTY:
			CreatePartyStage();
			break;
		}

		// Sized after the stage call has passed its players to SettingsData; every slot starts
		// empty with playerNo -1.
		playerRankData = new PlayerRankData[ SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() ];

		for (int i = 0; i < playerRankData.Length; ++i) {
			playerRankData[i].playerNo = -1;
		}

	}

	void CreateSingleStage()
	{
		// The selection number is split into a set and an index within it. For example, with a set
		// size of 10, selection 23 loads set 2, stage 3.
		mStage = (Instantiate ( SingletonCustom<Challenge_StageList>.Instance.GetStagePref( challengeType, mSelectNo / Challenge_Data.CHALLENGE_ONESET_NUM, mSelectNo % Challenge_Data.CHALLENGE_ONESET_NUM), transform.position, Quaternion.identity ) as GameObject).GetComponent<Challenge_Stage>() as Challenge_Stage;
		mStage.transform.parent = transform;
		mStage.STATE_CLEAR_CHECK();

		// Spawns one player at the first anchor, using the eraser named by the challenge data, and
		// registers it with a player count of 1 and 0 as the third SettingsData argument.
		SingletonCustom<Challenge_PlayerManager>.Instance.SettingsData (1,
				new Challenge_Player[]{ ((Instantiate (Resources.Load ("Eraser/Eraser" + GetPlayerUserNo()), mStage.mPlayerAnchor[0].transform.position, mStage.mPlayerAnchor[0].transform.rotation) as GameObject).GetComponent<Challenge_Player>()) as Challenge_Player}, 0);
		// The single player gets every stage anchor as its create anchors, unlike PARTY mode,
		// where each player gets one.
		SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().SetCreateAnchor( mStage.mPlayerAnchor );

		// A one-element array, so player 0 holds the only turn.
		playerTurnOrder = new int[1];
	}

	void CreatePartyStage()
	{
		// Unlike SINGLE mode, the prefab is looked up from the area and challenge numbers directly
		// rather than from mSelectNo.
		mPartyModeStage = (Instantiate (SingletonCustom<Challenge_StageList>.Instance.GetStagePref( Challenge_Data.GetChallengeTye (), Challenge_Data.GetSelectChallengeAreaNo(), Challenge_Data.GetSelectChallengeNo()), transform.position, Quaternion.identity) as GameObject).GetComponent<PartyMode_Stage>();
		mPartyModeStage.transform.parent = transform;

		// Indexed by player number and filled in the anchor loops below.
		Challenge_Player[]	createPlayer = new Challenge_Player[mPartyModeStage.playerNum];

		SettingPlayerTurnOrder();

		// All anchors start unoccupied (-1).
		usePlayerAnchorData = new int[mPartyModeStage.playerAnchor.Length];

		for (int i = 0; i < usePlayerAnchorData.Length; ++i) {
			usePlayerAnchorData[i] = -1;
		}

		playerAnchorData = new int[mPartyModeStage.playerAnchor.Length];

		// Shuffled once here. With random anchors, this gives each anchor a random player; with
		// random order alone, this shuffled order is what reaches SettingsData.
		if (mPartyModeStage.isRandomPlayerAnchor ||
		    mPartyModeStage.isRandomOrder)
		{
			playerTurnOrder = CalcManager.ShuffleList<int>( playerTurnOrder );
		}


		// Shuffling the eraser types changes which eraser GetPlayerUserNo returns for each index.
		if (mPartyModeStage.isRandomEraserType) {
			mPartyModeStage.eraserType = CalcManager.ShuffleList<Challenge_Data.EraserType>(mPartyModeStage.eraserType);
		}
		
		// Anchor i goes to player playerTurnOrder[i]. A player who appears again in the order is
		// not spawned twice but is still recorded as that anchor's home player. Example: 5
		// anchors, 2 players and shuffled order [1,0,0,1,0] spawn player 1 at anchor 0 and player
		// 0 at anchor 1, then home anchors 2 and 4 to player 0 and anchor 3 to player 1.
		if (mPartyModeStage.isRandomPlayerAnchor) {
			for (int i = 0; i < mPartyModeStage.playerAnchor.Length; ++i) {
	
				int anchorNo = Mathf.Min( i, mPartyModeStage.playerAnchor.Length - 1 );
	
				if (createPlayer[playerTurnOrder[i]] == null) {
					// The eraser comes from the eraser-type entry for the player number, or for
					// the anchor index when isEraserTypeAnchorBase is set.
					createPlayer[playerTurnOrder[i]] = (Instantiate (Resources.Load ("Eraser/Eraser" + GetPlayerUserNo( mPartyModeStage.isEraserTypeAnchorBase == false ? playerTurnOrder[i] : i )), mPartyModeStage.playerAnchor[anchorNo].transform.position, mPartyModeStage.playerAnchor[anchorNo].transform.rotation) as GameObject).GetComponent<Challenge_Player>();
				
					createPlayer[playerTurnOrder[i]].SetPlayerNo (playerTurnOrder[i]);
					createPlayer[playerTurnOrder[i]].SetEraserNo( GetPlayerUserNo( mPartyModeStage.isEraserTypeAnchorBase == false ? playerTurnOrder[i] : i ) );
					usePlayerAnchorData[anchorNo] = playerTurnOrder[i];
				}
				playerAnchorData[anchorNo] = playerTurnOrder[i];
			}

			// After placement, the turn order is reshuffled for random order. Otherwise it is
			// reset to player-number order, unless isTurnOrderAnchorBase keeps the anchor-based
			// order from above.
			if (mPartyModeStage.isRandomOrder) {
				playerTurnOrder = CalcManager.ShuffleList<int> (playerTurnOrder);
			} else if (mPartyModeStage.isTurnOrderAnchorBase == false) {
				SettingPlayerTurnOrder();
			}


		} else {
			for (int i = 0; i < mPartyModeStage.playerAnchor.Length; ++i) {
				
				int anchorNo = Mathf.Min( i, mPartyModeStage.playerAnchor.Length - 1 );
				
				// Without random anchors, player i takes anchor i; if there are more anchors than
				// players, the anchors from playerNum on spawn no eraser.
				if (i < createPlayer.Length && createPlayer[i] == null) {
					createPlayer [i] = (Instantiate (Resources.Load ("Eraser/Eraser" + GetPlayerUserNo( i )), mPartyModeStage.playerAnchor[anchorNo].transform.position, mPartyModeStage.playerAnchor[anchorNo].transform.rotation) as GameObject).GetComponent<Challenge_Player> ();

					createPlayer[i].SetPlayerNo (i);
					createPlayer[i].SetEraserNo( GetPlayerUserNo( i ) );
					usePlayerAnchorData[anchorNo] = i;
				}
				playerAnchorData[anchorNo] = i;
			}
		}
		

		// playerTurnOrder must be settled before this call, because its first entry is passed on.
		SingletonCustom<Challenge_PlayerManager>.Instance.SettingsData ( mPartyModeStage.playerNum, createPlayer, playerTurnOrder[0]);

		for (int i = 0; i < createPlayer.Length; ++i) {
			// Each player's create anchor is chosen by its player index, not by the anchor it
			// spawned at in the random branch.
			createPlayer[i].SetCreateAnchor( new GameObject[]{ mPartyModeStage.playerAnchor[ i ] } );
		}
	}

	/// <summary>
	/// Builds the default turn order. With at least as many anchors as players, it has one entry
	/// per anchor cycling through the players: 5 anchors and 2 players give [0,1,0,1,0]. Otherwise
	/// it is simply 0 up to playerNum-1.
	/// </summary>
	void SettingPlayerTurnOrder()
	{
		if (mPartyModeStage.playerAnchor.Length >= mPartyModeStage.playerNum) {
			playerTurnOrder = new int[mPartyModeStage.playerAnchor.Length];

			for (int i = 0; i < playerTurnOrder.Length; ++i) {
				playerTurnOrder [i] = i % mPartyModeStage.playerNum;
			}
		} else {
			playerTurnOrder = new int[mPartyModeStage.playerNum];

			for (int i = 0; i < playerTurnOrder.Length; ++i) {
				playerTurnOrder [i] = i;
			}
		}
	}

	/// <summary>
	/// SINGLE always uses the selected challenge's eraser and ignores _no. PARTY indexes eraserType
	/// by _no and falls back to the first entry when _no is -1 (the default) or past the end; for
	/// example, _no 4 with three types gives eraserType[0]. Any other type gives 0.
	/// </summary>
	public int GetPlayerUserNo( int _no = -1 )
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return Challenge_Data.mChallengeData [Challenge_Data.GetSelectChallengeNo()].mUseEraserNo;

		case Challenge_Data.ChallengeType.PARTY:
			if (_no == -1 ||
				_no >= mPartyModeStage.eraserType.Length) {
				return (int)mPartyModeStage.eraserType [0];
			} else {
				return (int)mPartyModeStage.eraserType [_no];
			}
		}

		return 0;
	}

	/// <summary>ステージオブジェクトのアクセサ </summary>
	/// <returns>ステージオブジェクト</returns>
	public Transform GetStageTransform()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.transform;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.transform;
		}

		return null;
	}

	public void AddObject( Challenge_Object[] _objList )
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			mStage.AddObject( _objList );
			break;
		case Challenge_Data.ChallengeType.PARTY:
			mPartyModeStage.AddObject( _objList );
			break;
		}
	}
	/// <summary>
	/// _decision is passed only to the PARTY check; SINGLE ignores it.
	/// </summary>
	public bool IsAllStop( bool _decision = false )
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsAllStop();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsAllObjStopOrDrop( _decision );
		}

		return false;
	}
	public bool IsPlayerResetPos()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsPlayerResetPos();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isResetPosWhenReShot;
		}
		
		return false;
	}

	/// <summary>
	/// Only PARTY stages can request this; SINGLE always answers false, as do
	/// IsPlayerResetPosWhenStop and IsActiveConvexWhenStop.
	/// </summary>
	public bool IsResetPosBeforeDrop()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return false;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isResetPosBeforeDrop;
		}

		return false;
	}
	/// <summary>
	/// SINGLE returns the same answer as IsPlayerResetPos; PARTY reads the separate
	/// isEraserResetPos setting.
	/// </summary>
	public bool IsPlayerResetPosWhenDrop()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsPlayerResetPos();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isEraserResetPos;
		}

		return false;
	}
	public bool IsPlayerResetPosWhenStop()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return false;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isResetPosWhenStop;
		}

		return false;
	}
	public bool IsPlayerStayFlg()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsPlayerStay();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isPlayerStay;
		}
		
		return false;
	}
	public bool IsPlayerStayAddRigidbody()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsPlayerStayAddRigidbody();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isPlayerStayAddRigi;
		}
	
		return false;
	}

	public bool IsActiveConvexWhenStop()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return false;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isActiveConvexWhenStop;
		}

		return false;
	}

	/// <summary>
	/// PARTY mode always reports the defense condition as finished.
	/// </summary>
	public bool IsDefenseChallengeFinish()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsDefenseChallengeFinish();
		case Challenge_Data.ChallengeType.PARTY:
			return true;
		}

		return false;
	}
	/// <summary>
	/// Reports enemies as stopped when the stage has none or the stop flag is set. Since
	/// mEnemyStopFlg starts true, enemies count as stopped until SetEnemyStopFlg(false) is called.
	/// Any other type returns true.
	/// </summary>
	public bool IsEnemyStop()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return (mStage.IsEnemy() == false || mEnemyStopFlg == true );
		case Challenge_Data.ChallengeType.PARTY:
			return (mPartyModeStage.isEnemy == false || mEnemyStopFlg == true );
		}
		
		return true;
	}
	public bool IsEnemy()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsEnemy();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isEnemy;
		}
		
		return false;
	}
	public bool IsNotAgainStopCheck()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsNotAgainStopCheck();
		case Challenge_Data.ChallengeType.PARTY:
			return false;
		}
		
		return false;
	}

	public bool IsPlayerDropNG()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsPlayerDropNG();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isPlayerDropNG;

		}

		return false;
	}

	public bool IsPlayerContacnNG()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return false;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isPlayerContactNG;
		}
		
		return false;
	}
	public float GetStopTimeLimit()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.GetStopTimeLimit();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.stopTimeLimit;
		}
		
		return 0;
	}
	public bool IsNotShotInterval()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsNotShotInterval();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isNotShotInterval;
		}
		
		return false;
	}

	/// <summary>
	/// PARTY stages have no start delay.
	/// </summary>
	public float GetStartDelayTime()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.GetStartDelayTime();
		case Challenge_Data.ChallengeType.PARTY:
			return 0;
		}
		
		return 0;
	}
	public bool IsRestartDirection()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsRestartDirection();
		case Challenge_Data.ChallengeType.PARTY:
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// Each of the six IsFreeze methods forwards the same axis query to whichever stage is active.
	/// </summary>
	public bool IsFreezePX()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezePX();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezePX();
		}
		return false;
	}
	public bool IsFreezePY()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezePY();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezePY();
		}
		return false;
	}
	public bool IsFreezePZ()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezePZ();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezePZ();
		}
		return false;
	}
	public bool IsFreezeRX()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezeRX();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezeRX();
		}
		return false;
	}
	public bool IsFreezeRY()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezeRY();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezeRY();
		}
		return false;
	}
	public bool IsFreezeRZ()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.IsFreezeRZ();
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.IsFreezeRZ();
		}
		return false;
	}

	public string GetExplanation()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mExplanationJPN;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.clearConditions;
		}

		// Reached only when challengeType is neither mode.
		return "なし";
	}

	public float GetCameraPosY()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo ()].mCameraPos;
		case Challenge_Data.ChallengeType.PARTY:
			// The stage's cameraPosYType enum value is used as the index into CAMERA_Y_POS_TABLE.
			return Challenge_Data.CAMERA_Y_POS_TABLE [(int)mPartyModeStage.cameraPosYType];
		}

		return 0;
	}
	public int GetStockNum()
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo ()].mStockNum;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.stockNum;
		}

		return 0;
	}
	/// <summary>ステージの実体を取得する</summary>
	/// <returns>ステージオブジェクト</returns>
	public Challenge_Stage GetStage()
	{
		return mStage;
	}

	public PartyMode_Stage GetPartyModeStage()
	{
		return mPartyModeStage;
	}


	public Challenge_Object GetObj(GameObject _obj)
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			// Scans the object list for the component on _obj; when none matches, the first object
			// in the list is returned rather than null.
			for( int i=0; i < mStage.GetObjectList().Length; ++i ) {
				if( mStage.GetObjectList()[i].gameObject == _obj ) {
					return mStage.GetObjectList()[i];
				}
			}
			
			return mStage.GetObjectList()[0];
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.GetObj( _obj );
		}


		return null;
	}

	/// <summary>
	/// Drops both stage references; after this, the stage-forwarding methods have nothing to
	/// forward to until CreateStage runs again.
	/// </summary>
	public void ReleaseData()
	{
		mStage = null;
		mPartyModeStage = null;
	}

	public void SetEnemyStopFlg( bool _flg )
	{
		mEnemyStopFlg = _flg;
	}

	public void SetVisibleLight( bool _flg )
	{
		mMainLight.gameObject.SetActive( _flg );
	}

	/// <summary>
	/// 3D用のカメラを取得するアクセサ
	/// </summary>
	/// <returns>3D用のカメラクラス</returns>
	public Camera Get3DCamera()
	{
		return m3DCamera;
	}

	/// <summary>
	/// 破棄時に呼ばれる処理
	/// </summary>
	void OnDestroy()
	{
		ReleaseData();
		// Releases the stage references before the singleton base class runs its own destroy
		// handling.
		base.OnDestroy();
	}

	/// <summary>
	/// プレイヤーの順番を決めるためのアクセサ
	/// </summary>
	public void SetPlayerRank( int _rankNo, int _rank, int _playerNo )
	{
		// Slot and rank are given separately, so two slots can hold the same rank, as in a tie.
		playerRankData [_rankNo].rank = _rank;
		playerRankData [_rankNo].playerNo = _playerNo;
	}

	public void SetPlayerRank( int _rank, int _playerNo )
	{
		// Uses the rank itself as the slot index, so rank 2 is written to slot 2.
		playerRankData [_rank].rank = _rank;
		playerRankData [_rank].playerNo = _playerNo;
	}

	public void SetPlayerRank( int _playerNo)
	{
		// Fills the first empty slot (playerNo -1) and sets its rank to the slot index, so three
		// calls give ranks 0, 1 and 2 in call order. A call when every slot is taken changes
		// nothing.
		for (int i = 0; i < playerRankData.Length; ++i) {
			if( playerRankData [i].playerNo == -1 ) {
				playerRankData [i].rank = i;
				playerRankData [i].playerNo = _playerNo;
				break;
			}
		}
	}

	public PlayerRankData[] GetPlayerRankData()
	{
		// Returns the array itself, so callers see later changes.
		return playerRankData;
	}

	public void SetIsDraw( bool _isDraw )
	{
		isDraw = _isDraw;
	}

	public bool IsDraw()
	{
		return isDraw;
	}

	public NumberSpriteManager GetCountDown()
	{
		return mCountDown;
	}

	public bool CheckClearType( Challenge_Data.ClearType _type )
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return false;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.CheckClearType( _type );
		}

		return false;
	}

	public GameObject GetPlayerAnchor(int _no, bool _isUse)
	{
		// In SINGLE mode, _no is used directly as an anchor index. In PARTY mode, _no is a player
		// number, and _isUse marks the returned anchor as occupied.
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return mStage.mPlayerAnchor [_no];
		case Challenge_Data.ChallengeType.PARTY:

			//自分がいた場所を優先する
			for( int i = 0; i < playerAnchorData.Length; ++i )
			{
				// Returns the first of this player's home anchors that is free, or the first one
				// at all when sharing is allowed. Example: player 1 homes at anchors 1 and 3 with
				// anchor 1 occupied, so anchor 3 is returned.
				if( playerAnchorData[i] == _no )
				{
					if( mPartyModeStage.isNoUseSamePlayerAnchor == false
					   || usePlayerAnchorData[i] == -1 )
					{
						if( _isUse ){
							usePlayerAnchorData[i] = _no;
						}

						return mPartyModeStage.playerAnchor[i];
					}
				}
			}
			
			// Every home anchor of this player is occupied, so all occupancy marks are cleared and
			// the player's first home anchor is taken again.
			for( int i=0; i < usePlayerAnchorData.Length; ++i )
			{
				usePlayerAnchorData[i] = -1;
			}

			for( int i=0; i < playerAnchorData.Length; ++i )
			{
				if( playerAnchorData[i] == _no )
				{
					if( _isUse ){
						usePlayerAnchorData[i] = _no;
					}

					return mPartyModeStage.playerAnchor[i];
				}
			}

			// A player with no home anchor gets null.
			break;
		}

		return null;
	}


	public bool CheckCanUsePlayerAnchor(int _playerAnchor)
	{
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return true;
		case Challenge_Data.ChallengeType.PARTY:
			
			// Returns true when anchors may be shared or the slot is free (-1); a slot that holds a
			// player returns false.
			if( mPartyModeStage.isNoUseSamePlayerAnchor == false
			   || usePlayerAnchorData[_playerAnchor] == -1 )
			{
				return true;
			}

			break;
		}
		
		return false;

	}

	public int[] GetPlayerTurnOrder()
	{
		// Holds [0] in SINGLE mode; in PARTY mode it is the order settled in CreatePartyStage.
		return playerTurnOrder;
	}

	public bool IsEraserCreateOnAwake()
	{
		// SINGLE always reports true; PARTY uses the stage setting.
		switch (challengeType) {
		case Challenge_Data.ChallengeType.SINGLE:
			return true;
		case Challenge_Data.ChallengeType.PARTY:
			return mPartyModeStage.isEraserCreateOnAwake;
		}
		
		return false;
	
	}

	public int GetWinPlayerNoNum()
	{
		return winPlayerNo.Count;
	}

	public System.Collections.Generic.List<int> GetWinPlayerNo()
	{
		return winPlayerNo;
	}

}
