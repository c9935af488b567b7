// Single play as a user reaches it: the area select of the start's level (start/Levels.cs: two pages of area buttons
// named ButtonN), its arrows and drag, and a retry from Main's pause menu.
using UnityEngine;
using Xunit;

public class SingleModeTests : EngineTest
{
	/// <summary>タイトル → ファイトイレイサー (遊び方は見た後) → エリア選択</summary>
	static Scene_SingleAreaSelect OpenAreaSelect()
	{
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, true);
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickFightEraserButton();
		Engine.Run(120);
		return Object.FindObjectOfType<Scene_SingleAreaSelect>();
	}

	/// <summary>エリアのボタンを tk2d のタップのように押す</summary>
	static void Tap(int _area)
	{
		// Finds the object by the name "Button" plus the area, so Tap(3) hits "Button3", and
		// SendMessage calls ClickButton on its components.
		GameObject.Find("Button" + _area).SendMessage("ClickButton");
	}

	/// <summary>画面の中ほどを横に _dx ピクセル、10 フレームかけてドラッグして離す。途中で _tapArea のボタンを押す</summary>
	static void Drag(float _dx, int _tapArea = -1)
	{
		// Worked case for Drag(-240): the touch begins at x=440, moves 24 px left each step to
		// 200, and ends at x=200, while y climbs from 600 to 610.
		Input.QueueTouch(TouchPhase.Began, new Vector2(320f - _dx / 2f, 600f));
		Engine.Step();
		for (int i = 1; i <= 10; i++)
		{
			Input.QueueTouch(TouchPhase.Moved, new Vector2(320f - _dx / 2f + _dx * i / 10f, 600f + i));
			// The tap lands at step 5, in the middle of the drag, so tests can check that a tap
			// during a scroll does not start that area.
			if (i == 5 && _tapArea >= 0) Tap(_tapArea);
			Engine.Step();
		}
		Input.QueueTouch(TouchPhase.Ended, new Vector2(320f + _dx / 2f, 610f));
		// The 600 frames let the scroll settle on an anchor before the caller reads it.
		Engine.Run(600);
	}

	[Fact]
	public void TheArrowsTurnToTheSecondPageAndBackAndButton3StartsArea3()
	{
		Scene_SingleAreaSelect select = OpenAreaSelect();
		// Twelve area buttons across the two pages. On page 0 the left arrow starts hidden.
		Assert.Equal(12, select.GetComponentsInChildren<SingleAreaSelect_Button>().Length);
		Assert.False(select.mLeftArrow.activeSelf);

		select.ClicRightArrowButton();
		Engine.Run(600);
		Assert.Equal(1, select.mScrollManager.GetNowAnchorNo());
		Assert.True(select.mLeftArrow.activeSelf && !select.mRightArrow.activeSelf);
		select.ClickLeftArrowButton();
		Engine.Run(600);
		Assert.Equal(0, select.mScrollManager.GetNowAnchorNo());
		Assert.True(select.mRightArrow.activeSelf && !select.mLeftArrow.activeSelf);

		Tap(3);
		Engine.Run(120);
		Assert.Equal(3, Scene_SingleAreaSelect.GetSelectAreaNo());
		// Choosing area 3 must store 14 as the endless progress before Main loads.
		Assert.Equal(14, GameSaveData.LoadEndlessNowData());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.MAIN));
		AssertNoException();
	}

	[Fact]
	public void ADragTurnsThePageAndATapDuringItIsIgnored()
	{
		Scene_SingleAreaSelect select = OpenAreaSelect();
		// A negative dx drags left and turns to page 1. The tap on Button3 in the middle of the
		// drag must leave the scene at area select with no fade started.
		Drag(-240f, 3);
		Assert.Equal(1, select.mScrollManager.GetNowAnchorNo());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT));
		Assert.False(SingletonCustom<SceneManager>.Instance.GetFadeFlg());
		Drag(240f);
		Assert.Equal(0, select.mScrollManager.GetNowAnchorNo());
		AssertNoException();
	}

	[Fact]
	public void AfterRetryFromThePauseMenuItIsPlayer1sTurnAndAFlickMovesThePiece()
	{
		OpenAreaSelect();
		Tap(1);
		Engine.Run(480);
		Assert.Equal(1, Scene_SingleAreaSelect.GetSelectAreaNo());
		// ManagerTests.Drag is a flick helper in Main, not this class's Drag. It plays a turn so
		// that the retry has a game in progress to reset.
		ManagerTests.Drag(100f);
		Engine.Run(60);
		// Escape is pressed and released over two frames to open the single-play pause menu, which
		// the next line finds by its clone name.
		Input.QueueKey(KeyCode.Escape, true);
		Engine.Step();
		Input.QueueKey(KeyCode.Escape, false);
		Engine.Run(30);
		GameObject.Find("PauseSingleMenuAnchor(Clone)").SendMessage("ClickRetryButton");
		Engine.Run(480);

		MainEraserManager manager = SingletonCustom<MainEraserManager>.Instance;
		Assert.True(manager.GetGameStartFlg());
		Assert.Equal(0, manager.GetNowTurn());
		Assert.True(manager.GetEraser(0).IsStandby());
		ManagerTests.Drag(100f);
		// A positive z velocity shows the flick reached player 1's eraser after the retry.
		Assert.True(manager.GetEraser(0).rigidbody.velocity.z > 0f);
		AssertNoException();
	}

	/// <summary>続きからも開始演出を飛ばすが、番はリトライと違ってセーブした時のまま (ここではプレイヤー3)</summary>
	[Fact]
	public void AContinueSkipsTheStartDirectionButKeepsTheSavedTurn()
	{
		OpenAreaSelect();
		Tap(0);
		Engine.Run(480);
		MainEraserManager manager = SingletonCustom<MainEraserManager>.Instance;
		ManagerTests.Drag(100f);
		// Waits up to 900 frames for index 2 (player 3) to be on turn and standing by, so the save
		// captures a turn other than 0.
		for (int i = 0; i < 900 && !(manager.GetNowTurn() == 2 && manager.GetEraser(2).IsStandby()); i++) Engine.Step();
		Object.FindObjectOfType<Scene_Main>().ClickMenuButton();
		Object.FindObjectOfType<PauseMenuManager>().ClickOKButton();	// セーブしてタイトルへ
		Engine.Run(120);

		Object.FindObjectOfType<Scene_Title>().ClickFightEraserButton();
		Object.FindObjectOfType<Scene_Title>().ClickYesButton();
		// No Restart here, so the continue loads from the same session's save and should skip the
		// start direction straight to the saved turn.
		Engine.Run(120);
		manager = SingletonCustom<MainEraserManager>.Instance;
		Assert.Equal(2, manager.GetNowTurn());
		Assert.True(manager.GetEraser(2).IsStandby());
		AssertNoException();
	}
}
