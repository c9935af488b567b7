// Party mode played through the start's level (start/Levels.cs): the select screen, the battle stages' rules, the
// co-op stage's target, the pause menu and the result screens. Pieces drop when the engine's contacts put them in
// a desk's "GoalCheck" trigger; the tests only drag, tap and press keys.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PartyStageTests : EngineTest
{
	/// <summary>
	/// Both properties read the singleton on every use, so they follow the instances of the current
	/// scene.
	/// </summary>
	static Challenge_PlayerManager Players { get { return SingletonCustom<Challenge_PlayerManager>.Instance; } }
	static Challenge_StageManager Stages { get { return SingletonCustom<Challenge_StageManager>.Instance; } }

	/// <summary>タイトルからパーティの種類を選び (初回のヘルプは見た後)、選択画面まで</summary>
	static Scene_PartyModeSelect Select(Challenge_Data.ChallengeType type)
	{
		// The challenge type and the seen-help flag are set before Boot so the title opens the
		// chosen party mode without the first-time help.
		Challenge_Data.SetChallengeType(type);
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, true);
		Boot(150);
		if (type == Challenge_Data.ChallengeType.PARTY_MODE_BATTLE) Object.FindObjectOfType<Scene_Title>().ClickPartyBattleButton();
		else Object.FindObjectOfType<Scene_Title>().ClickPartyCoopButton();
		Engine.Run(120);
		return Object.FindObjectOfType<Scene_PartyModeSelect>();
	}

	/// <summary>選択画面でステージのボタンを押し、チャレンジシーンで説明ダイアログを閉じて最初の番を待つ</summary>
	static void Open(int stageNo)
	{
		// Stage buttons are named Button0, Button1, and so on, and act when they receive
		// ClickButton.
		GameObject.Find("Button" + stageNo).SendMessage("ClickButton");
		Begin();
	}
	static void Begin()
	{
		// 200 frames for the scene change; the stage's explanation dialog is closed if it is open;
		// then at most 600 frames until play starts and a player stands by.
		Engine.Run(200);
		if (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog()) SingletonCustom<Tk2dDialogManager>.Instance.ClickDialogButton();
		for (int i = 0; i < 600 && !(Players.GetGameStartFlg() && Players.IsPlayerStandby()); i++) Engine.Step();
	}

	/// <summary>画面の中央から (dx, dy) だけ引いて離す: 消しゴムは引いた逆へ飛ぶ (下へ引くと奥 +z)</summary>
	static void Flick(float dx, float dy)
	{
		// The drag starts at (320, 568); Flick(0, -200) ends at (320, 368), 200 pixels down, so
		// the piece flies back.
		Drag(new Vector2(320, 568), new Vector2(320 + dx, 568 + dy));
	}

	// 次の番が待つか、ゲームが終わるまで回す
	static void WaitNextTurn()
	{
		// A fixed 30 frames first, then at most 600 more until the game ends or the next player
		// stands by.
		Engine.Run(30);
		for (int i = 0; i < 600 && !Stages.IsGameEnd() && !Players.IsPlayerStandby(); i++) Engine.Step();
	}

	static void Key(KeyCode key)
	{
		// Key down on one frame and up on the next counts as a single press.
		Input.QueueKey(key, true);
		Engine.Step();
		Input.QueueKey(key, false);
		Engine.Step();
	}

	[Fact]
	public void TheSelectScreenScrollsByDragAndByTheArrowsAndItsButtonsStillWork()
	{
		Scene_PartyModeSelect select = Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
		ScrollManager scroll = select.GetComponentInChildren<ScrollManager>();
		// 左へドラッグ (指は少し揺れる) して次のページ、右へドラッグして戻る
		foreach (int sign in new[] { -1, 1 })
		{
			// With sign -1 the touch starts at x 470, moves to 370, 270 and 170 while y drifts up
			// 2 pixels a step, and ends at 170: a 300-pixel leftward drag to page 1. Sign +1
			// mirrors it back to page 0.
			Input.QueueTouch(TouchPhase.Began, new Vector2(320 - sign * 150, 600));
			Engine.Step();
			for (int i = 1; i <= 3; i++) { Input.QueueTouch(TouchPhase.Moved, new Vector2(320 - sign * 150 + sign * 100 * i, 600 + 2 * i)); Engine.Step(); }
			Input.QueueTouch(TouchPhase.Ended, new Vector2(320 + sign * 150, 606));
			Engine.Run(90);
			Assert.Equal(sign < 0 ? 1 : 0, scroll.GetNowAnchorNo());
		}
		select.ClickRightArrowButton();
		Engine.Run(90);
		Assert.Equal(1, scroll.GetNowAnchorNo());
		select.ClickLeftArrowButton();
		Engine.Run(90);	// 約 1 秒で止まり、ボタンが効く
		Assert.Equal(0, scroll.GetNowAnchorNo());

		GameObject.Find("Button3").SendMessage("ClickButton");
		Engine.Run(200);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.CHALLENGE));
		// Button3 opens the stage whose prefab is Stage03.
		Assert.Equal("Stage03(Clone)", Stages.GetPartyModeStage().name);
		AssertNoException();
	}

	[Fact]
	public void CreateStageMakesThePartyStageAndPutsThePlayersOnItsAnchorsInTurnOrder()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
		Open(0);

		PartyMode_Stage stage = Stages.GetPartyModeStage();
		// The party stage is created under the stage manager's transform.
		Assert.Same(Stages.transform, stage.transform.parent);
		int[] order = Stages.GetPlayerTurnOrder();
		// The turn order is some order of players 0 and 1, so each player appears exactly once.
		Assert.Equal(new[] { 0, 1 }, order.OrderBy(n => n));
		for (int i = 0; i < order.Length; i++)
		{
			Challenge_Player player = Players.GetMyEraser(order[i]);
			// The player at position i in the turn order is placed on anchor i.
			Assert.Equal(stage.playerAnchor[i].transform.position, player.transform.position);
			// 最初の番の消しゴムだけが出て待つ。マークはいる人だけ
			Assert.Equal(i == 0, player.gameObject.activeSelf);
		}
		Assert.Equal(order[0], Players.GetTurnNo());
		// Of the four PlayerMark sprites, inactive ones included, only the first is on.
		Assert.Equal(new[] { true, false, false, false }, Players.GetComponentsInChildren<tk2dSpriteController>(true).Where(m => m.name.StartsWith("PlayerMark")).Select(m => m.gameObject.activeSelf));
		AssertNoException();
	}

	[Fact]
	public void TheDistanceStageRanksTheNearestLandingFirstAndShowsTheRankingBoard()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
		Open(0);	// 机の奥の端の中央に近い順

		// 1 番手は一番強く弾いて遠くまで飛び、2 番手は弱めに弾いて端から落ちる
		int first = Players.GetTurnNo();
		// The first player pulls 200 pixels and the second pulls 120; both pieces end up off the
		// desk.
		Flick(0, -200);
		WaitNextTurn();
		int second = Players.GetTurnNo();
		Assert.NotEqual(first, second);
		Flick(0, -120);
		WaitNextTurn();
		Assert.True(Players.GetMyEraser(first).IsDrop() && Players.GetMyEraser(second).IsDrop());
		Assert.True(Stages.IsGameClear());
		// In the rank data the second player comes first, because it fell nearest the centre of
		// the back edge.
		Assert.Equal(new[] { second, first }, Stages.GetPlayerRankData().Select(r => r.playerNo));

		Engine.Run(600);
		// The result's first place sprite is named after the winner's number, e.g. rp_player_1 for
		// player 1.
		Assert.Equal("rp_player_" + second, Object.FindObjectOfType<PartyBattle_Result>().transform.Find("Result2/rp_player0").GetComponent<tk2dSpriteController>().TextureName);
		PartyBattleRankData rankBoard = Object.FindObjectOfType<PartyBattleRankData>();
		Assert.Equal(new[] { "1位", "2位" }, rankBoard.GetComponentsInChildren<TextMesh>().Select(t => t.text));
		Assert.Equal("text_player_" + second, rankBoard.transform.Find("Player0").GetComponent<tk2dSpriteController>().TextureName);
		Challenge_Result result = Object.FindObjectOfType<Challenge_Result>();
		// In a battle result there is no next button and no clear mark.
		Assert.False(result.mNextButton.activeSelf);
		Assert.False(result.mClearMark.gameObject.activeInHierarchy);
		AssertNoException();
	}

	// 止まるか落ちるまで回し、最後に弾いた消しゴムが止まっている (机の上) ことを確かめる
	static void WaitGameEnd(int _lastNo)
	{
		// At most 600 frames; then the last piece flicked must still be on the desk, moving at
		// 0.05 or less.
		for (int i = 0; i < 600 && !Stages.IsGameEnd(); i++) Engine.Step();
		Assert.True(Stages.IsGameEnd());
		Assert.False(Players.GetMyEraser(_lastNo).IsDrop());
		Assert.True(Players.GetMyEraser(_lastNo).rigidbody.velocity.magnitude <= 0.05f);
	}

	[Fact]
	public void TheDistanceStageMeasuresPiecesLeftOnTheDeskByTheirCastsOnceTheyStop()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
		Open(0);
		// 二人とも机の上に止まる: 強めに弾いた 1 番手の方が奥の端の中央に近い
		int first = Players.GetTurnNo();
		// Pulls of 82 and 73 pixels both leave the pieces on the desk; the stronger first flick
		// stops nearer the back edge.
		Flick(0, -82);
		WaitNextTurn();
		int second = Players.GetTurnNo();
		Flick(0, -73);
		WaitGameEnd(second);
		Assert.False(Players.GetMyEraser(first).IsDrop());
		Assert.Equal(new[] { first, second }, Stages.GetPlayerRankData().Select(r => r.playerNo));
		Engine.Run(120);
		AssertNoException();
	}

	[Fact]
	public void TheBigDragonStageIsWonByTheDragonWhenItPushesTheOtherPieceOff()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
		Open(1);	// 2 人目が巨大ドラゴン

		// Player 0 moves first, and the dragon is player 1.
		Assert.Equal(0, Players.GetTurnNo());
		Flick(0, -60);	// 少し前へ
		WaitNextTurn();
		Assert.Equal((int)Challenge_Data.EraserType.BIG_DRAGON, Players.GetMyEraser(1).GetEraserNo());
		// ドラゴンが左前の相手を左へ突き飛ばす
		Flick(150, -70);
		WaitGameEnd(1);	// 相手が落ちても、ドラゴンが止まるまで決まらない
		Assert.True(Players.GetMyEraser(0).IsDrop());
		Assert.True(Stages.IsGameClear());
		// The dragon, player 1, is the only winner.
		Assert.Equal(new[] { 1 }, Stages.GetWinPlayerNo());

		Engine.Run(600);
		Assert.Equal("text_player_1", Object.FindObjectOfType<PartyBattleMultiWInPlayer>().transform.Find("playerNoBase").GetComponent<tk2dSpriteController>().TextureName);
		AssertNoException();
	}

	[Fact]
	public void ACoopClearIsSavedAndShownOnItsButtonAfterARestartAndAMissedAttemptFails()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
		Open(0);
		// 左の消しゴムで奥の鉛筆を机から押し出す
		Flick(-100, -150);
		WaitNextTurn();
		Assert.True(Stages.IsGameClear());
		Engine.Run(300);
		Challenge_Result result = Object.FindObjectOfType<Challenge_Result>();
		Assert.True(result.mClearMark.gameObject.activeInHierarchy);
		Assert.True(result.mNextButton.activeSelf);

		// 再起動しても選択画面のボタンにクリアの印
		Engine.Reset();
		PlayerPrefs.Reload();
		Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
		// Only buttons whose parent is active are kept, sorted by name, so index 0 is the first
		// stage's button.
		PartyModeSelectButton[] buttons = Object.FindObjectsOfType<PartyModeSelectButton>().Where(b => b.transform.parent.gameObject.activeSelf).OrderBy(b => b.name).ToArray();
		Assert.True(buttons[0].transform.Find("clearMark").gameObject.activeSelf);
		Assert.All(buttons.Skip(1), b => Assert.False(b.transform.Find("clearMark").gameObject.activeSelf));

		// 二人とも横へ外すと、ストックが尽きて失敗
		Open(0);
		// Pulling 100 pixels left sends each piece sideways off the desk; two misses use up the
		// stock.
		Flick(-100, 0);
		WaitNextTurn();
		Flick(-100, 0);
		WaitNextTurn();
		Engine.Run(300);
		Assert.True(Stages.IsGameFailed());
		result = Object.FindObjectOfType<Challenge_Result>();
		// On failure the failed anchor is shown, and the clear anchor and next button are hidden.
		Assert.True(result.mFailedAnchor.activeSelf);
		Assert.False(result.mClearAnchor.activeSelf);
		Assert.False(result.mNextButton.activeSelf);
		AssertNoException();
	}

	[Fact]
	public void TheBackKeyPausesAndResumesAndThePauseMenuRetriesSelectsAndGoesToTheTitle()
	{
		Select(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
		Open(0);
		// One Escape press opens the pause menu and sets the game pause; a second press closes it
		// and clears the pause.
		Key(KeyCode.Escape);
		Challenge_Pause pause = Object.FindObjectOfType<Challenge_Pause>();
		Assert.NotNull(pause);
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Key(KeyCode.Escape);
		Assert.False(pause.gameObject.activeSelf);
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));

		foreach (string button in new[] { "ClickRetryButton", "ClickSteseleButton", "ClickTitleButton" })
		{
			Key(KeyCode.Escape);
			Engine.Run(60);
			Object.FindObjectOfType<SceneManager>().GetComponentInChildren<FinishDialog>().ClickCancelButton();	// 戻るキーは終了ダイアログも開く
			Object.FindObjectOfType<Challenge_Pause>().SendMessage(button);
			Engine.Run(200);
			// Retry reloads the challenge, stage select goes back to the select screen, and title
			// goes to the title.
			SceneManager.SCENE_TYPE expected = button == "ClickRetryButton" ? SceneManager.SCENE_TYPE.CHALLENGE : button == "ClickSteseleButton" ? SceneManager.SCENE_TYPE.PARTY_MODE_SELECT : SceneManager.SCENE_TYPE.TITLE;
			Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(expected));
			// After retry and stage select a game is started again, so the next loop's Escape
			// pauses a game that is running.
			if (button == "ClickRetryButton") Begin();
			if (button == "ClickSteseleButton") Open(0);
		}
		AssertNoException();
	}
}
