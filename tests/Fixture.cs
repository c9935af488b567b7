// Test helpers: every test starts from an empty engine and an empty save file, one test at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	static readonly TextWriter sConsole = Console.Out;
	protected readonly StringWriter mLog = new StringWriter();	// Debug.Log と engine の出力
	protected readonly string mFolder = Path.Combine(Path.GetTempPath(), "eraser-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Directory.CreateDirectory(mFolder);
		Directory.SetCurrentDirectory(mFolder);
		Console.SetOut(mLog);
		Engine.Reset();
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(sConsole);
	}

	/// <summary>指で from から to へ引いて離す (1 フレームずつ)</summary>
	protected static void Drag(Vector2 from, Vector2 to)
	{
		Input.QueueTouch(TouchPhase.Began, from);
		Engine.Step();
		Input.QueueTouch(TouchPhase.Moved, to);
		Engine.Step();
		Input.QueueTouch(TouchPhase.Ended, to);
		Engine.Step();
	}

	protected void AssertNoException()
	{
		Assert.DoesNotContain("exception logged", mLog.ToString());
	}

	/// <summary>start と同じ: Scene_Main のレベルを作ってフレームを回す</summary>
	protected static void Boot(int frames)
	{
		Levels.Boot();
		Engine.Run(frames);
	}
}
