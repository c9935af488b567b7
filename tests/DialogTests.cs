/*
 * Drives the title-screen dialogs through the engine frame by frame. Some tests replay a script of
 * timed key events and sends through Program.Run. Others boot the main level, click buttons or
 * queue Escape with Key, then run frames before checking whether a dialog is open, which scene is
 * current and whether a quit was requested.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DialogTests : EngineTest
{
	static FinishDialog Finish() { return Object.FindObjectOfType<SceneManager>().GetComponentInChildren<FinishDialog>(); }

	/// <summary>
	/// Queues the key as pressed and steps one frame so the press is read, then queues the release
	/// without stepping. The release is only processed by the caller's next Step or Run, so a test
	/// can act straight after the press with no further frame run.
	/// </summary>
	static void Key(KeyCode key)
	{
		Input.QueueKey(key, true);
		Engine.Step();
		Input.QueueKey(key, false);
	}

	[Fact]
	public void BackKeyThenFinishEndsTheRun()
	{
		// Each script line gives a frame, then a key event or a message sent to a named object.
		// The run is asked for 400 frames, but the test expects it to end on frame 260, where the
		// Finish click requests the quit.
		Program.Run(400, new[] { "200 key down Escape", "201 key up Escape", "260 send finishDialog ClickFinishButton" }, new StringWriter());
		Assert.True(Engine.QuitRequested);
		Assert.Equal(260, Engine.FrameCount);
	}

	[Fact]
	public void FlagsSetWithoutASaveSurviveFinishAndANewStart()
	{
		// The first run opens party co-op, closes its help with OK and quits through the exit
		// dialog. After Engine.Reset and PlayerPrefs.Reload read the prefs back, a second run's
		// co-op click must skip the help and reach party mode select.
		Program.Run(400, new[] { "150 send Scene_Title(Clone) ClickPartyCoopButton", "210 send HelpDialog ClickOkButton", "330 key down Escape", "331 key up Escape", "390 send finishDialog ClickFinishButton" }, new StringWriter());
		Assert.True(Engine.QuitRequested);
		Engine.Reset();
		PlayerPrefs.Reload();
		Program.Run(300, new[] { "150 send Scene_Title(Clone) ClickPartyCoopButton" }, new StringWriter());
		Assert.False(SingletonCustom<HelpDialog>.Instance.IsOpen());
		Assert.NotNull(Object.FindObjectOfType<Scene_PartyModeSelect>());
	}

	[Fact]
	public void TheFirstTapOfTheVRButtonOpensTheVRHelp()
	{
		Boot(200);
		VrHelpDialog help = Object.FindObjectOfType<Scene_Title>().GetComponentInChildren<VrHelpDialog>();
		Assert.False(help.IsOpen());
		Object.FindObjectOfType<Scene_Title>().ClickVRButton();
		Engine.Run(60);
		Assert.True(help.IsOpen());
	}

	[Fact]
	public void BackKeyThenCancelClosesTheExitDialog()
	{
		Boot(200);
		Key(KeyCode.Escape);
		Engine.Run(60);
		Assert.True(Finish().IsOpen());
		Finish().SendMessage("ClickCancelButton");
		Engine.Run(60);
		Assert.False(Finish().IsOpen());
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void FinishIsIgnoredUntilTheDialogIsFullyOpen()
	{
		Boot(200);
		// Clicks Finish before any Escape, then straight after the one-frame press, while the open
		// animation has not run yet. Neither click may quit, even though the dialog already
		// reports open.
		Finish().ClickFinishButton();
		Key(KeyCode.Escape);
		Finish().ClickFinishButton();
		Assert.True(Finish().IsOpen());
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void BackKeyOnTheOpenExitDialogClosesIt()
	{
		Boot(200);
		Key(KeyCode.Escape);
		Engine.Run(60);
		// A second Escape on the open dialog closes it, and a third opens it again; each is given
		// 60 frames to settle.
		Key(KeyCode.Escape);
		Engine.Run(60);
		Assert.False(Finish().IsOpen());
		Key(KeyCode.Escape);
		Engine.Run(60);
		Assert.True(Finish().IsOpen());
	}

	[Fact]
	public void FirstPartyBattleShowsItsHelpThenClosingMovesToPartySelect()
	{
		// Seven placeholder pages are written by reflection into the private mHelpPage array of
		// the HelpDialog loaded from Resources before Boot. This lets the assertion below see
		// which single page the opened help activates.
		GameObject[] pages = new GameObject[7];
		for (int i = 0; i < pages.Length; i++) pages[i] = new GameObject("page" + i);
		typeof(HelpDialog).GetField("mHelpPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Resources.Load<HelpDialog>("HelpDialog"), pages);
		Boot(200);
		Object.FindObjectOfType<Scene_Title>().ClickPartyBattleButton();
		Engine.Run(60);
		HelpDialog help = SingletonCustom<HelpDialog>.Instance;
		Assert.True(help.IsOpen());
		Assert.Null(Object.FindObjectOfType<Scene_PartyModeSelect>());
		// Assert.Single fails unless exactly one page is active, and that page must be the one
		// indexed by HelpType.BATTLE_MODE.
		Assert.Same(pages[(int)HelpDialog.HelpType.BATTLE_MODE], Assert.Single(pages, p => p.activeSelf));
		help.ClickOkButton();
		Engine.Run(120);
		Assert.False(help.IsOpen());
		Assert.NotNull(Object.FindObjectOfType<Scene_PartyModeSelect>());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT));
	}

	[Fact]
	public void PartyBattleAfterTheFirstTimeSkipsTheHelp()
	{
		// Sets the party battle challenge type and the first-select flag for party mode select
		// before booting, so the same click as in the test above must go straight to the select
		// scene.
		Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, true);
		Boot(200);
		Object.FindObjectOfType<Scene_Title>().ClickPartyBattleButton();
		Engine.Run(120);
		Assert.False(SingletonCustom<HelpDialog>.Instance.IsOpen());
		Assert.NotNull(Object.FindObjectOfType<Scene_PartyModeSelect>());
	}

	[Fact]
	public void HelpWithoutANextSceneClosesBackToTheTitle()
	{
		Boot(200);
		Object.FindObjectOfType<Scene_Title>().ClickHelpButton();
		Engine.Run(60);
		SingletonCustom<HelpDialog>.Instance.ClickOkButton();
		Engine.Run(120);
		Assert.False(SingletonCustom<HelpDialog>.Instance.IsOpen());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.False(SingletonCustom<SceneManager>.Instance.GetFadeFlg());
	}

	[Fact]
	public void NumberSpritesReadBackTheDigitsTheyShow()
	{
		tk2dSpriteCollectionData font = new GameObject("font").AddComponent<tk2dSpriteCollectionData>();
		font.spriteNames = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
		font.spriteSizes = new Vector2[10];
		// Digit i gets width 10 + i and height 20, so the sprite for 3 is 13 wide. The check below
		// expects the second digit to sit exactly that far to the right of the first.
		for (int i = 0; i < 10; i++) font.spriteSizes[i] = new Vector2(10 + i, 20);
		NumberSpriteManager prefab = Resources.Load<NumberSpriteManager>("NumberSpriteManager");
		prefab.mFont = new[] { font };
		NumberSpriteManager number = ((GameObject)Object.Instantiate(prefab.gameObject)).GetComponent<NumberSpriteManager>();

		number.SetNumber("305", 1f, NumberSpriteManager.FONT_TYPE.TYPE_BLUE);
		Assert.Equal(new[] { 3, 0, 5 }, new[] { number.GetNumber(0), number.GetNumber(1), number.GetNumber(2) });
		// 並びは各数字のスプライトの幅で進む
		Assert.Equal(13f, number.GetTransform(1).position.x - number.GetTransform(0).position.x, 3);

		number.SetNumber("42", 1f);
		// After the shorter 42, the third slot must read 0 rather than the 5 left over from 305.
		Assert.Equal(new[] { 4, 2, 0 }, new[] { number.GetNumber(0), number.GetNumber(1), number.GetNumber(2) });
	}

	[Fact]
	public void ASecondChoiceDialogWaitsAndThenShowsItsOwnTextAndButtons()
	{
		Boot(200);
		Tk2dDialogManager dialogs = SingletonCustom<Tk2dDialogManager>.Instance;
		// Two choice dialogs are opened back to back, and only the first text shows after 60
		// frames. Clicking its second button, DialogButton1, must close it and bring up the second
		// dialog. That dialog's single button is DialogButton0 with the text OK, so no object
		// named DialogButton1 is found any more.
		dialogs.OpenDialog("一つ目", new GameObject[2], new[] { "", "" }, new[] { "はい", "いいえ" });
		dialogs.OpenDialog("二つ目", new GameObject[1], new[] { "" }, new[] { "OK" });
		Engine.Run(60);
		Assert.Equal("一つ目", dialogs.mDialogText.text);
		GameObject.Find("DialogButton1").SendMessage("ClickButton");
		Engine.Run(60);
		Assert.True(dialogs.IsOpenDialog());
		Assert.Equal("二つ目", dialogs.mDialogText.text);
		Assert.Equal("OK", GameObject.Find("DialogButton0").GetComponent<Tk2dDialogButton>().mText.text);
		Assert.Null(GameObject.Find("DialogButton1"));
	}
}
