// Party stages (battle / co-op) played through the Challenge scene as the game opens it, with the scene wiring
// of the start's level (start/Levels.cs). The test adds only what a stage of its own holds (more players, a
// rule, a target) and, as the physics stand-in sends no trigger messages, sends them where the engine would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PartyStageTests : EngineTest
{
	const string STAGE = "Stage00";	// start/Levels.cs: エリア 0 の最初のステージ
	static T Get<T>(object target, string field) { return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target); }

	/// <summary>ステージのプレハブの子として placeholder を置く</summary>
	static T Child<T>(Component prefab, string name) where T : Component
	{
		GameObject go = (GameObject)Resources.Load(name);
		go.transform.parent = prefab.transform;
		return go.GetComponent<T>();
	}

	/// <summary>起動してパーティの種類を選び (チャレンジシーンとステージ一覧はレベルが持つ)、エリア 0 の最初のステージのプレハブを返す</summary>
	static PartyMode_Stage Select(Challenge_Data.ChallengeType type)
	{
		Boot(120);
		Challenge_Data.SetChallengeType(type);
		return Resources.Load<PartyMode_Stage>((type == Challenge_Data.ChallengeType.PARTY_MODE_BATTLE ? "PartyModeStage/Battle/Area00/" : "PartyModeStage/Coop/Area00/") + STAGE);
	}

	/// <summary>タイトルからパーティ選択へ移って最初のボタンを押し、チャレンジシーンで説明ダイアログを閉じて開始の演出を待つ</summary>
	void Open()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT);
		Engine.Run(120);
		GameObject.Find("Button0").SendMessage("ClickButton");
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
		// 3 人用: レベルの 2 つのアンカーに 3 つ目を足す
		PartyMode_Stage prefab = Select(type);
		Transform third = Child<Transform>(prefab, "playerAnchor2");
		third.position = new Vector3(3, 0, 0);
		prefab.playerAnchor = new[] { prefab.playerAnchor[0], prefab.playerAnchor[1], third.gameObject };
		prefab.playerNum = 3;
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
		PartyMode_Stage prefab = Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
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
		Child<Stage_DistanceCheck>(Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE), "DistanceCheck").transform.position = new Vector3(0, 0, 10);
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
		Assert.Equal("rp_player_" + secondNo, Object.FindObjectOfType<PartyBattle_Result>().transform.Find("Result2/rp_player0").GetComponent<tk2dSpriteController>().TextureName);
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
		Challenge_Object target = Child<Challenge_Object>(prefab, "Pencil");
		target.tag = Challenge_Data.TAG_TARGET;
		target.rigidbody.useGravity = false;
		target.transform.position = new Vector3(0, 0, 3);
		prefab.objList.Add(target);
	}

	[Fact]
	public void InABattleTheFirstToDropTheTargetWinsAndTheOtherFillsTheLastRank()
	{
		AddTarget(Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE), Challenge_Data.ClearType.TARGET_DROP_PB);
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
		AddTarget(Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP), Challenge_Data.ClearType.TARGET_DROP);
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
		AddTarget(Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP), Challenge_Data.ClearType.TARGET_DROP);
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
		Assert.Equal(Challenge_Data.CHALLENGE_ONESET_NUM, buttons.Length);
		Assert.True(buttons[0].transform.Find("clearMark").gameObject.activeSelf);
		Assert.All(buttons.Skip(1), b => Assert.False(b.transform.Find("clearMark").gameObject.activeSelf));
		AssertNoException();
	}
}
