// Party stages (battle / co-op) played through the Challenge scene as the game opens it. The prefabs are
// placeholders, so their wiring (the managers a scene holds, stage lists and anchors, result boards, the desk
// that holds and slows the pieces) is set here; the physics stand-in sends no trigger messages, so the test
// sends them where the engine would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PartyStageTests : EngineTest, IDisposable
{
	const string STAGE = "Stage00";
	static readonly TextWriter sConsole = Console.Out;
	readonly StringWriter mLog = new StringWriter();

	void IDisposable.Dispose()
	{
		Console.SetOut(sConsole);
		Dispose();
	}

	static FieldInfo Field(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }
	static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

	/// <summary>プレハブの子として placeholder を置く</summary>
	static T Child<T>(GameObject prefab, string name) where T : Component
	{
		GameObject go = (GameObject)Resources.Load(name);
		go.transform.parent = prefab.transform;
		return go.GetComponent<T>();
	}

	static T[] Children<T>(GameObject prefab, string name, int count) where T : Component
	{
		return Enumerable.Range(0, count).Select(i => Child<T>(prefab, name + i)).ToArray();
	}

	/// <summary>チャレンジシーンとその結果画面、エリア 0 に二つのステージ (0 番は anchors に立つ) を用意する</summary>
	static PartyMode_Stage Prepare(Challenge_Data.ChallengeType type, params Vector3[] anchors)
	{
		GameObject scene = (GameObject)Resources.Load("Scene_Challenge");
		Child<Challenge_StageManager>(scene, "Challenge_StageManager");
		Challenge_PlayerManager players = Child<Challenge_PlayerManager>(scene, "Challenge_PlayerManager");
		Set(players, "mPlayerMark", Children<tk2dSpriteController>(players.gameObject, "PlayerMark", 4));
		TurnCutInProduction cutIn = Resources.Load<TurnCutInProduction>("Production/TurnCutInProduction");
		cutIn.mTurnCutInParts = Children<tk2dSpriteController>(cutIn.mTurnCutInObj, "Part", 4);
		Child<tk2dSprite>(cutIn.mTurnCutInObj, "EraserIcon");
		Child<tk2dSprite>(cutIn.mTurnCutInObj, "PlayerNo");
		// 机が消しゴムを支えて摩擦で止める
		Rigidbody eraser = Resources.Load<Rigidbody>("Eraser/Eraser0");
		eraser.useGravity = false;
		eraser.drag = 3f;

		// 結果画面 (クリアと失敗の表示は隠れている) と 2 人の順位
		Challenge_Result result = Resources.Load<Challenge_Result>("Challenge/UI/ResultAnchor");
		result.mClearAnchor.SetActive(false);
		result.mFailedAnchor.SetActive(false);
		PartyBattle_Result board = Resources.Load<PartyBattle_Result>("Challenge/UI/PartyBattleResult");
		PartyBattle_Result.SpriteList names = new PartyBattle_Result.SpriteList { sprite = Children<tk2dSpriteController>(board.gameObject, "rp_player", 2) };
		Set(board, "playerNo", new[] { names });
		Set(board, "resultAnchor", new[] { Child<Transform>(board.gameObject, "ResultTwo").gameObject });
		Set(board, "confettiEffect", new[] { Child<ParticleSystem>(board.gameObject, "Confetti") });
		Get<FireWorksManager>(board, "fireWorksManager").mFireworksEffectPref = Enumerable.Range(0, 3).Select(i => (GameObject)Resources.Load("Effect/Fireworks" + i)).ToArray();
		PartyBattleRankData rankBoard = Resources.Load<PartyBattleRankData>("Challenge/UI/PartyBattleRankData/PartyBattleRankData2");
		Set(rankBoard, "rank", Children<TextMesh>(rankBoard.gameObject, "Rank", 2));
		Set(rankBoard, "playerNo", Children<tk2dSpriteController>(rankBoard.gameObject, "Player", 2));
		Set(rankBoard, "crown", Children<tk2dSpriteController>(rankBoard.gameObject, "Crown", 2));

		// ステージ一覧はパーティ選択とチャレンジの両方で使うので、タイトルの後に作る管理部品の中にある
		GameObject managers = Get<GameObject>(Resources.Load<SceneManager>("SceneManager"), "mOtherManagerAnchorPref");
		Child<PointGetManager>(managers, "PointGetManager");
		Challenge_StageList list = Child<Challenge_StageList>(managers, "Challenge_StageList");
		Challenge_StageList.AreaStageList area = new Challenge_StageList.AreaStageList(2);
		area.stageNameList[0] = STAGE;
		area.stageNameList[1] = "Stage01";
		(type == Challenge_Data.ChallengeType.PARTY_MODE_BATTLE ? list.partyModeBattleStageList : list.partyModeCoopStageList).Add(area);

		PartyMode_Stage stage = Resources.Load<PartyMode_Stage>((type == Challenge_Data.ChallengeType.PARTY_MODE_BATTLE ? "PartyModeStage/Battle/Area00/" : "PartyModeStage/Coop/Area00/") + STAGE);
		stage.playerNum = anchors.Length;
		stage.playerAnchor = new GameObject[anchors.Length];
		for (int i = 0; i < anchors.Length; i++)
		{
			stage.playerAnchor[i] = Child<Transform>(stage.gameObject, "Anchor" + i).gameObject;
			stage.playerAnchor[i].transform.position = anchors[i];
		}
		Challenge_Data.SetChallengeType(type);
		Challenge_Data.SetSelectChallengeAreaNo(0);
		Challenge_Data.SetSelectChallengeNo(0);
		return stage;
	}

	/// <summary>タイトルからチャレンジシーンへ移り、説明ダイアログを閉じて開始の演出を待つ</summary>
	void Open()
	{
		Boot(120);
		Console.SetOut(mLog);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
		Engine.Run(120);
		SingletonCustom<Tk2dDialogManager>.Instance.ClickDialogButton();
		Engine.Run(240);
	}

	void AssertNoException()
	{
		Assert.DoesNotContain("exception logged", mLog.ToString());
	}

	/// <summary>画面の中央から下へ引いて離す (消しゴムは奥 +z へ飛ぶ)</summary>
	static void Flick(float pixels)
	{
		Input.QueueTouch(TouchPhase.Began, new Vector2(320, 568));
		Engine.Run(2);
		Input.QueueTouch(TouchPhase.Moved, new Vector2(320, 568 - pixels));
		Engine.Run(2);
		Input.QueueTouch(TouchPhase.Ended, new Vector2(320, 568 - pixels));
		Engine.Run(1);
	}

	/// <summary>机の外の落下判定に入った (物理エンジンが送るメッセージ)</summary>
	static void FallOff(Component piece)
	{
		GameObject goal = new GameObject("GoalCheck") { tag = "GoalCheck" };
		piece.SendMessage("OnTriggerEnter", goal.AddComponent<BoxCollider>());
	}

	static Challenge_PlayerManager Players { get { return SingletonCustom<Challenge_PlayerManager>.Instance; } }
	static Challenge_StageManager Stages { get { return SingletonCustom<Challenge_StageManager>.Instance; } }

	[Theory]
	[InlineData(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE)]
	[InlineData(Challenge_Data.ChallengeType.PARTY_MODE_COOP)]
	public void CreateStageMakesThePartyStageAndPutsThePlayersOnItsAnchorsInTurnOrder(Challenge_Data.ChallengeType type)
	{
		PartyMode_Stage prefab = Prepare(type, new Vector3(-2, 0, 0), new Vector3(0, 0, 0), new Vector3(2, 0, 0));
		prefab.isRandomPlayerAnchor = true;
		Open();

		PartyMode_Stage stage = Stages.GetPartyModeStage();
		Assert.Equal(STAGE + "(Clone)", stage.name);
		Assert.Same(Stages.transform, stage.transform.parent);
		int[] order = Stages.GetPlayerTurnOrder();
		Assert.Equal(new[] { 0, 1, 2 }, order.OrderBy(n => n));
		Assert.Equal(3, Players.GetPlayerNum());
		for (int i = 0; i < order.Length; i++)
		{
			Challenge_Player player = Players.GetMyEraser(order[i]);
			Assert.Equal(order[i], player.GetPlayerNo());
			Assert.Equal(stage.playerAnchor[i].transform.position, player.transform.position);
			// 最初の番の消しゴムだけが出て待つ
			Assert.Equal(i == 0, player.gameObject.activeSelf);
		}
		Assert.Equal(order[0], Players.GetTurnNo());
		Assert.True(Players.IsPlayerStandby());
		AssertNoException();
	}

	[Fact]
	public void AFlickSendsThePieceAndPassesTheTurnToTheNextPlayer()
	{
		PartyMode_Stage prefab = Prepare(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE, new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
		prefab.isRandomOrder = true;
		prefab.stockNum = 3;
		Open();

		int[] order = Stages.GetPlayerTurnOrder();
		Challenge_Player first = Players.GetMyEraser(order[0]);
		Flick(150);
		Assert.True(first.rigidbody.velocity.z > 0);
		Engine.Run(180);

		Assert.True(first.transform.position.z > 1f);
		Assert.Equal(order[1], Players.GetTurnNo());
		Assert.True(Players.GetMyEraser(order[1]).gameObject.activeSelf);
		Assert.True(Players.IsPlayerStandby());
		Assert.Equal(new[] { 1, 2 }, new[] { Players.GetStockNum(order[0]), Players.GetStockNum(order[1]) });
		AssertNoException();
	}

	[Fact]
	public void ABattleRankedByDistanceCheckPutsTheNearestPieceFirstAndShowsTheRanking()
	{
		PartyMode_Stage prefab = Prepare(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE, new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
		Child<Stage_DistanceCheck>(prefab.gameObject, "DistanceCheck").transform.position = new Vector3(0, 0, 10);
		Open();

		// 1 番手は軽く、2 番手は強く弾き、どちらも机の奥から落ちる
		int firstNo = Players.GetTurnNo();
		Flick(60);
		Engine.Run(60);
		FallOff(Players.GetMyEraser(firstNo));
		Engine.Run(90);
		int secondNo = Players.GetTurnNo();
		Assert.NotEqual(firstNo, secondNo);
		Flick(200);
		Engine.Run(60);
		FallOff(Players.GetMyEraser(secondNo));
		Engine.Run(1);

		Assert.True(Stages.IsGameClear());
		Assert.Equal(new[] { secondNo, firstNo }, Stages.GetPlayerRankData().Select(r => r.playerNo));
		Assert.Equal(new[] { 0, 1 }, Stages.GetPlayerRankData().Select(r => r.rank));

		Engine.Run(600);
		Assert.Equal("rp_player_" + secondNo, Object.FindObjectOfType<PartyBattle_Result>().transform.Find("rp_player0").GetComponent<tk2dSpriteController>().TextureName);
		Assert.True(Object.FindObjectOfType<Challenge_Result>().gameObject.activeSelf);
		PartyBattleRankData rankBoard = Object.FindObjectOfType<PartyBattleRankData>();
		Assert.Equal(new[] { "1位", "2位" }, rankBoard.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Assert.Equal("text_player_" + secondNo, rankBoard.transform.Find("Player0").GetComponent<tk2dSpriteController>().TextureName);
		AssertNoException();
	}

	/// <summary>ステージの的 (鉛筆): clearNeedNum 本落とすとクリア</summary>
	static void AddTarget(PartyMode_Stage prefab, Challenge_Data.ClearType clearType)
	{
		prefab.clearType = clearType;
		prefab.clearNeedNum = 1;
		Challenge_Object target = Child<Challenge_Object>(prefab.gameObject, "Pencil");
		target.tag = Challenge_Data.TAG_TARGET;
		target.rigidbody.useGravity = false;
		target.transform.position = new Vector3(0, 0, 3);
		prefab.objList.Add(target);
	}

	[Fact]
	public void InABattleTheFirstToDropTheTargetWinsAndTheOtherFillsTheLastRank()
	{
		AddTarget(Prepare(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE, new Vector3(-1, 0, 0), new Vector3(1, 0, 0)), Challenge_Data.ClearType.TARGET_DROP_PB);
		Open();

		int winner = Players.GetTurnNo();
		Flick(150);
		Engine.Run(30);
		FallOff(Stages.GetPartyModeStage().objList[0]);
		Engine.Run(60);
		Assert.True(Stages.IsGameClear());
		Assert.True(Players.GetMyEraser(winner).IsClear());

		Engine.Run(600);
		Assert.Equal(new[] { winner, 1 - winner }, Stages.GetPlayerRankData().Select(r => r.playerNo));
		Assert.Equal("text_player_" + winner, Object.FindObjectOfType<PartyBattleRankData>().transform.Find("Player0").GetComponent<tk2dSpriteController>().TextureName);
		AssertNoException();
	}

	[Fact]
	public void ACoopStageWhoseStockRunsOutFailsAndIsNotSavedAsCleared()
	{
		AddTarget(Prepare(Challenge_Data.ChallengeType.PARTY_MODE_COOP, new Vector3(-1, 0, 0), new Vector3(1, 0, 0)), Challenge_Data.ClearType.TARGET_DROP);
		Open();

		Flick(60);
		Engine.Run(180);
		Flick(60);
		Engine.Run(300);

		Assert.True(Stages.IsGameFailed());
		Assert.False(Stages.IsGameClear());
		Challenge_Result result = Object.FindObjectOfType<Challenge_Result>();
		Assert.True(result.mFailedAnchor.activeSelf);
		Assert.False(result.mClearAnchor.activeSelf);
		Assert.False(Challenge_Data.GetChallengeClearData(Challenge_Data.ChallengeType.PARTY_MODE_COOP, 0, 0));
		AssertNoException();
	}

	[Fact]
	public void ACoopClearIsSavedAndTheSelectPageShowsTheStageCleared()
	{
		PartyMode_Stage prefab = Prepare(Challenge_Data.ChallengeType.PARTY_MODE_COOP, new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
		AddTarget(prefab, Challenge_Data.ClearType.TARGET_DROP);
		PartyModeSelectPage page = Resources.Load<PartyModeSelectPage>("Page/PartyModeSelectPage");
		Set(page, "buttonList", Children<PartyModeSelectButton>(page.gameObject, "Button", 2));
		Get<NumberSpriteManager>(Resources.Load<Scene_PartyModeSelect>("Scene_PartyModeSelect"), "havePoint").mFont = new[] { Resources.Load<tk2dSpriteCollectionData>("Font/NumberBlue") };
		Open();

		// 弾いた消しゴムが鉛筆を机から落とす
		Flick(150);
		Engine.Run(30);
		FallOff(Stages.GetPartyModeStage().objList[0]);
		Engine.Run(300);
		Assert.True(Stages.IsGameClear());
		Assert.True(Challenge_Data.GetChallengeClearData(Challenge_Data.ChallengeType.PARTY_MODE_COOP, 0, 0));

		// 結果画面の「協力セレクト」でパーティ選択へ戻る
		Challenge_Result result = Object.FindObjectOfType<Challenge_Result>();
		Assert.Equal("協力" + Environment.NewLine + "セレクト", Get<TextMesh>(result, "mMenuButtonText").text);
		result.ClickChallengeButton();
		Engine.Run(120);
		PartyModeSelectButton[] buttons = Object.FindObjectsOfType<PartyModeSelectButton>().Where(b => b.transform.parent.gameObject.activeSelf).OrderBy(b => b.name).ToArray();
		Assert.Equal(2, buttons.Length);
		Assert.True(buttons[0].transform.Find("clearMark").gameObject.activeSelf);
		Assert.False(buttons[1].transform.Find("clearMark").gameObject.activeSelf);
		AssertNoException();
	}
}
