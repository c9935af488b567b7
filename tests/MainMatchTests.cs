// Main's endless matches end on the engine's contacts: a piece pushed past a desk edge enters the desk's
// "GoalCheck" trigger and drops. Played from the start's level with drags only.
using UnityEngine;
using Xunit;

public class MainMatchTests : EngineTest
{
	// 試合が始まり、味方の消しゴム (_no) の番で待つまで回す
	static void WaitTurn(MainEraserManager _manager, int _no)
	{
		for (int i = 0; i < 1200 && !(_manager.GetGameStartFlg() && _manager.GetNowTurn() == _no && _manager.GetEraser(_no).IsStandby()); i++) Engine.Step();
		Assert.True(_manager.GetEraser(_no).IsStandby());
	}

	// 画面の (320, 600) から (_x, _y) へ引いて離す: 引いた逆へ飛ぶ
	static void Drag(float _x, float _y)
	{
		// For example, WinStage's (220, 300) pulls 100 pixels left and 300 down, so the piece
		// flies back and to the right.
		Drag(new Vector2(320f, 600f), new Vector2(_x, _y));
	}

	// 左手前の味方から奥の敵へ強く弾き、敵を机の奥から落としてステージを勝つ
	static MainEraserManager WinStage(MainEraserManager _manager)
	{
		int stage = Scene_Main.GetEndlessStageNum();
		WaitTurn(_manager, 0);
		Drag(220f, 300f);
		// The endless stage counter going up is the sign that the stage was won; up to 600 frames
		// are allowed for the enemy to fall.
		for (int i = 0; i < 600 && Scene_Main.GetEndlessStageNum() == stage; i++) Engine.Step();
		Assert.Equal(stage + 1, Scene_Main.GetEndlessStageNum());
		// The instance is read again, so later calls reach the manager that the new stage is
		// using.
		return SingletonCustom<MainEraserManager>.Instance;
	}

	[Fact]
	public void KnockingTheEnemyOffWinsTheStageAndEveryFifthStageBringsTheBoss()
	{
		MainEraserManager manager = WinStage(ManagerTests.PlayMain());
		// Each win gives 10 points: one win makes 10, four make 40 and six make 60.
		Assert.Equal(10, GameSaveData.GetEraserPoint());
		EndlessNextStage next = null;
		for (int i = 0; i < 600 && next == null; i++, Engine.Step()) next = Object.FindObjectOfType<EndlessNextStage>();
		// The next-stage screen draws the number as a sprite whose texture name is the digit, here
		// "2".
		Assert.Equal("2", next.mStageNum[0].transform.Find("mSpritePref(Clone)").GetComponent<tk2dSpriteController>().TextureName);

		for (int stage = 1; stage < 4; stage++) manager = WinStage(manager);
		Assert.Equal(40, GameSaveData.GetEraserPoint());
		WaitTurn(manager, 0);
		Assert.True(manager.GetEraser(1).mBossEffect.isPlaying);	// 5 ステージ目の敵
		// ボスを倒すとエフェクトがストックへ飛び、6 ステージ目も弾いて勝てる
		manager = WinStage(manager);
		Assert.True(manager.mStockMoveEffect[0].gameObject.activeSelf);
		manager = WinStage(manager);
		Assert.False(Scene_Main.GetBossDeathFlg());	// 着いた
		Assert.Equal(60, GameSaveData.GetEraserPoint());
		AssertNoException();
	}

	[Fact]
	public void FlickingOnesOwnErasersOffLosesTheRunAndTheResultShowsTheStageAndTheBest()
	{
		MainEraserManager manager = WinStage(ManagerTests.PlayMain());
		// 番が来た味方を右へ強く弾いて机から落とす
		ResultEndlessFailedManager result = null;
		for (int turn = 0; turn < 20 && result == null; turn++)
		{
			// Turn 1 is the enemy, so stepping stops only when the game ends or a player piece
			// stands by; only the player's own pieces are flicked.
			for (int i = 0; i < 1200 && !manager.GetGameEndFlg() && !(manager.GetNowTurn() != 1 && manager.GetEraser(manager.GetNowTurn()).IsStandby()); i++) Engine.Step();
			// (20, 600) pulls 300 pixels left, so the piece flies right and off the desk.
			if (!manager.GetGameEndFlg()) Drag(20f, 600f);
			for (int i = 0; i < 300 && result == null; i++, Engine.Step()) result = Object.FindObjectOfType<ResultEndlessFailedManager>();
		}
		Assert.NotNull(result);
		Assert.Equal("エリア 1", result.mNowStageNum.text);
		Assert.Equal("エリア 1", result.mMaxStageNum.text);
		PlayerPrefs.Reload();
		// The best stage is read again after the prefs are reloaded, so the value must have been
		// saved and not just held in memory.
		Assert.Equal(1, GameSaveData.LoadEndlessClearData());
		result.ClickRankingButton();	// サインインしていないので接続を試みる
		AssertNoException();
	}
}
