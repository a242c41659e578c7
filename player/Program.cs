// The start: loads scene 0 (or the examples scene), runs the frames at 60 a second in real time and
// applies the typed commands from standard input; end of input quits as Application.Quit.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program {

	const float FrameTime = 1F / 60F;

	public static void Main (string[] args) {
		GameScenes.Register (args.Length > 0 && args [0] == "examples");
		EngineDriver.LoadFirstScene ();

		BlockingCollection<string> lines = new BlockingCollection<string> ();
		new Thread (() => {
			string line;
			while ((line = System.Console.ReadLine ()) != null)
				lines.Add (line);
			lines.CompleteAdding ();
		}) { IsBackground = true }.Start ();

		Stopwatch clock = Stopwatch.StartNew ();
		float waitLeft = 0F;
		long frames = 0;
		while (!EngineDriver.HasQuit) {
			if (waitLeft > 0F) {
				waitLeft -= FrameTime;
			} else if (lines.TryTake (out string command)) {
				string output = Commands.Run (command);
				if (output != null)
					System.Console.WriteLine (output);
				waitLeft = Commands.WaitSeconds;
			} else if (lines.IsCompleted) {
				Application.Quit ();
				break;
			}
			EngineDriver.Step (FrameTime);
			frames++;
			int ahead = (int)(frames * FrameTime * 1000F - clock.ElapsedMilliseconds);
			if (ahead > 0)
				Thread.Sleep (ahead);
		}
	}
}
