// The records menus: mission, overall and running records, race records (Race and Gravitation), the local
// leaderboard and its rows, and clearing records after a confirmation.
using System.Collections.Generic;
using System.IO;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class RecordsMenuTests
	{
		static void Mission(int level, int score, string names)
		{
			TestGame.Data.PostMissionRecord(LevelSet.Mission, level, new MissionRecord { score = score, stars = 2, numPlayers = 1, gamerTags = names });
		}

		static void Race(LevelSet set, int level, int time, string name)
		{
			TestGame.Data.PostRaceRecord(set, level, new RaceRecord { raceTime = time, gamerTag = name, numPlayers = 1, gamerTags = name });
		}

		static void Running(int score, string names)
		{
			TestGame.Data.PostRunningMissionRecord(new RunningMissionRecord { score = score, stars = 1, weaponsFirstUsedOnLevel = -1, numPlayers = 1, gamerTags = names });
		}

		// The main menu with records posted (three per table, out of order) and saved.
		static GameData MainMenuWithRecords()
		{
			TestGame.ToMainMenu();
			foreach (int score in new[] { 500, 900, 100 })
			{
				Mission(0, score, "M" + score);
				Running(score * 10, "U" + score);
				Race(LevelSet.Race, 0, score * 10, "R" + score);
				Race(LevelSet.Gravitation, 1, score * 10, "G" + score);
			}
			TestGame.Data.SaveRecords();
			return TestGame.Data;
		}

		static void Keys(params string[] keys)
		{
			foreach (string key in keys)
			{
				Driver.Key(key);
			}
			Driver.Frames(2);
		}

		// The leaderboard rows as shown, top row first: "rank name".
		static List<string> Rows()
		{
			List<string> rows = new List<string>();
			foreach (LeaderboardRowOSD row in EngineLoop.FindAll<LeaderboardRowOSD>())
			{
				if (ScreenDump.Visible(row) && row.gamerTagsPixelText.text.Length > 0)
				{
					rows.Add(row.rankPixelText.text + " " + row.gamerTagsPixelText.text);
				}
			}
			return rows;
		}

		static FrontEndGUI Gui { get { return Object.FindObjectOfType<FrontEndGUI>(); } }

		[Fact]
		public void MissionRecordsShowTheOverallRunningAndLevelRecordsAndLeaderboards()
		{
			MainMenuWithRecords();
			Keys("DownArrow", "Return");		// Records: straight to the local records (no online menu on this build)
			Assert.Equal(FrontEndGUI.Menu.RecordsGameModeMenu, TestGame.CurrentMenu);
			Keys("Return");				// Mission: overall and running records
			Assert.Equal(FrontEndGUI.Menu.RecordsOverallAndRunningMissionRecordMenu, TestGame.CurrentMenu);
			string screen = Driver.Screen();
			Assert.Contains("score overallScoreOSD: 900", screen);
			Assert.Contains("score runningScoreOSD: 9000", screen);
			Assert.Contains("text gamerTagsPixelText: U900", screen);
			Assert.False(Gui.goRaceRecord.activeSelf);

			Keys("DownArrow", "Return");		// Overall Leaderboard
			Assert.Contains("Local | Mission Overall", Driver.Screen());
			Assert.Equal(new[] { " Player 1 + friends!" }, Rows());
			Keys("Return");				// Running Leaderboard, in score order
			Assert.Contains("> [Hide Leaderboard]", Driver.Screen());
			Assert.Equal(new[] { "1 U900", "2 U500", "3 U100" }, Rows());

			Keys("UpArrow", "Return");		// Missions: Mission 1's record, and its leaderboard still shown
			Assert.Equal(FrontEndGUI.Menu.RecordsMissionRecordMenu, TestGame.CurrentMenu);
			screen = Driver.Screen();
			Assert.Contains("> [Mission 1]", screen);
			Assert.Contains("Local | Mission 1", screen);
			Assert.Contains("text gamerTagsPixelText: M900", screen);
			Assert.Equal(new[] { "1 M900", "2 M500", "3 M100" }, Rows());
			Assert.Contains("score scoreOSD: 100", screen);
			Keys("RightArrow");			// Mission 2 has no records
			Assert.Empty(Rows());
			Assert.DoesNotContain("M900", Driver.Screen());

			Keys("DownArrow", "Return");		// Hide Leaderboard
			Assert.False(TestGame.Data.showLeaderboard);
			Assert.Contains("[Show Leaderboard]", Driver.Screen());
			Assert.Empty(Rows());
			Keys("Escape", "Escape");			// back at the records menu: no record shown
			Assert.Equal(FrontEndGUI.Menu.RecordsGameModeMenu, TestGame.CurrentMenu);
			Assert.False(Gui.missionStarsOSD.gameObject.activeSelf);
		}

		[Fact]
		public void RaceRecordsShowTheTopTimeAndLeaderboardOfEachSetWhateverTheLapsChosen()
		{
			MainMenuWithRecords();
			TestGame.Data.gameSetupFrontEnd.numLapsInRace = 5;	// left so by the level menu; records are 3-lap times
			Keys("DownArrow", "Return");		// Records
			Keys("DownArrow", "Return");		// Race
			Keys("Return");				// Race Maps: Race 1
			Assert.Equal(FrontEndGUI.Menu.RecordsRaceRecordMenu, TestGame.CurrentMenu);
			string screen = Driver.Screen();
			Assert.Contains("text raceRecordGamerTagPixelText: R100", screen);
			Assert.Contains("time raceRecordTimeOSD: 0:16.66", screen);
			Assert.False(Gui.missionStarsOSD.gameObject.activeSelf);

			Keys("DownArrow", "Return");		// Show Leaderboard: fastest first
			screen = Driver.Screen();
			Assert.Contains("Local | Race 1", screen);
			Assert.Contains("time timeOSD: 2:30.00", screen);
			Assert.Equal(new[] { "1 R100", "2 R500", "3 R900" }, Rows());
			Keys("Escape", "DownArrow", "Return");	// Gravitation Maps: Gravitation 1, then 2
			Keys("RightArrow");
			screen = Driver.Screen();
			Assert.Contains("[Gravitation 2]", screen);
			Assert.Contains("Local | Gravitation 2", screen);
			Assert.Contains("text raceRecordGamerTagPixelText: G100", screen);
			Assert.Equal(new[] { "1 G100", "2 G500", "3 G900" }, Rows());
			Keys("RightArrow");
			Assert.Contains("time raceRecordTimeOSD: -:--.--", Driver.Screen());
			Assert.Empty(Rows());
		}

		[Fact]
		public void ClearingALevelKeepsOrDropsItsTopRecordOnlyAfterConfirmation()
		{
			GameData data = MainMenuWithRecords();
			string replay = Path.Combine(TestGame.dataFolder, "Mission1.rpl");
			File.WriteAllText(replay, "");
			data.LoadRecords();	// replay availability
			Keys("DownArrow", "Return", "Return", "Return");	// Records, Mission, Missions: Mission 1
			Keys("DownArrow", "DownArrow", "Return");		// Clear Records: asks first
			Assert.Equal(FrontEndGUI.Menu.RecordsClearRecordConfirmationMenu, TestGame.CurrentMenu);
			Keys("Return");						// Cancel
			Assert.Equal(FrontEndGUI.Menu.RecordsMissionRecordMenu, TestGame.CurrentMenu);
			Assert.Equal("M500", data.GetMissionRecord(LevelSet.Mission, 0, 1).gamerTags);

			Keys("Return", "DownArrow", "Return");			// Clear 2-10
			Assert.Equal(FrontEndGUI.Menu.RecordsMissionRecordMenu, TestGame.CurrentMenu);
			Assert.Equal("M900", data.GetMissionRecord(LevelSet.Mission, 0, 0).gamerTags);
			Assert.Null(data.GetMissionRecord(LevelSet.Mission, 0, 1).gamerTags);
			Assert.True(File.Exists(replay));
			Assert.Contains("text gamerTagsPixelText: M900", Driver.Screen());

			Keys("DownArrow", "DownArrow", "Return", "DownArrow", "DownArrow", "Return");	// Clear Top 10
			Assert.Equal(0, data.GetMissionRecord(LevelSet.Mission, 0, 0).score);
			Assert.False(File.Exists(replay));
			Assert.False(data.missionReplayIsAvailable[0]);
			Assert.DoesNotContain("M900", Driver.Screen());
			// the other tables are untouched
			Assert.Equal("U900", data.GetRunningMissionRecord(0).gamerTags);
			Assert.Equal("R100", data.GetRaceRecord(LevelSet.Race, 0, 0).gamerTag);

			Keys("Escape", "Escape", "DownArrow", "Return", "Return");	// Race 1: Clear 2-10 there too
			Keys("DownArrow", "DownArrow", "Return", "DownArrow", "Return");
			Assert.Equal("R100", data.GetRaceRecord(LevelSet.Race, 0, 0).gamerTag);
			Assert.Null(data.GetRaceRecord(LevelSet.Race, 0, 1).gamerTag);
			Assert.Equal("G500", data.GetRaceRecord(LevelSet.Gravitation, 1, 1).gamerTag);
		}

		[Fact]
		public void ClearingTheRunningRecordsLeavesTheLevelRecords()
		{
			GameData data = MainMenuWithRecords();
			Keys("DownArrow", "Return", "Return");		// Records, Mission
			Assert.DoesNotContain("[Clear Records]", Driver.Screen());
			Keys("DownArrow", "Return", "Return");		// the Running leaderboard offers Clear Records
			Keys("DownArrow", "Return");
			Assert.Equal(FrontEndGUI.Menu.RecordsClearRunningRecordConfirmationMenu, TestGame.CurrentMenu);
			Keys("DownArrow");				// Clear 2-10
			Assert.Contains("Really clear the Running Mission's Local Records 2 to 10?", Driver.Screen());
			Keys("Return");
			Assert.Equal(FrontEndGUI.Menu.RecordsOverallAndRunningMissionRecordMenu, TestGame.CurrentMenu);
			Assert.Equal(new[] { "1 U900" }, Rows());

			Keys("DownArrow", "DownArrow", "Return", "DownArrow", "DownArrow", "Return");	// Clear Top 10
			Assert.Empty(Rows());
			Assert.Equal(0, data.GetRunningMissionRecord(0).score);
			Assert.Contains("score runningScoreOSD: 0", Driver.Screen());
			Assert.Equal("M900", data.GetMissionRecord(LevelSet.Mission, 0, 0).gamerTags);
		}

		[Fact]
		public void ClearingAllMissionOrAllRaceRecordsIsSavedAndDeletesTheirReplays()
		{
			GameData data = MainMenuWithRecords();
			File.WriteAllText(Path.Combine(TestGame.dataFolder, "Race1.rpl"), "");
			Keys("DownArrow", "Return", "DownArrow", "DownArrow", "Return");	// Records, Clear All Records
			Assert.Equal(FrontEndGUI.Menu.RecordsClearRecordsMenu, TestGame.CurrentMenu);
			Keys("DownArrow", "Return");			// Clear ALL Mission Records
			Assert.Equal(0, data.GetMissionRecord(LevelSet.Mission, 0, 0).score);
			Assert.Equal(0, data.GetRunningMissionRecord(0).score);
			Assert.Equal("R100", data.GetRaceRecord(LevelSet.Race, 0, 0).gamerTag);
			Keys("DownArrow", "Return");			// Clear ALL Race Records
			Assert.Null(data.GetRaceRecord(LevelSet.Race, 0, 0).gamerTag);
			Assert.Null(data.GetRaceRecord(LevelSet.Gravitation, 1, 0).gamerTag);
			Assert.False(File.Exists(Path.Combine(TestGame.dataFolder, "Race1.rpl")));

			// the cleared tables were saved: a restart with the same data (prefs flushed as on quit) shows none
			PlayerPrefs.Save();
			TestGame.Start("FrontEnd", TestGame.dataFolder);
			Driver.Frames(2);
			Assert.Equal(0, TestGame.Data.GetMissionRecord(LevelSet.Mission, 0, 0).score);
			Assert.Null(TestGame.Data.GetRaceRecord(LevelSet.Gravitation, 1, 0).gamerTag);
		}
	}
}
