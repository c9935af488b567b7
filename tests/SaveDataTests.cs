/*
 * Drives the game through its title, area select and pause menu to check that endless progress and
 * a mid-game save survive a simulated app restart. PlayEndless boots and enters an area. EndStage
 * forces a stage result. SaveAndQuit uses the pause menu's save-to-title, Restart resets the
 * engine and reloads PlayerPrefs, and Continue picks "continue" and waits for the erasers. The
 * tests call these in that order: play, then save or end, then restart, then continue, then
 * assert.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveDataTests : EngineTest
{
	/// <summary>タイトル、ファイトイレイサー、エリア選択 (_area) からエンドレスを始め、自分の番まで進める</summary>
	static void PlayEndless(int _area)
	{
		Boot(120);
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, true);	// 遊び方は見た後
		Object.FindObjectOfType<Scene_Title>().ClickFightEraserButton();
		Engine.Run(120);
		Object.FindObjectOfType<Scene_SingleAreaSelect>().ClickButton(_area);
		Engine.Run(300);
	}

	/// <summary>エンジンの代わりには当たり判定が無く消しゴムが机から落ちないので、勝負の結果を MainEraserManager に置く</summary>
	static void EndStage(MainEraserManager.PLAYER_TYPE _winner)
	{
		MainEraserManager manager = SingletonCustom<MainEraserManager>.Instance;
		// The private field names are plain strings, so if MainEraserManager renames one, GetField
		// returns null and this line throws NullReferenceException.
		typeof(MainEraserManager).GetField("mWinPlayer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, _winner);
		// No frame runs between these two writes, so the next update sees the winner and the end
		// flag together.
		typeof(MainEraserManager).GetField("mGameEndFlg", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, true);
	}

	/// <summary>ポーズメニューの「セーブしてタイトルへ」(中断セーブ)</summary>
	static void SaveAndQuit()
	{
		Object.FindObjectOfType<Scene_Main>().ClickMenuButton();
		Object.FindObjectOfType<PauseMenuManager>().ClickOKButton();
		Engine.Run(120);
	}

	/// <summary>アプリの再起動: 保存したセーブデータだけが残る</summary>
	static void Restart()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		Boot(120);
	}

	/// <summary>タイトルのファイトイレイサーから「続きから」を選び、消しゴムが出るまで進める</summary>
	static MainObjectEraser[] Continue()
	{
		Object.FindObjectOfType<Scene_Title>().ClickFightEraserButton();
		Object.FindObjectOfType<Scene_Title>().ClickYesButton();
		while (Object.FindObjectOfType<MainObjectEraser>() == null) Engine.Step();
		// Sorting by player number puts player 1's eraser at index 0, whatever order
		// FindObjectsOfType returns.
		return Object.FindObjectsOfType<MainObjectEraser>().OrderBy(e => e.GetPlayerNo()).ToArray();
	}

	[Fact]
	public void AnEndlessClearSavesProgressRecordPointsAndUnlockAcrossARestart()
	{
		// Starting at stage 9, one win moves the saved progress and the best clear to 10, and the
		// asserts expect 10 points as well.
		PlayEndless(2);		// 3 つ目のエリアはステージ 9 から
		EndStage(MainEraserManager.PLAYER_TYPE.PLAYER_1);
		Engine.Run(60);

		// Reloading re-reads the stored prefs, so the asserts check what was written and not
		// values held only in memory.
		PlayerPrefs.Reload();
		Assert.Equal(10, GameSaveData.LoadEndlessNowData());
		Assert.Equal(10, GameSaveData.LoadEndlessClearData());
		Assert.Equal(10, GameSaveData.GetEraserPoint());
		Assert.True(GameSaveData.IsUnlockSubCharaEraser(1));	// ステージ 10 のボスでサブキャラ 1
		Assert.False(GameSaveData.IsUnlockSubCharaEraser(2));
	}

	[Fact]
	public void AMidGameSaveContinuesAfterARestartWithTheSamePositionsAndStates()
	{
		PlayEndless(0);
		MainEraserManager manager = SingletonCustom<MainEraserManager>.Instance;
		// These off-start positions make the test fail if the continue restored the default
		// placement instead of the saved one.
		manager.GetEraser(0).transform.localPosition = new Vector3(0.7f, 0.5f, -1.3f);	// 弾いた後の位置
		manager.GetEraser(1).transform.localPosition = new Vector3(-0.4f, 0.5f, 2.1f);
		Vector3[] eraserPos = { manager.GetEraser(0).transform.localPosition, manager.GetEraser(1).transform.localPosition };
		// Each state is compared by its delegate's method name, because the eraser objects are new
		// after the restart.
		string[] states = { manager.GetEraser(0).GetStateMethod().Method.Name, manager.GetEraser(1).GetStateMethod().Method.Name };
		MainObjectBase obj = Object.FindObjectOfType<MainObjectBase>();
		obj.transform.localPosition = new Vector3(1.1f, 1.8f, 0.3f);
		Vector3 objPos = obj.transform.localPosition;
		SaveAndQuit();

		Restart();
		MainObjectEraser[] eraser = Continue();
		Assert.Equal(eraserPos[0], eraser[0].transform.localPosition);
		Assert.Equal(eraserPos[1], eraser[1].transform.localPosition);
		Assert.Equal(objPos, Object.FindObjectOfType<MainObjectBase>().transform.localPosition);

		// 出現の次の更新で、保存した状態の名前に戻る (通常の出現は 0.3 秒待つ)
		Engine.Run(2);
		Assert.Equal(states, new[] { eraser[0].GetStateMethod().Method.Name, eraser[1].GetStateMethod().Method.Name });
		// Pins the expected pair, so the test cannot pass with both erasers wrong in the same way.
		Assert.Equal(new[] { "StateStandby", "StateStop" }, states);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 3)]
	public void AContinueFallsBackToEraser0WhenTheSavedEraserIsLocked(bool _unlocked, int _usedNo)
	{
		PlayEndless(0);
		// With eraser 3 still locked, the continue is expected to fall back to 0. Once OpenEraser
		// unlocks it, 3 is kept.
		PuckStatusManager.SetUsePuckNo(3);	// 消しゴム 3 を使っている
		if (_unlocked) GameSaveData.OpenEraser(3, GameSaveData.ERASER_COLOR_TYPE.NORMAL);
		SaveAndQuit();

		Restart();
		Continue();
		Assert.Equal(_usedNo, PuckStatusManager.GetUsePuckNo());
	}
}
