/*
 * Checks the start-up paths. Booting shows the title as a child of SceneManager with no fade, and
 * Program.Run follows a script of frame commands and dumps the object tree. The VR classroom is
 * left and then returned from to reach the title again.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void TheStartBringsUpTheTitleUnderSceneManager()
	{
		Boot(120);
		SceneManager sceneManager = SingletonCustom<SceneManager>.Instance;
		Scene_Title title = Object.FindObjectOfType<Scene_Title>();
		Assert.NotNull(title);
		Assert.Same(sceneManager.transform, title.transform.parent);
		Assert.True(sceneManager.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.False(sceneManager.GetFadeFlg());
	}

	[Fact]
	public void TheInputFileDrivesFramesAndDumpsTheScreen()
	{
		StringWriter output = new StringWriter();
		// The script asks for a dump at frame 60. The asserts expect that frame's header and the
		// title object listed as "name [component]".
		Program.Run(60, new[] { "# comment", "60 dump" }, output);
		Assert.Contains("--- frame 60", output.ToString());
		Assert.Contains("Scene_Title(Clone) [Scene_Title]", output.ToString());
	}

	[Fact]
	public void TheVRClassroomIsItsOwnLevelAndItsReturnButtonComesBackToTheTitle()
	{
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickVRokButton();
		Engine.Run(120);
		Scene_VRClassroom room = Object.FindObjectOfType<Scene_VRClassroom>();
		Assert.NotNull(room);
		// The classroom runs without any SceneManager, which shows it was loaded as its own level.
		Assert.Null(Object.FindObjectOfType<SceneManager>());

		// 一眼のときはドラッグで頭の向きが変わる
		Transform view = Object.FindObjectOfType<CameraControl>().transform;
		// A 100 px drag to the left at a fixed height should turn the camera away from identity.
		Input.QueueTouch(TouchPhase.Began, new Vector2(320, 568));
		Engine.Step();
		Input.QueueTouch(TouchPhase.Moved, new Vector2(220, 568));
		Engine.Step();
		Assert.NotEqual(Quaternion.identity, view.rotation);

		room.ClickReturnButton();
		Engine.Run(120);
		// Instance finds a SceneManager again, so returning rebuilds the title under it.
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.NotNull(Object.FindObjectOfType<Scene_Title>());
	}
}
