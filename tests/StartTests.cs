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
		Program.Run(60, new[] { "# comment", "60 dump" }, output);
		Assert.Contains("--- frame 60", output.ToString());
		Assert.Contains("Scene_Title(Clone) [Scene_Title]", output.ToString());
	}
}
