// Record replays: a new top record saves the level's replay (Mission<n>.rpl, Race<n>.rpl, RaceGravitation<n>.rpl)
// as the replay saving option says, and the level menu offers it ("View Replay", the leaderboard's "r") to watch.
using System.IO;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class RecordReplayTests
	{
		static void ClickViewReplay()
		{
			PixelText text = Object.FindObjectOfType<FrontEndGUI>().viewReplayPixelText;
			Vector3 at = Camera.main.WorldToScreenPoint(text.transform.position + new Vector3(text.numPixelsWide / 2, 3, 0));
			Driver.Click(at.x, UnityEngine.Screen.height - at.y);
			Driver.Frames(2);
		}

		[Fact]
		public void ANewTopRecordSavesAReplayThatTheLevelMenuPlaysBack()
		{
			GameEngine engine = Play.Start(LevelSet.Mission);
			Ship ship = engine.shipManager.shipArray[0];
			int highest = ship.y;
			Driver.Key("I", 8);	// a hop off the base and back down onto it
			for (int frame = 0; frame < 300 && !ship.landed; frame++)
			{
				highest = System.Math.Max(highest, ship.y);
				Driver.Frames(1);
			}
			Play.FinishMission(engine);
			Assert.True(File.Exists(Path.Combine(TestGame.dataFolder, "Mission1.rpl")));
			Assert.True(TestGame.Data.missionReplayIsAvailable[0]);

			// started again: the level menu offers the replay, and marks the top record with an "r"
			Application.Quit();
			Play.ToLevelMenu(LevelSet.Mission, TestGame.dataFolder);
			Assert.Contains("text viewReplayPixelText: † View Replay", Driver.Screen());
			Play.Keys("UpArrow", "Return");	// Show Leaderboard
			Assert.Contains("text replayOrNumLevelsPixelText: r", Driver.Screen());
			Play.Keys("UpArrow", "UpArrow", "Return");	// the "r" row, entered (View Replay is clicked in the test below)
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			engine = Play.Engine;
			ship = engine.shipManager.shipArray[0];
			Assert.True(engine.replayManager.ReplayIsRunning());
			int replayed = ship.y;
			for (int frame = 0; frame < 600 && EngineLoop.currentSceneName == "Mission1"; frame++)
			{
				replayed = System.Math.Max(replayed, ship.y);
				Driver.Frames(1);
			}
			Assert.Equal(highest, replayed);	// the hop, replayed; then back to the level menu
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
		}

		[Fact]
		public void RecordReplaysAreSavedAsTheOptionSaysAndOnlySmallOnesWhenSmall()
		{
			GameEngine engine = Play.Start(LevelSet.Mission);
			GameData data = TestGame.Data;
			ReplayManager replays = engine.replayManager;
			string file = Path.Combine(TestGame.dataFolder, "Mission1.rpl");
			int points = 0;
			// each game beats the last: a new top record, its replay with these many events more (input changes)
			void NewTopRecord(ReplaySaveSetting setting, int extraEvents)
			{
				engine.RestartGame();
				data.replaySaveSetting = setting;
				engine.AwardPoints(Player.Index.Player1, points += 100);
				for (int i = 0; i < extraEvents; i++)
				{
					replays.AddInputChangeEvent(ReplayManager.InputFunction.Fire2, i % 2, Player.Index.Player1);
				}
				Play.FinishMission(engine);
				Assert.True(engine.currentMissionRecordIsNewRecord);
			}
			NewTopRecord(ReplaySaveSetting.Small, 0);
			Assert.True(data.LoadReplayTempData(file));
			int events = GameData.replayTempData.numEvents;	// the game's own (enemies, pods)
			NewTopRecord(ReplaySaveSetting.Small, 20000 - events);	// not small: the older one is deleted too
			Assert.False(File.Exists(file));
			Assert.False(data.missionReplayIsAvailable[0]);
			NewTopRecord(ReplaySaveSetting.All, 20000 - events);
			Assert.True(File.Exists(file));
			Assert.True(data.missionReplayIsAvailable[0]);
			NewTopRecord(ReplaySaveSetting.Off, 0);
			Assert.False(File.Exists(file));
			Assert.False(data.missionReplayIsAvailable[0]);
		}

		[Fact]
		public void AGravitationRecordReplayIsOfferedButOneOfAnotherVersionIsRefused()
		{
			GameEngine engine = Play.Start(LevelSet.Gravitation);
			Play.FinishRace(engine);
			string file = Path.Combine(TestGame.dataFolder, "RaceGravitation1.rpl");
			Assert.True(TestGame.Data.raceGravitationReplayIsAvailable[0]);
			Assert.True(TestGame.Data.LoadReplayTempData(file));
			ReplayManager.Replay replay = GameData.replayTempData;
			engine.QuitToFrontEnd();
			Driver.Frames(2);
			Assert.Contains("text viewReplayPixelText: † View Replay", Driver.Screen());

			foreach (int version in new[] { ReplayManager.replayVersion + 1, ReplayManager.replayVersion - 1, 0 })
			{
				replay.replayVersion = version;
				ReplayManager.SaveReplay(file, replay);
				Assert.False(TestGame.Data.LoadReplayTempData(file));
			}
			GameData.replayTempDataJustUpdated = false;
			ClickViewReplay();	// tries to load it, and stays
			Assert.True(GameData.replayTempDataJustUpdated);
			Driver.Frames(2);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.False(TestGame.Data.playReplayOnGameEngineLoad);
		}
	}
}