// Each test starts the game afresh, as the host does, with its own data folder.
using System;
using System.IO;
using SuperGrav.Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SuperGrav.Tests
{
	public static class TestGame
	{
		public static string dataFolder;

		// A new data folder (or the given one, to start again with the same data) and the game booted into its first scene.
		public static void Start(string firstScene = "TitleScreen", string folder = null)
		{
			dataFolder = folder ?? Directory.CreateTempSubdirectory("supergrav-test").FullName;
			Environment.SetEnvironmentVariable("SUPERGRAV_DATA", dataFolder);
			EngineLoop.Reset();
			GameData.replayTempData = default(ReplayManager.Replay);
			Driver.Boot(firstScene);
		}

		// From the title screen to the front end's main menu.
		public static void ToMainMenu()
		{
			Start();
			Driver.Key("Return");
			Driver.Frames(10);
			for (int tries = 0; tries < 10 && EngineLoop.currentSceneName != "FrontEnd"; tries++)
			{
				Driver.Key("Return");
				Driver.Frames(10);
			}
			Driver.Frames(2);
			Xunit.Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
		}

		public static GameData Data { get { return GameData.Instance; } }

		public static FrontEndGUI.Menu CurrentMenu { get { return Data.menuStack[Data.menuStackDepth]; } }

		public static int Highlighted { get { return Data.menuItemHighlighted[(int)CurrentMenu]; } }
	}
}
