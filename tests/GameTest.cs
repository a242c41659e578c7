using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine stand-in afresh, with its own persistent data folder, and drives the
/// player's scenes with the player's own commands.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string dataPath = Directory.CreateTempSubdirectory ("game").FullName;
	protected readonly List<string> log = new List<string> ();

	protected GameTest () {
		EngineDriver.Reset ();
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable ("WEBCAM_IMAGE", null);
		Environment.SetEnvironmentVariable ("PLATFORM", null);
	}

	/// <summary>Starts the player afresh (keeping the data folder), as `dotnet run --project player`.</summary>
	protected void Start (bool examples = false) {
		EngineDriver.Reset ();
		GameScenes.Register (examples);
		Application.logMessageReceived += (message, stack, type) => log.Add (message);
		EngineDriver.LoadFirstScene ();
	}

	/// <summary>Runs the commands as the player does: each is followed by a frame, or by its wait.</summary>
	protected string Play (params string[] lines) {
		string output = null;
		foreach (string line in lines) {
			output = Commands.Run (line) ?? output;
			Wait (Math.Max (Commands.WaitSeconds, 1F / 60F));
		}
		return output;
	}

	protected static void Wait (float seconds) {
		for (int i = 0; i < Math.Round (seconds * 60F); i++)
			EngineDriver.Step (1F / 60F);
	}

	/// <summary>The player started and left on the menu with its buttons enabled.</summary>
	protected void StartOnMenu () {
		Start ();
		Wait (10F);
	}

	protected static GameManager Game {
		get { return GameManager.Instance; }
	}

	public virtual void Dispose () {
		EngineDriver.Reset ();
		Directory.Delete (dataPath, true);
	}
}
