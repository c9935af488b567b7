// Tests of the project's framework (StateBaseClass, LoadingManager, TransformExtension) through the classes of
// src that stand on it.
using UnityEngine;
using Xunit;

public class FrameworkTests : EngineTest
{
	[Fact]
	public void AStateRunsItsInitOnceThenItsUpdateEachFrame()
	{
		// STATE_START is called directly on a standalone Challenge_Start. Its eraser's x is saved
		// first so the test can tell when the eraser state begins moving it left.
		Challenge_Start start = Object.Instantiate(Resources.Load<Challenge_Start>("Challenge_Start"));
		tk2dSpriteController text = Object.Instantiate(Resources.Load<tk2dSpriteController>("StartText"));
		start.mStartText = new[] { text };
		float eraserX = start.mStartEraser.transform.position.x;
		start.STATE_START();
		Engine.Run(10);
		// 文字の拡大 (初期化) は一度だけ、落下 (更新) は毎フレーム
		Assert.Single(text.GetComponents<iTween>());
		Assert.True(text.rigidbody.velocity.y < 0f);
		Assert.False(start.IsGameStart());
		Assert.Equal(eraserX, start.mStartEraser.transform.position.x);
		Engine.Run(60);
		// FALL_TIME (1 秒) で消しゴムのステートへ
		Assert.True(start.IsGameStart());
		Assert.True(start.mStartEraser.transform.position.x < eraserX);
	}

	[Fact]
	public void TheIntervalHoldsTheStateUntilItRunsOut()
	{
		FireworksEffect fireworks = Object.Instantiate(Resources.Load<FireworksEffect>("FireworksEffect"));
		fireworks.mFireworksEffectPref = new[] { (GameObject)Resources.Load("Fireworks0"), (GameObject)Resources.Load("Fireworks1"), (GameObject)Resources.Load("Fireworks2") };
		Engine.Step();
		// Fireworks are counted as children of the effect. The first frame must launch one or two,
		// the count must hold for 8 more frames, and it must grow within the 30 frames after that.
		int shot = fireworks.transform.childCount;
		Assert.InRange(shot, 1, 2);
		// 次の打ち上げは 0.15～0.5 秒後
		Engine.Run(8);
		Assert.Equal(shot, fireworks.transform.childCount);
		Engine.Run(30);
		Assert.True(fireworks.transform.childCount > shot);
	}

	[Fact]
	public void TheGamePauseHoldsTheFlickUntilTheMenuResumes()
	{
		// The flick below happens while the menu holds PAUSE_LEVEL.GAME, so the eraser must stay
		// in standby. The same flick after resume must put it into the stop check.
		MainObjectEraser eraser = ManagerTests.PlayMain().GetEraser(0);
		Object.FindObjectOfType<Scene_Main>().ClickMenuButton();
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		ManagerTests.Drag(100f);
		Assert.True(eraser.IsStandby());

		Object.FindObjectOfType<PauseMenuManager>().ClickResumeButton();
		ManagerTests.Drag(100f);
		Assert.True(eraser.IsStopCheck());
	}

	[Fact]
	public void TheTitleButtonChangesTheSceneAndTheFadeClearsThePause()
	{
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, true);
		Boot(120);
		SceneManager sceneManager = SingletonCustom<SceneManager>.Instance;
		Scene_Title title = Object.FindObjectOfType<Scene_Title>();
		// The click sets the fade and the GAME pause at once. 120 frames later the area select
		// scene must be a child of SceneManager, the title only deactivated, the now and past
		// scenes updated, and both the fade and the pause cleared.
		title.ClickFightEraserButton();
		Assert.True(sceneManager.GetFadeFlg());
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));

		Engine.Run(120);
		Scene_SingleAreaSelect areaSelect = Object.FindObjectOfType<Scene_SingleAreaSelect>();
		Assert.Same(sceneManager.transform, areaSelect.transform.parent);
		Assert.False(title.gameObject.activeSelf);
		Assert.True(sceneManager.CheckNowScene(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT) && sceneManager.CheckPastScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.False(sceneManager.GetFadeFlg());
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
	}

	[Fact]
	public void AKeptSceneComesBackAsTheSameObjectWithoutTheLoadingWait()
	{
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.SINGLE_AREA_SELECT, true);
		Boot(120);
		Scene_Title title = Object.FindObjectOfType<Scene_Title>();
		title.ClickFightEraserButton();
		Engine.Run(120);
		// Returning to the title must reactivate the deactivated title object itself rather than
		// load a new one.
		Object.FindObjectOfType<Scene_SingleAreaSelect>().ClickTitleButton();
		// 暗転 0.5 秒 + 明転 0.5 秒 (読み込みの 15 フレームなし)
		Engine.Run(64);
		Assert.False(SingletonCustom<SceneManager>.Instance.GetFadeFlg());
		Assert.True(title.gameObject.activeSelf);
		Assert.Same(title, Object.FindObjectOfType<Scene_Title>());
	}

	[Fact]
	public void AnObjectCountsAsFallenByItsTiltReadFrom0To360()
	{
		Challenge_Object target = Object.Instantiate(Resources.Load<Challenge_Object>("Challenge_Object"));
		// An x angle of -30 reads back as 330, above 315, so the object still stands. The later 50
		// degree tilt on z lies inside 45 to 315, so it counts as fallen.
		target.transform.rotation = Quaternion.Euler(-30f, 200f, 0f);
		Assert.False(target.IsFall());
		// -60 度は 300 度: 45～315 度の間なので倒れている
		target.transform.rotation = Quaternion.Euler(-60f, 200f, 0f);
		Assert.True(target.IsFall());
		target.transform.rotation = Quaternion.Euler(0f, 200f, 50f);
		Assert.True(target.IsFall());
	}
}
