// Tests of the input, sound and screenshot managers (TouchManager, AudioManager, ScreenShotManager) and the
// flick in Main that stands on them and the turns it passes, through the start's level.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ManagerTests : EngineTest
{
	/// <summary>タイトル → ファイトイレイサー (初回のヘルプ) → エリア 0 → メインで味方の消しゴムの番になるまで</summary>
	internal static MainEraserManager PlayMain()
	{
		Boot(150);
		Object.FindObjectOfType<Scene_Title>().ClickFightEraserButton();
		Engine.Run(60);
		SingletonCustom<HelpDialog>.Instance.ClickOkButton();
		Engine.Run(120);
		Object.FindObjectOfType<Scene_SingleAreaSelect>().ClickButton(0);
		MainEraserManager eraserManager = null;
		for (int i = 0; i < 600 && (eraserManager == null || !eraserManager.GetGameStartFlg() || eraserManager.GetNowTurn() != 0); i++)
		{
			Engine.Step();
			// The singleton is read after every step because the Main scene and its manager only
			// exist after the scene change.
			eraserManager = SingletonCustom<MainEraserManager>.Instance;
		}
		return eraserManager;
	}

	/// <summary>画面の (320, 600) から下へ _dy ピクセル引っ張って離す</summary>
	internal static void Drag(float _dy)
	{
		// Drag(100) ends at (320, 500), 100 pixels down, which flicks the piece back (+z).
		Drag(new Vector2(320f, 600f), new Vector2(320f, 600f - _dy));
	}

	// _done になるまで (10 秒まで) フレームを回し、かかったフレーム数を返す
	static int RunUntil(System.Func<bool> _done)
	{
		int frames = 0;
		// Returns 600 when _done never came true, so callers compare with a smaller bound such as
		// 180.
		for (; frames < 600 && !_done(); frames++) Engine.Step();
		return frames;
	}

	// 画面 1 ピクセルのグローバル 2D カメラでの長さ
	static float Pixel() { return SingletonCustom<GlobalCameraManager>.Instance.GetHeight() / Screen.height; }

	[Fact]
	public void AScriptedDragGivesTheLengthAndDirectionTheFlickReads()
	{
		Boot(120);
		TouchManager touch = SingletonCustom<TouchManager>.Instance;
		Input.QueueTouch(TouchPhase.Began, new Vector2(320f, 600f));
		Engine.Step();
		// CheckTouchDown holds on the Began frame; on the next Moved frame it is false again.
		Assert.True(touch.CheckTouchDown());
		Input.QueueTouch(TouchPhase.Moved, new Vector2(320f, 500f));
		Engine.Step();
		Assert.True(touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE) && !touch.CheckTouchDown());
		// From 600 to 500 is -100 pixels for this frame's delta, but the length and direction at
		// release run from the start: 600 to 400 is 200 pixels, straight down, y = -1.
		Assert.Equal(-100f * Pixel(), touch.GetMouseDeltaPos().y, 3);
		Input.QueueTouch(TouchPhase.Ended, new Vector2(320f, 400f));
		Engine.Step();
		Assert.True(touch.CheckTouchUp());
		Assert.Equal(200f * Pixel(), touch.MoveLength(), 3);
		Assert.Equal(-1f, touch.MoveDir().y, 5);
	}

	[Fact]
	public void TheSoundFlagsSurviveARestart()
	{
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickSoundButton();
		Assert.False(SingletonCustom<AudioManager>.Instance.GetSeFlg());

		// The engine is reset and prefs are reloaded before booting, so the off state must come
		// from saved data; the dump also shows the button's off sprite.
		Engine.Reset();
		PlayerPrefs.Reload();
		Boot(120);
		StringWriter screen = new StringWriter();
		Engine.Dump(screen);
		Assert.False(SingletonCustom<AudioManager>.Instance.GetSeFlg());
		Assert.Contains("mSoundButton [tk2dButton, tk2dSprite \"btn_title_sound_off\"", screen.ToString());
	}

	[Fact]
	public void ADragAndReleaseOnTheDeskFlicksTheEraserInMain()
	{
		MainObjectEraser eraser = PlayMain().GetEraser(0);
		Assert.True(eraser.IsStandby());
		Drag(100f);
		// 引っ張りの逆 (奥) へ、引っ張った長さの 2 乗に比例した速さ
		Assert.True(eraser.IsStopCheck());
		// The drag was straight down, so x is 0; z is (100 * Pixel())^2 * 0.00045, the squared
		// drag length times the factor.
		Assert.Equal(0f, eraser.rigidbody.velocity.x, 3);
		Assert.Equal(Mathf.Pow(100f * Pixel(), 2f) * 0.00045f, eraser.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void AFlickedEraserStopsThenTheEnemyFlicksAndThePlayersOtherEraserHasTheTurn()
	{
		MainEraserManager manager = PlayMain();
		// Three pieces: 0 and 2 are the player's, 1 is the enemy.
		Assert.Equal(3, manager.GetPlayerNum());	// 味方 2 つの間に敵
		Drag(100f);
		// 止まったところで (3 秒の制限時間より前に) 敵の番
		Assert.True(RunUntil(() => manager.GetNowTurn() != 0) < 180);
		Assert.True(manager.GetEraser(0).IsStop());
		Assert.Equal(1, manager.GetNowTurn());
		Vector3 enemyPos = manager.GetEraser(1).transform.position;
		RunUntil(() => manager.GetNowTurn() != 1);
		// The enemy took its own flick, so it has moved from where it started before it stopped.
		Assert.NotEqual(enemyPos, manager.GetEraser(1).transform.position);
		Assert.True(manager.GetEraser(1).IsStop());
		Assert.Equal(2, manager.GetNowTurn());
		Assert.True(manager.GetEraser(2).IsStandby());
	}

	[Fact]
	public void AShortDragIsCancelledAndTheEraserKeepsItsTurn()
	{
		MainObjectEraser eraser = PlayMain().GetEraser(0);
		// 30 pixels is too short, so the release is cancelled: the velocity stays 0 and the same
		// eraser stands by.
		Drag(30f);
		Assert.True(eraser.IsStandby());
		Assert.Equal(0f, eraser.rigidbody.velocity.z);
	}

	[Fact]
	public void TheScreenshotButtonWritesTheImageAndShowsIt()
	{
		PlayMain();
		Object.FindObjectOfType<Scene_Main>().ClickScreenShotButton();
		Engine.Run(3);
		Assert.True(SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg());
		// One press writes exactly one ScreenShot_*.jpg into the test's folder.
		Assert.Single(Directory.GetFiles(mFolder, "ScreenShot_*.jpg"));
		// 見せるのは保存した JPG を読んだ、画面の大きさの絵
		Renderer picture = (Renderer)typeof(ScreenShotManager).GetField("mPicture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SingletonCustom<ScreenShotManager>.Instance);
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { picture.material.mainTexture.width, picture.material.mainTexture.height });
	}

	// 画像のダイアログの閉じるボタン (tk2d のタップ: ボタンの対象にメッセージ)
	static void TapScreenShotClose()
	{
		tk2dButton close = SingletonCustom<ScreenShotManager>.Instance.GetComponentInChildren<tk2dButton>();
		// This sends the button's message to its target in the same way as a tk2dButton tap.
		close.targetObject.SendMessage(close.messageName);
	}

	[Fact]
	public void ClosingTheScreenshotResumesPlaySoTheNextFlickMoves()
	{
		MainEraserManager manager = PlayMain();
		Object.FindObjectOfType<Scene_Main>().ClickScreenShotButton();
		Engine.Run(3);
		TapScreenShotClose();
		Engine.Step();
		Assert.False(SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg());
		Drag(100f);
		// If closing had left the game paused, the flick would not end the turn within 180 frames.
		Assert.True(RunUntil(() => manager.GetNowTurn() != 0) < 180);
	}

	[Fact]
	public void ClosingTheScreenshotUnderAPauseMenuKeepsThePause()
	{
		PlayMain();
		Scene_Main main = Object.FindObjectOfType<Scene_Main>();
		main.ClickScreenShotButton();
		Engine.Run(3);
		// The menu sets a game pause while the screenshot dialog is up; closing the dialog after
		// that must not clear that pause.
		main.ClickMenuButton();
		TapScreenShotClose();
		Assert.False(SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg());
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
	}
}
