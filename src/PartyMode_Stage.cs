/*
 * Holds a stage's inspector settings and runs its clear check. Awake picks one check method by
 * clearType into the clearCheckState delegate, and the party variants also allocate one object
 * list per player. Once the game has started, Update calls that check every frame, but only while
 * the game has not ended, no NG player drop is present, and objects and players have settled or
 * isStopNotWaitClear is set. Single-player checks count targets and call StageClear. Party checks
 * credit targets to the player whose turn it is, rank and mark that player clear, and end the
 * stage when all but one player have cleared. clearNeedNumTemp keeps the last count for
 * GetClearNeedRestNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyMode_Stage : MonoBehaviour {

	public int stageNo;

	// Use this for initialization
	void Awake ()
	{
		// A clearType with no case leaves the delegate null, and Update then never runs a check.
		switch(this.clearType){
			case Challenge_Data.ClearType.TARGET_DROP:
				this.clearCheckState = CheckTargetDrop;
				break;
			case Challenge_Data.ClearType.TARGET_FALL:
				this.clearCheckState = CheckTargetFall;
				break;
			case Challenge_Data.ClearType.CONTACT_CHECK:
				this.clearCheckState = CheckContactCheck;
				break;
			case Challenge_Data.ClearType.ENEMY_DROP:
				this.clearCheckState = CheckEnemyDrop;
				break;
			case Challenge_Data.ClearType.TARGET_DROP_PB:
				// Must run before GetClearObjCnt or CheckSameClearCheckObl, which index
				// clearCheckObj; for other clear types it stays null.
				this.InitClearCheckObj();
				this.clearCheckState = CheckTargetDropPb;
				break;
			case Challenge_Data.ClearType.TARGET_FALL_PB:
				this.InitClearCheckObj();
				this.clearCheckState = CheckTargetFallPb;
				break;
		}
	}

	private void InitClearCheckObj(){
		// Sized from playerNum at Awake time; turn numbers from the player manager index it, so
		// they must be below playerNum.
		this.clearCheckObj = new List<GameObject>[this.playerNum];

		for(int i = 0; i < this.clearCheckObj.Length; i++){
			this.clearCheckObj[i] = new List<GameObject>();
		}
	}

	public int GetClearObjCnt(int _playerNo){
		// Number of targets credited to that player in the party clear types.
		return this.clearCheckObj[_playerNo].Count;
	}

	public int playerNum = 2;

	public GameObject[] playerAnchor;

	public bool isNoUseSamePlayerAnchor;

	public bool isRandomPlayerAnchor;

	public bool isRandomOrder;

	public bool isRandomEraserType;

	public bool isEraserTypeAnchorBase;

	public bool isEraserCreateOnAwake;

	public int limitTime;

	public Challenge_Data.PlayType playType;

	public Challenge_Data.ClearType clearType;

	public Challenge_Data.EraserType[] eraserType = new Challenge_Data.EraserType[1];

	public bool isEraserResetPos;

	public bool isPlayerDropNG;

	public bool isPlayerContactNG;

	public bool isResetPosWhenReShot;

	public bool isResetPosBeforeDrop;

	public bool isResetPosWhenStop;

	public bool isTurnOrderAnchorBase = true;

	public int stockNum = 1;

	public float stopTimeLimit = 1f;

	public bool isPlayerStay;

	public bool isPlayerStayAddRigi;

	public bool isActiveConvexWhenStop;

	public string clearConditions;

	public List<Challenge_Object> objList;

	public List<Challenge_HitCheck> hitCheckList;

	public Texture2D thumbnail;

	public int clearNeedNum;
	/// <summary>
	/// Last count computed by whichever check ran; in the party types it holds the number of
	/// cleared players.
	/// </summary>
	private int clearNeedNumTemp;

	public bool isStopNotWaitClear;

	public bool isFailureStockNotEnough;

	public bool isNotShotInterval;

	public bool isEnemy;

	public Challenge_Data.CAMERA_Y_POS_TYPE cameraPosYType;

	public PlayerConstraints playerConstraints = new PlayerConstraints();

	/// <summary>
	/// Per-axis flags read through the IsFreeze methods; the defaults mark position x, position z
	/// and rotation y.
	/// </summary>
	[System.SerializableAttribute]
	public class PlayerConstraints
	{
		public bool px;
		public bool py;
		public bool pz;
		public bool rx;
		public bool ry;
		public bool rz;
		public PlayerConstraints(){
			this.px = true;
			this.py = false;
			this.pz = true;
			this.rx = false;
			this.ry = true;
			this.rz = false;
		}
	}

	public delegate void ClearCheckState();
	private ClearCheckState clearCheckState;

	/// <summary>
	/// One list per player; CheckSameClearCheckObl keeps each target in at most one list across all
	/// players.
	/// </summary>
	public List<GameObject>[] clearCheckObj;

	public bool IsFreezePX(){
		return this.playerConstraints.px;
	}

	public bool IsFreezePY(){
		return this.playerConstraints.py;
	}

	public bool IsFreezePZ(){
		return this.playerConstraints.pz;
	}

	public bool IsFreezeRX(){
		return this.playerConstraints.rx;
	}

	public bool IsFreezeRY(){
		return this.playerConstraints.ry;
	}

	public bool IsFreezeRZ(){
		return this.playerConstraints.rz;
	}

	public Texture2D GetThumbnail(){
		return this.thumbnail;
	}

	public bool CheckClearType(Challenge_Data.ClearType _type){
		return this.clearType == _type;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false)
			return;

		// ステージゲームが終わっていたら何もせずリターン 
		if (SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd()) 
		{
			return;
		}

		// 落ちているプレイヤーがいて、それがDROP落ちＮＧならばリターン
		for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++){
			// Any dropped player on a drop-NG stage halts every clear check.
			if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(i, false) == true
			   && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerDropNG())
			{
				return;
			}
		}
		
		// プレイヤーがドロップ中で位置リセットしないならばリターン
		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(-1, false)
		   && SingletonCustom<Challenge_StageManager>.Instance.IsPlayerResetPos() == false)
		{
			return;
		}
		
		// プレイヤーが停止または待機している
		// かつオブジェクトが止まっているならば
		if(this.isStopNotWaitClear || (this.IsAllObjStopOrDropAfter() 
		                               && (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, false) 
		    || SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby())))
		{
			// クリアチェック状態
			if (this.clearCheckState != null) 
			{
				this.clearCheckState();
			}
		}
	}

	/// <summary>
	/// ステージに配置されたオブジェクトが全て判定止まっているかどうか
	/// </summary>
	public bool IsAllObjStopOrDrop(bool _decision = false)
	{
		// With _decision false, an object passes if it is stopped or dropped. With true, it passes
		// if IsStopDecision or IsDropDecision holds. An empty list returns true.
		for (int i = 0; i < this.objList.Count; i++)
		{
			//判定止まりが違えばfalseを返す
			if (this.objList[i].IsStop() == false || _decision)
			{
				if(this.objList[i].IsStopDecision() == false || _decision == false)
				{
					if (this.objList[i].IsDrop() == false || _decision)
					{
						if(this.objList[i].IsDropDecision() == false || _decision == false)
						{
							return false; // 一つでも違えばリターン
						}
					}
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// ステージに配置されたオブジェクトが全て判定止まっているかどうか2
	/// </summary>
	public bool IsAllObjStopOrDropAfter()
	{
		// An object passes if IsStopAfter or IsDropAfter holds; an empty list returns true.
		for (int i = 0; i < this.objList.Count; i++)
		{
			//判定止まりが違えばfalseを返す
			if (this.objList[i].IsStopAfter() == false && this.objList[i].IsDropAfter() == false)
			{
				return false; // 一つでも違えばリターン
			}
		}

		return true;
	}
	
	/// <summary>
	/// ターゲットドロップ
	/// </summary>
	private void CheckTargetDrop()
	{
		// Reset each call, so the count reflects only the current frame's state.
		this.clearNeedNumTemp = 0;

		//要素数分ループ
		for (int i = 0; i < this.objList.Count; i++) {
			//TargetTagを持ち、かつドロップしていたら
			if (this.objList [i].tag == Challenge_Data.TAG_TARGET && this.objList [i].IsDrop()) {
				this.clearNeedNumTemp++;
			}
		}

		this.CheckFailureStockNotEnough(this.clearNeedNumTemp);

		// クリアに必要な数以上なら
		if (this.clearNeedNumTemp >= this.clearNeedNum) {
			StageClear ();
		}
	}

	/// <summary>
	/// ターゲットフォール
	/// </summary>
	private void CheckTargetFall()
	{
		this.clearNeedNumTemp = 0;
		
		//要素数分ループ
		for (int i = 0; i < this.objList.Count; i++) 
		{
			//ターゲットオブジェクトで、かつフォールした
			if (Challenge_Data.CheckTagTarget(this.objList[i].gameObject) && this.objList[i].IsFall()) 
			{
				this.clearNeedNumTemp++;
			}
		}
		
		this.CheckFailureStockNotEnough(this.clearNeedNumTemp);

		// クリアに必要な数以上なら
		if (this.clearNeedNumTemp >= this.clearNeedNum) 
		{
			this.StageClear ();
		}
	}

	/// <summary>
	/// ターゲットドロップ(パーティモード)
	/// </summary>
	private void CheckTargetDropPb()
	{
		// Credits each newly dropped target to the current turn's player; targets already credited
		// to anyone are skipped, so each counts once.
		for (int i = 0; i < this.objList.Count; i++) 
		{
			//TargetTagを持ち、かつドロップしていたら
			if (this.objList [i].tag == Challenge_Data.TAG_TARGET
				&& this.CheckSameClearCheckObl(this.objList[i].gameObject) == false
				&& this.objList [i].IsDrop()
				) 
			{
				clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Add(this.objList [i].gameObject);
			}
		}
		
		// The award waits until objects and players settle, unless isStopNotWaitClear skips the
		// wait.
		if(this.isStopNotWaitClear || (this.IsAllObjStopOrDropAfter() 
		                               && (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, false))))
		{
			// The IsClear test keeps the same player from being ranked twice.
			if(clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Count >= this.clearNeedNum 
			   && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).IsClear() == false
			   )
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo());
				
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).STATE_CLEAR();
			}
		}
		
		this.clearNeedNumTemp = 0;
		
		for(int i = 0; i < this.playerNum; i++){
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear())
			{
				this.clearNeedNumTemp++;
			}
		}
		
		// クリアに必要な数以上なら
		if (this.clearNeedNumTemp >= this.playerNum - 1) 
		{
			StageClear ();
		}
	}
	
	/// <summary>
	/// ターゲットフォール(パーティモード)
	/// </summary>
	private void CheckTargetFallPb()
	{
		// Same flow as CheckTargetDropPb, but it counts falling targets instead of dropped ones.
		for (int i = 0; i < this.objList.Count; i++) 
		{
			//TargetTagを持ち、かつフォールしていたら
			if (this.objList [i].tag == Challenge_Data.TAG_TARGET
				&& this.CheckSameClearCheckObl(this.objList[i].gameObject) == false
				&& this.objList [i].IsFall()
				) 
			{
				clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Add(this.objList [i].gameObject);
			}
		}

		if(this.isStopNotWaitClear || (this.IsAllObjStopOrDropAfter() 
		                               && (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, false))))
		{
			if(clearCheckObj[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].Count >= this.clearNeedNum
			   && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).IsClear() == false
			    )
			{
				SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo());
				
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()).STATE_CLEAR();
			}
		}

		this.clearNeedNumTemp = 0;
		
		for(int i = 0; i < this.playerNum; i++){
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear())
			{
				Debug.Log("No." + i + ":クリア");
				this.clearNeedNumTemp++;
			}
		}
		
		// クリアに必要な数以上なら
		if (this.clearNeedNumTemp >= this.playerNum - 1) 
		{
			StageClear ();
		}
	}

	/// <summary>
	/// Linear scan of every player's list; the cost grows with the total number of credited
	/// targets.
	/// </summary>
	private bool CheckSameClearCheckObl(GameObject _obj){
		for(int i = 0; i < this.clearCheckObj.Length; i++){
			for(int j = 0; j < this.clearCheckObj[i].Count; j++){
				if(this.clearCheckObj[i][j] == _obj){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 接触チェック
	/// </summary>
	private void CheckContactCheck()
	{
		this.clearNeedNumTemp = 0;
		
		//要素数分ループ
		for (int i = 0; i < this.hitCheckList.Count; i++) 
		{
			//TargetTagを持っていたら
			if (Challenge_Data.CheckTagTarget(hitCheckList[i].gameObject)) 
			{
				// Sums the hit counts of target-tagged hit checks, so one object hit twice counts
				// 2.
				this.clearNeedNumTemp += hitCheckList[i].GetHitCnt();
			}
		}

		this.CheckFailureStockNotEnough(this.clearNeedNumTemp);

		// クリアに必要な数以上なら
		if (this.clearNeedNumTemp >= this.clearNeedNum) 
		{
			StageClear ();
		}
	}
	
	/// <summary>
	/// 敵ドロップ
	/// </summary>
	private void CheckEnemyDrop()
	{
		// True also when the enemy manager holds no enemies.
		if(SingletonCustom<PartyMode_EnemyManager>.Instance.IsAllEnemyDestroy())
		{
			Debug.Log("クリア");
			StageClear ();
		}
	}

	/// <summary>
	/// ゲームクリア
	/// </summary>
	private void StageClear()
	{
		// Every clear check ends here.
		SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
	}

	/// <summary>
	/// Goes negative once the count exceeds the need; in the party types it uses the cleared-player
	/// count.
	/// </summary>
	public int GetClearNeedRestNum(){
		return this.clearNeedNum - this.clearNeedNumTemp;
	}

	/// <summary>
	/// Falls back to the first entry when nothing matches; on an empty list that index access
	/// throws.
	/// </summary>
	public Challenge_Object GetObj(GameObject _obj){
		for(int i = 0; i < this.objList.Count; i++){
			if(_obj == this.objList[i].gameObject)
				return this.objList[i];
		}

		return this.objList[0];
	}

	/// <summary>
	/// Appends without filtering duplicates.
	/// </summary>
	public void AddObject(Challenge_Object[] _obj){
		for(int i = 0; i < _obj.Length; i++){
			objList.Add(_obj[i]);
		}
	}

	/// <summary>
	/// Acts only after the GetMyEraser(-1) eraser has dropped or settled. With finite stock it
	/// fails when the cleared count plus total stock cannot reach clearNeedNum: with a need of 5, 2
	/// cleared and 2 stock gives 4 &lt; 5, so the stage fails.
	/// </summary>
	private void CheckFailureStockNotEnough(int _clearNum){

		if(this.isFailureStockNotEnough == false)
			return;

		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsDrop()
		   || SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(-1).IsStopAfter())
		{
			if(SingletonCustom<Challenge_PlayerManager>.Instance.IsStockInfinity() == false
			   && _clearNum + SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum() < this.clearNeedNum)
			{
				Debug.Log("ストック不足による失敗判定");

				Debug.Log("_clearNum = " + _clearNum);

				Debug.Log("合計ストック数 = " + SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum());

				Debug.Log("clearNeedNum = " + this.clearNeedNum);

				SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
				return;
			}
		}
	}
}
