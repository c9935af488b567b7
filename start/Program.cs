// The start: does the Unity player's part. It creates the first level's object (Scene_Loading), builds the
// levels that Application.LoadLevel asks for, and runs the frames at Application.targetFrameRate, fed by an input file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		string input = null;
		for (int i = 0; i < args.Length; i++)
		{
			// Giving --frames or --input as the last argument throws, since args[++i] reads past
			// the end; other arguments are ignored.
			if (args[i] == "--frames") frames = int.Parse(args[++i]);
			else if (args[i] == "--input") input = args[++i];
		}
		Run(frames, input == null ? new string[0] : File.ReadAllLines(input), Console.Out);
		return 0;
	}

	/// <summary>最初のレベルを作って frames フレーム回す。lines は入力ファイルの行</summary>
	public static void Run(int frames, IEnumerable<string> lines, TextWriter output)
	{
		// Maps each frame number to its events in file order; an event is its line split on
		// whitespace, with w[0] the frame and w[1] the command.
		Dictionary<int, List<string[]>> events = new Dictionary<int, List<string[]>>();
		foreach (string line in lines)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Skips blank lines, one-word lines and lines whose first word starts with #.
			if (w.Length < 2 || w[0].StartsWith("#")) continue;
			if (w[1] == "type")	// TEXT は OBJECTNAME と空白一つの後の、行の残りそのまま (空白も)
			{
				// Index just past OBJECTNAME and one separator: for "5 type Name hi  there",
				// "Name" is found at 7 after "type", so text = 7 + 4 + 1 = 12 and w[3] = "hi
				// there" with both spaces kept; with nothing after the name, w[3] is "".
				int text = line.IndexOf(w[2], line.IndexOf(w[1]) + w[1].Length) + w[2].Length + 1;
				w = new[] { w[0], w[1], w[2], text < line.Length ? line.Substring(text) : "" };
			}
			int frame = int.Parse(w[0]);
			if (!events.ContainsKey(frame)) events[frame] = new List<string[]>();
			events[frame].Add(w);
		}
		Levels.Boot();
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		// Frames count from 1, so events for frame 0 never fire.
		for (int f = 1; f <= frames && !Engine.QuitRequested; f++)
		{
			// Unity のプレイヤーのように Application.targetFrameRate で回す: 時計を読むコードがフレームと合う
			TimeSpan wait = TimeSpan.FromSeconds((double)f / Application.targetFrameRate) - clock.Elapsed;
			// Frame f is due f / targetFrameRate seconds after the start, e.g. frame 30 at 0.5 s
			// with a rate of 60; a late frame runs at once, so a slow run catches up.
			if (wait > TimeSpan.Zero) Thread.Sleep(wait);
			List<string[]> now;
			events.TryGetValue(f, out now);
			// Events go in before Step so this frame's updates see them; dumps wait until after
			// Step.
			foreach (string[] w in now ?? new List<string[]>()) if (w[1] != "dump") Apply(w);
			Engine.Step();
			foreach (string[] w in now ?? new List<string[]>()) if (w[1] == "dump") { output.WriteLine("--- frame " + f); Engine.Dump(output); }
		}
	}

	static void Apply(string[] w)
	{
		switch (w[1])
		{
			case "key":
				Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), w[3], true), w[2] == "down");
				break;
			case "touch":
				// Any word other than down or up counts as a move.
				TouchPhase phase = w[2] == "down" ? TouchPhase.Began : w[2] == "up" ? TouchPhase.Ended : TouchPhase.Moved;
				Input.QueueTouch(phase, new Vector2(float.Parse(w[3]), float.Parse(w[4])));
				break;
			case "send":
				GameObject target = GameObject.Find(w[2]);
				if (target == null) Debug.Log("[start] no object named " + w[2]);
				else target.SendMessage(w[3], w.Length > 4 ? w[4] : null, SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				GameObject field = GameObject.Find(w[2]);
				if (field == null || field.GetComponent<UnityEngine.UI.InputField>() == null) Debug.Log("[start] no input field named " + w[2]);
				else foreach (char c in w[3]) field.GetComponent<UnityEngine.UI.InputField>().text += c;	// キーボード: 一文字ずつ後ろに足す
				break;
		}
	}
}
