// The user replay (F6 in a level, F9 in the front end), the built-in demos shipped in host/DemoReplays ("View Demo"
// on the level menu) and the attract mode (a demo after the front end's idle timeout, back via the title screen).
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class DemoTests
	{
		static GameEngine Engine { get { return Object.FindObjectOfType<GameEngine>(); } }

		static void Keys(params string[] keys)
		{
			foreach (string key in keys) Driver.Key(key);
			Driver.Frames(2);
		}

		[Fact]
		public void F6SavesTheUserReplayAndF9PlaysItBackAfterARestartButNotOfAnotherVersion()
		{
			GameEngine e = ReplayTests.Level(GameMode.MissionCoop, LevelSet.Mission, 1);
			Dictionary<int, string> states = new Dictionary<int, string>();
			ReplayTests.Play(e, states, 300, 4);
			Keys("F6");
			string file = Path.Combine(TestGame.dataFolder, "UserReplay.rpl");
			Assert.True(File.Exists(file));

			// the program started again with the same data
			TestGame.Start("FrontEnd", TestGame.dataFolder);
			Driver.Frames(2);
			Driver.Key("F9");
			Assert.True(TestGame.Data.playReplayOnGameEngineLoad, "F9 ignored");
			Driver.Frames(1);
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			e = Engine;
			int replayed = 0;
			for (int f = 0; f < 2000 && EngineLoop.currentSceneName == "Mission1"; f++)
			{
				if (states.TryGetValue(e.frame, out string played) && e.replayManager.ReplayIsRunning())
				{
					Assert.Equal(played, ReplayTests.State(e));
					replayed++;
				}
				Driver.Frames(1);
			}
			Assert.True(replayed > 290);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);	// the game was not over: straight back

			// a replay of a version this game does not know is refused
			BinaryFormatter formatter = new BinaryFormatter();
			ReplayManager.Replay replay;
			using (FileStream stream = File.OpenRead(file)) replay = (ReplayManager.Replay)formatter.Deserialize(stream);
			replay.replayVersion = ReplayManager.replayVersion + 1;
			using (FileStream stream = File.Create(file)) formatter.Serialize(stream, replay);
			Keys("F9");
			Driver.Frames(5);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.False(TestGame.Data.playReplayOnGameEngineLoad);
		}

		[Fact]
		public void ViewDemoPlaysTheShippedDemoOfTheLevelAndEveryShippedDemoPlaysToItsEnd()
		{
			TestGame.Start("FrontEnd");
			Driver.Frames(2);
			Keys("Return", "Return", "Return");	// Start Game, 1 Player, player set up
			Keys("Return");	// Mission
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.Contains("text viewDemoPixelText: † View Demo", Driver.Screen());
			PixelText viewDemo = Object.FindObjectOfType<FrontEndGUI>().viewDemoPixelText;
			Vector3 at = Camera.main.WorldToScreenPoint(viewDemo.transform.position + new Vector3(viewDemo.numPixelsWide / 2, 3, 0));
			Driver.Click(at.x, UnityEngine.Screen.height - at.y);
			Driver.Frames(2);
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			Assert.True(Engine.replayManager.ReplayIsDemo());
			Assert.Contains("osd: Demo", Driver.Screen());	// flashing
			Keys("Return");	// quits the demo
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);

			// each demo shipped (1 player, made by the game itself) replays to its game over, player 1 first
			DemoReplays demos = Object.FindObjectOfType<FrontEndGUI>().demoReplaysPrefab;
			List<TextAsset> shipped = new List<TextAsset>(demos.attractModeDemoReplays);
			shipped.AddRange(new[] { demos.missionDemoReplays[0], demos.raceDemoReplays[0], demos.raceGravitationDemoReplays[0] });
			foreach (TextAsset demo in shipped)
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("FrontEnd");	// as the menus do, from the front end
				Driver.Frames(2);
				Assert.True(TestGame.Data.LoadReplayTempData(demo));
				TestGame.Data.playDemoOnGameEngineLoad = true;
				TestGame.Data.LoadGameLevelFromReplayTempData();
				Driver.Frames(2);
				Engine.SkipReplayToEnd();
				for (int f = 0; f < 200 && Engine.replayManager.ReplayIsRunning(); f++) Driver.Frames(1);
				Assert.Equal(GameState.GameOver, Engine.gameState);
				Assert.Equal(GameResult.First, GameData.players[0].gameResult);
			}
		}

		[Fact]
		public void TheFrontEndLeftIdlePlaysAnAttractDemoAndComesBackViaTheTitleScreen()
		{
			TestGame.Start("FrontEnd");
			Driver.Frames(500);
			Keys("DownArrow");	// any input puts the demo off
			Driver.Frames(200);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);

			TestGame.Start("FrontEnd");
			Driver.Frames(601);
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			Assert.True(Engine.replayManager.ReplayIsDemo());
			Assert.Equal(0, TestGame.Data.attractModeDemoIndex);	// the next one: the first again, as one is shipped
			Driver.Key("Space", 200);	// fast forward to the end
			for (int f = 0; f < 400 && EngineLoop.currentSceneName == "Mission1"; f++) Driver.Frames(1);
			Assert.Equal("TitleScreen", EngineLoop.currentSceneName);
			for (int f = 0; f < 600 && EngineLoop.currentSceneName == "TitleScreen"; f++) Driver.Frames(1);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
		}
	}
}
