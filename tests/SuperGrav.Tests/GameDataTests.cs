using Xunit;

namespace SuperGrav.Tests
{
	public class GameDataTests
	{
		static MissionRecord Mission(int score, string names)
		{
			return new MissionRecord { score = score, stars = 1, numPlayers = 1, gamerTags = names };
		}

		static RaceRecord Race(int time, string name)
		{
			return new RaceRecord { raceTime = time, gamerTag = name, numPlayers = 1, gamerTags = name };
		}

		[Fact]
		public void MissionRecordsRankByHighestScore()
		{
			TestGame.Start();
			GameData data = TestGame.Data;
			data.oneRecordEntryPerGamerTag = false;
			Assert.Equal(0, data.PostMissionRecord(LevelSet.Mission, 2, Mission(500, "ANN")));
			Assert.Equal(0, data.PostMissionRecord(LevelSet.Mission, 2, Mission(900, "BOB")));
			Assert.Equal(2, data.PostMissionRecord(LevelSet.Mission, 2, Mission(100, "CAT")));
			// an equal score ranks below the one already there
			Assert.Equal(2, data.PostMissionRecord(LevelSet.Mission, 2, Mission(500, "DAN")));
			Assert.Equal(-1, data.PostMissionRecord(LevelSet.Race, 2, Mission(5000, "EVE")));
			Assert.Equal("BOB", data.GetMissionRecord(LevelSet.Mission, 2, 0).gamerTags);
			Assert.Equal("ANN", data.GetMissionRecord(LevelSet.Mission, 2, 1).gamerTags);
			Assert.Equal("DAN", data.GetMissionRecord(LevelSet.Mission, 2, 2).gamerTags);
			Assert.Equal("CAT", data.GetMissionRecord(LevelSet.Mission, 2, 3).gamerTags);
		}

		[Fact]
		public void RaceRecordsRankByLowestTimeAndKeepOneEntryPerName()
		{
			TestGame.Start();
			GameData data = TestGame.Data;
			data.oneRecordEntryPerGamerTag = true;
			Assert.Equal(0, data.PostRaceRecord(LevelSet.Gravitation, 4, Race(3000, "ANN")));
			Assert.Equal(0, data.PostRaceRecord(LevelSet.Gravitation, 4, Race(2000, "BOB")));
			// a slower time of a name already in the table is not posted; a faster one replaces it
			Assert.Equal(-1, data.PostRaceRecord(LevelSet.Gravitation, 4, Race(3500, "ANN")));
			Assert.Equal(0, data.PostRaceRecord(LevelSet.Gravitation, 4, Race(1000, "ANN")));
			Assert.Equal("ANN", data.GetRaceRecord(LevelSet.Gravitation, 4, 0).gamerTag);
			Assert.Equal("BOB", data.GetRaceRecord(LevelSet.Gravitation, 4, 1).gamerTag);
			Assert.NotEqual("ANN", data.GetRaceRecord(LevelSet.Gravitation, 4, 2).gamerTag);
			// the Race table is another table
			Assert.NotEqual("ANN", data.GetRaceRecord(LevelSet.Race, 4, 0).gamerTag);
		}

		[Fact]
		public void ClearingAllRecordsButTheTopOnesClearsTheOthersOfEveryLevel()
		{
			TestGame.Start();
			GameData data = TestGame.Data;
			data.oneRecordEntryPerGamerTag = false;
			data.PostMissionRecord(LevelSet.Mission, 0, Mission(900, "ANN"));
			data.PostMissionRecord(LevelSet.Mission, 0, Mission(500, "BOB"));
			foreach (LevelSet set in new[] { LevelSet.Race, LevelSet.Gravitation })
			{
				data.PostRaceRecord(set, 0, Race(1000, "ANN"));
				data.PostRaceRecord(set, 0, Race(2000, "BOB"));
			}
			data.ClearAllMissionRecords(true, false);
			data.ClearAllRaceRecords(true, false);
			Assert.Equal("ANN", data.GetMissionRecord(LevelSet.Mission, 0, 0).gamerTags);
			Assert.Null(data.GetMissionRecord(LevelSet.Mission, 0, 1).gamerTags);
			foreach (LevelSet set in new[] { LevelSet.Race, LevelSet.Gravitation })
			{
				Assert.Equal("ANN", data.GetRaceRecord(set, 0, 0).gamerTag);
				Assert.Null(data.GetRaceRecord(set, 0, 1).gamerTag);
			}
		}

		[Fact]
		public void DemoVersionLocksAllButTheFirstLevelsOfEachSet()
		{
			TestGame.Start();
			GameData data = TestGame.Data;
			Assert.False(data.unlockedFullGame);
			Assert.False(data.LevelIsLockedForDemoVersion(LevelSet.Mission, 4));
			Assert.True(data.LevelIsLockedForDemoVersion(LevelSet.Mission, 5));
			Assert.False(data.LevelIsLockedForDemoVersion(LevelSet.Race, 1));
			Assert.True(data.LevelIsLockedForDemoVersion(LevelSet.Race, 2));
			Assert.True(data.LevelIsLockedForDemoVersion(LevelSet.Dogfight, 1));
			Assert.True(data.LevelIsLockedForDemoVersion(LevelSet.Gravitation, 9));
		}
	}
}
