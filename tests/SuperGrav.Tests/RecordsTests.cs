// Local records: a finished Mission posts its mission record (and the running record of missions played in a row),
// a 3-lap Race its race times; they are saved to Records.dat, loaded at the next start and shown on the results
// screen and in the level menu.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	// Playing levels to their end fast, for the records and record replay tests.
	public static class Play
	{
		public static void Keys(params string[] keys)
		{
			foreach (string key in keys)
			{
				Driver.Key(key);
			}
			Driver.Frames(2);
		}

		public static GameEngine Engine { get { return Object.FindObjectOfType<GameEngine>(); } }

		// A fresh game (or, given the folder, the game started again with the same data) at one player's level
		// menu for the first level of the Mission, Race or Gravitation maps.
		public static void ToLevelMenu(LevelSet levelSet, string folder = null)
		{
			TestGame.Start("FrontEnd", folder);
			Driver.Frames(2);
			Keys("Return", "Return", "Return");	// Start Game, 1 Player, player set up
			if (levelSet == LevelSet.Mission)
			{
				Keys("Return");
			}
			else if (levelSet == LevelSet.Race)
			{
				Keys("DownArrow", "Return", "Return");			// Race, Race Maps
			}
			else
			{
				Keys("DownArrow", "Return", "DownArrow", "Return");	// Race, Gravitation Maps
			}
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
		}

		public static GameEngine Start(LevelSet levelSet, string folder = null)
		{
			ToLevelMenu(levelSet, folder);
			return StartFromLevelMenu(levelSet);
		}

		public static GameEngine StartFromLevelMenu(LevelSet levelSet, bool oneLap = false)
		{
			if (oneLap)
			{
				Keys("UpArrow", "UpArrow", "LeftArrow", "DownArrow");	// Laps: 1 (no leaderboard then)
				Assert.Equal(1, TestGame.Data.gameSetupFrontEnd.numLapsInRace);
			}
			if (levelSet != LevelSet.Mission)
			{
				Keys("Return");	// Next: the game options
			}
			Keys("Return");		// Start Game
			Driver.Frames(1);
			Assert.Equal(GameData.levelSetLevelPrefix[(int)levelSet] + (TestGame.Data.gameSetupFrontEnd.levelIndex + 1), EngineLoop.currentSceneName);
			return Engine;
		}

		// The mission's crates are all delivered while the ship sits on its base: the mission is won.
		public static void FinishMission(GameEngine engine)
		{
			foreach (Crate crate in engine.crateManager.crateArray)
			{
				crate.returnedToBase = true;
			}
			Driver.Frames(2);
			Assert.Equal(GameState.GameOver, engine.gameState);
		}

		// The race starts without its countdown and the ship takes off; it is moved across each gate in turn for
		// the laps (waiting before the last), then set down where it started, to land.
		public static void FinishRace(GameEngine engine, int framesBeforeTheLastGate = 0, bool land = true)
		{
			Ship ship = engine.shipManager.shipArray[0];
			engine.StartRace();
			Driver.Key("I", 10);
			int numGates = engine.map.gates.Length;
			for (int gate = 0; gate < numGates * engine.gameSetup.numLapsInRace; gate++)
			{
				if (gate == numGates * engine.gameSetup.numLapsInRace - 1)
				{
					Driver.Frames(framesBeforeTheLastGate);
				}
				// from 2 pixels before the middle of the gate line, 4 pixels a frame across it
				Vector3 left = engine.map.gates[gate % numGates].srPostLeft.transform.position;
				Vector3 right = engine.map.gates[gate % numGates].srPostRight.transform.position;
				Vector3 across = new Vector3(left.y - right.y, right.x - left.x, 0);
				across = across / (float)System.Math.Sqrt(across.x * across.x + across.y * across.y);
				Vector3 from = (left + right) / 2 - new Vector3(3.5f, 3.5f, 0) - across * 2;
				ship.px = (int)(from.x * 4096);
				ship.py = (int)(from.y * 4096);
				ship.vx = (int)(across.x * 4 * 4096);
				ship.vy = (int)(across.y * 4 * 4096);
				Driver.Frames(1);
			}
			Assert.True(ship.HasFinished());
			if (land)
			{
				ship.px = ship.startX << 12;
				ship.py = (ship.startY + 1) << 12;
				ship.vx = ship.vy = 0;
				Driver.Frames(10);
				Assert.Equal(GameState.GameOver, engine.gameState);
			}
		}
	}

	public class RecordsTests
	{
		[Fact]
		public void AFinishedMissionPostsItsRecordShownOnTheResultsAndAtTheNextStart()
		{
			GameEngine engine = Play.Start(LevelSet.Mission);
			Play.FinishMission(engine);
			Driver.Frames(181);	// the results, with the leaderboard reloaded
			MissionRecord record = TestGame.Data.GetMissionRecord(LevelSet.Mission, 0);
			Assert.Equal(engine.currentMissionRecord.score, record.score);
			Assert.True(record.score > 1000);
			Assert.Equal(1, record.stars);
			Assert.Equal("Player 1", record.gamerTags);
			Assert.True(engine.currentMissionRecordIsNewRecord);
			string screen = Driver.Screen();
			Assert.Contains("text headerPixelText: Local | Mission 1", screen);
			Assert.Contains("text gamerTagsPixelText: Player 1", screen);
			Assert.Contains("score overallScoreOSD: " + record.score, screen);

			// quit and start again: the record was saved and is loaded, shown in the level menu, and counts overall
			Application.Quit();
			Play.ToLevelMenu(LevelSet.Mission, TestGame.dataFolder);
			Assert.Equal(record, TestGame.Data.GetMissionRecord(LevelSet.Mission, 0));
			screen = Driver.Screen();
			Assert.Contains("score scoreOSD: " + record.score, screen);
			Assert.Contains("text gamerTagsPixelText: Player 1", screen);
			OverallMissionRecord overall = TestGame.Data.GetOverallMissionRecord();
			Assert.Equal(record.score, overall.score);
			Assert.Equal(1, overall.numLevelsCompleted);
			Assert.Equal(0, overall.stars);	// stars only once every mission has them
		}

		[Fact]
		public void AtGameOverTheHighestScoresRankFirstWithOneEntryPerNameWhenChosen()
		{
			GameEngine engine = Play.Start(LevelSet.Mission);
			GameData data = TestGame.Data;
			engine.RestartGame();	// every game below finishes on the same frame
			bool[] newTopRecords = new bool[5];
			int game = 0;
			foreach ((string name, int points, bool oneEntryPerName) in new[] { ("ANN", 500, true), ("BOB", 100, true), ("ANN", 300, true), ("BOB", 900, true), ("ANN", 200, false) })
			{
				data.oneRecordEntryPerGamerTag = oneEntryPerName;
				GameData.players[0].gamerTag = name;
				engine.AwardPoints(Player.Index.Player1, points);
				Play.FinishMission(engine);
				newTopRecords[game++] = engine.currentMissionRecordIsNewRecord;
				engine.RestartGame();	// Backspace on the results screen
			}
			// ANN's 300 did not beat her 500; BOB's 900 replaced his 100; with the option off ANN's 200 is kept too
			Assert.Equal(new[] { true, false, false, true, false }, newTopRecords);
			MissionRecord[] table = new MissionRecord[4];
			for (int rank = 0; rank < table.Length; rank++)
			{
				table[rank] = data.GetMissionRecord(LevelSet.Mission, 0, rank);
			}
			Assert.Equal(new[] { "BOB", "ANN", "ANN", null }, System.Array.ConvertAll(table, record => record.gamerTags));
			Assert.Equal(400, table[0].score - table[1].score);
			Assert.Equal(300, table[1].score - table[2].score);
		}

		[Fact]
		public void TheRunningRecordAddsUpMissionsPlayedInARowAndIsPostedWhenTheRunEnds()
		{
			GameEngine engine = Play.Start(LevelSet.Mission);
			GameData data = TestGame.Data;
			Play.FinishMission(engine);
			int first = engine.currentMissionRecord.score;
			Driver.Frames(181);
			Play.Keys("Return");	// Next
			Assert.Equal("Mission2", EngineLoop.currentSceneName);
			engine = Play.Engine;
			Play.FinishMission(engine);
			int second = engine.currentMissionRecord.score;
			Assert.Equal(2, data.currentRunningMissionRecord.numLevelsCompleted);
			Assert.Equal(first + second, data.currentRunningMissionRecord.score);
			Assert.Equal(0, data.GetRunningMissionRecord(0).score);	// the run goes on
			data.LoadGameLevel(LevelSet.Mission, 2);			// Next again
			Driver.Frames(2);
			Play.Engine.QuitToFrontEnd();					// the pause menu's Quit ends the run
			RunningMissionRecord run = data.GetRunningMissionRecord(0);
			Assert.Equal(first + second, run.score);
			Assert.Equal(2, run.numLevelsCompleted);
			Assert.Equal(0, run.stars);	// stars only for a run through every mission
			Assert.Equal("Player 1", run.gamerTags);

			// a new run from the level menu (now at Mission 3), whose second mission fails: it ends there, posted at once
			Driver.Frames(2);
			engine = Play.StartFromLevelMenu(LevelSet.Mission);
			Play.FinishMission(engine);
			first = engine.currentMissionRecord.score;
			data.LoadGameLevel(LevelSet.Mission, 3);
			Driver.Frames(2);
			engine = Play.Engine;
			engine.shipManager.shipArray[0].lives = 0;	// the last life lost
			Driver.Frames(2);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.Equal(0, engine.currentMissionRecord.stars);
			run = data.GetRunningMissionRecord(1);
			Assert.Equal(first, run.score);
			Assert.Equal(1, run.numLevelsCompleted);
		}

		[Fact]
		public void OnlyThreeLapRacesPostTheirTimesFastestFirst()
		{
			GameEngine engine = Play.Start(LevelSet.Race);
			Play.FinishRace(engine);
			Ship ship = engine.shipManager.shipArray[0];
			GameData data = TestGame.Data;
			RaceRecord record = data.GetRaceRecord(LevelSet.Race, 0);
			Assert.Equal(ship.raceTime, record.raceTime);
			Assert.Equal("Player 1", record.gamerTag);
			Assert.True(GameData.players[0].newRaceRecord);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(TestGame.dataFolder, "Race1.rpl")));
			Assert.Equal(int.MaxValue, data.GetRaceRecord(LevelSet.Gravitation, 0).raceTime);

			// again, slower, and quit before landing: posted all the same, second
			engine.RestartGame();
			Play.FinishRace(engine, 20, false);
			engine.QuitToFrontEnd();
			Assert.Equal(record, data.GetRaceRecord(LevelSet.Race, 0));
			Assert.Equal(record.raceTime + 20, data.GetRaceRecord(LevelSet.Race, 0, 1).raceTime);

			// one lap: no record
			Driver.Frames(2);
			engine = Play.StartFromLevelMenu(LevelSet.Race, true);
			Play.FinishRace(engine);
			Assert.True(engine.shipManager.shipArray[0].raceTime < record.raceTime);
			Assert.False(GameData.players[0].newRaceRecord);
			Assert.Equal(record, data.GetRaceRecord(LevelSet.Race, 0));
			Assert.Equal(int.MaxValue, data.GetRaceRecord(LevelSet.Race, 0, 2).raceTime);
		}
	}
}
