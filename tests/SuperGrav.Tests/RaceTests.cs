// Race and time trial: the countdown, the start penalty, gates and laps, respawn at the last gate, the finishing
// order, the results screen and where Continue goes. The placeholder cave: floor top row 19, race start points on
// the floor at x 40, 88, 136, 184; four gates round the rock island (x 192-320, y 128-195), passed anticlockwise:
// 0 below it (line x 252.5), 1 right of it (line y 156.5), 2 above it (x 252.5), 3 left of it (y 156.5).
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class RaceTests
	{
		const int Floor = 19, Go = 120;

		// A level built directly from the front end's setup, with enemies and pods off unless asked for.
		internal static GameEngine Level(GameMode mode, LevelSet set, int index, int players, int laps = 1, int lives = 1, int pods = 1, bool podsOn = false)
		{
			TestGame.Start();
			GameSetup setup = TestGame.Data.gameSetupFrontEnd;
			setup.gameMode = mode;
			setup.numPlayers = players;
			setup.numLapsInRace = laps;
			setup.numLives = lives;
			setup.numPodsToCollect = pods;
			setup.enemiesSetting = EnemiesSetting.Off;
			setup.podsOn = podsOn;
			TestGame.Data.gameSetupFrontEnd = setup;
			TestGame.Data.LoadGameLevel(set, index);
			Driver.Frames(2);
			return Object.FindObjectOfType<GameEngine>();
		}

		// Puts the ship at x, y moving vx, vy pixels a frame and lets the game fly it on for the frames.
		internal static void Fly(Ship ship, int x, int y, int vx, int vy, int frames = 6)
		{
			ship.x = x; ship.y = y; ship.px = x << 12; ship.py = y << 12;
			ship.vx = vx << 12; ship.vy = vy << 12; ship.landed = false;
			Driver.Frames(frames);
		}

		// Puts the ship upright just above the floor and lets it land.
		internal static void Land(Ship ship, int x)
		{
			ship.angle = 0;
			Fly(ship, x, Floor, 0, 0, 0);
			for (int i = 0; i < 40 && !ship.landed; i++)
			{
				Driver.Frames(1);
			}
			Assert.True(ship.landed);
		}

		internal static void WaitForResults(GameEngine engine)
		{
			for (int i = 0; i < 300 && engine.gameState != GameState.GameOver; i++)
			{
				Driver.Frames(1);
			}
			Assert.Equal(GameState.GameOver, engine.gameState);
			Driver.Frames(engine.frameForPostGameOverDelay - engine.frame + 1);
		}

		// Through gate n the way the race goes.
		static readonly int[][] crossings = { new[] { 248, 60, 2, 0 }, new[] { 400, 150, 0, 2 }, new[] { 258, 240, -2, 0 }, new[] { 90, 164, 0, -2 } };

		static void Cross(Ship ship, int gate)
		{
			Fly(ship, crossings[gate][0], crossings[gate][1], crossings[gate][2], crossings[gate][3]);
		}

		static void Lap(Ship ship)
		{
			for (int gate = 0; gate < 4; gate++)
			{
				Cross(ship, gate);
			}
		}

		static void StartRace(GameEngine engine)
		{
			Driver.Frames(Go + 1 - engine.frame);
			Assert.Equal(GameState.WaitingForStart, engine.gameState);
		}

		static GameEngine Engine { get { return Object.FindObjectOfType<GameEngine>(); } }

		[Fact]
		public void OnePlayerRaceIsFlownFromTheFrontEndToTheNextRace()
		{
			TestGame.ToMainMenu();
			// Start Game, 1 Player, OK, Race, Race Maps, Race 1 (Next), then Enemies and Pods off and Start Game
			foreach (string key in new[] { "Return", "Return", "Return", "DownArrow", "Return", "Return", "Return", "DownArrow", "Return", "DownArrow", "DownArrow", "Return", "UpArrow", "UpArrow", "UpArrow", "Return" })
			{
				Driver.Key(key);
				Driver.Frames(3);
			}
			Assert.Equal("Race1", EngineLoop.currentSceneName);
			GameEngine engine = Engine;
			Assert.Equal(EnemiesSetting.Off, engine.gameSetup.enemiesSetting);
			Assert.False(engine.gameSetup.podsOn);
			Assert.Equal(3, engine.gameSetup.numLapsInRace);
			Driver.Frames(40 - engine.frame);
			Assert.Contains("state RaceCountdown3", Driver.Screen());
			Assert.Contains("TinyDigit3", Driver.Screen());
			Assert.DoesNotContain(" pod ", Driver.Screen());	// pods off: none in play
			StartRace(engine);
			Assert.Contains("Go", Driver.Screen());
			Ship ship = engine.shipManager.shipArray[0];
			Assert.Equal(0, ship.lap);
			Assert.Equal(0, engine.raceTime);

			Driver.Key("I", 10);	// take off at GO: the clock starts
			Assert.Equal(GameState.GameOn, engine.gameState);
			Assert.Equal(1, ship.lap);
			Lap(ship);
			Lap(ship);
			Assert.Equal(3, ship.lap);
			Assert.Equal(GameResult.NotYetSet, GameData.players[0].gameResult);
			Lap(ship);
			Assert.Equal(GameResult.First, GameData.players[0].gameResult);
			int time = ship.raceTime;
			Land(ship, 60);
			WaitForResults(engine);
			Assert.Equal(time, ship.raceTime);	// stopped at the line while the race clock ran on until all landed
			Assert.True(engine.raceTime > time);
			string screen = Driver.Screen();
			Assert.Contains("state GameOver", screen);
			Assert.Contains("RestartText", screen);
			Assert.Contains("Next", screen);

			Driver.Key("Return");	// Continue: the next race of the set
			Driver.Frames(2);
			Assert.Equal("Race2", EngineLoop.currentSceneName);
			engine = Engine;
			Assert.Equal(GameState.RaceCountdownBegin, engine.gameState);
			Assert.Equal(3, engine.gameSetup.numLapsInRace);
			Assert.Equal(0, engine.shipManager.shipArray[0].lap);
		}

		[Fact]
		public void ALapCountsOnlyThroughTheGatesInOrder()
		{
			GameEngine engine = Level(GameMode.Race, LevelSet.Race, 0, 1);
			StartRace(engine);
			Ship ship = engine.shipManager.shipArray[0];
			Cross(ship, 2);	// not the next gate
			Assert.Equal(1, ship.lap);
			Assert.Equal(0, ship.gateIndex);
			Cross(ship, 0);
			Assert.Equal(1, ship.gateIndex);
			Assert.Contains("NextGate1", Driver.Screen());
			Cross(ship, 0);	// again: already passed
			Cross(ship, 3);	// ahead of the next
			Assert.Equal(1, ship.gateIndex);
			Cross(ship, 1);
			Cross(ship, 2);
			Assert.Equal(3, ship.gateIndex);
			Assert.Equal(1, ship.lap);
			Assert.False(ship.HasFinished());
			Cross(ship, 3);	// the last gate ends the lap, and this one-lap race
			Assert.Equal(2, ship.lap);
			Assert.Equal(0, ship.gateIndex);
			Assert.Equal(GameResult.First, GameData.players[0].gameResult);
			Cross(ship, 0);	// a finished racer passes no more gates
			Assert.Equal(0, ship.gateIndex);
		}

		[Fact]
		public void ThrustHeldBeforeGoHoldsTheShipBackAsLongAfter()
		{
			GameEngine engine = Level(GameMode.Race, LevelSet.Race, 0, 1);
			Ship ship = engine.shipManager.shipArray[0];
			Driver.Frames(60 - engine.frame);
			Input.SetKey(KeyCode.I, true);	// thrust from the middle of the countdown, held on
			Driver.Frames(Go + 20 - engine.frame);
			int penalty = ship.startThrustDelay;
			Assert.InRange(penalty, 55, 62);
			Driver.Frames(Go + penalty - 2 - engine.frame);
			Assert.True(ship.landed);
			Assert.Equal(0, ship.lap);
			Assert.Equal(GameState.WaitingForStart, engine.gameState);
			Driver.Frames(4);
			Assert.False(ship.landed);
			Assert.Equal(1, ship.lap);
			Assert.Equal(GameState.GameOn, engine.gameState);
			Input.SetKey(KeyCode.I, false);
			Driver.Frames(1);

			Driver.Key("Backspace");	// quick restart: the countdown again, and thrust only at GO goes at once
			Assert.Equal(GameState.RaceCountdownBegin, engine.gameState);
			Assert.Equal(0, ship.lap);
			Assert.True(ship.landed);
			StartRace(engine);
			Driver.Key("I", 2);
			Assert.Equal(1, ship.lap);
			Assert.Equal(GameState.GameOn, engine.gameState);
		}

		[Fact]
		public void ACrashedRacerRespawnsAtTheLastGateItPassed()
		{
			GameEngine engine = Level(GameMode.Race, LevelSet.Gravitation, 0, 1);
			StartRace(engine);
			Ship ship = engine.shipManager.shipArray[0];
			Fly(ship, 200, 150, 0, 0, 1);	// into the island before any gate: back to the start
			Assert.False(ship.alive);
			Driver.Frames(2 * 16 + 180 + 2);
			Assert.True(ship.alive);
			Assert.Equal(88, ship.x);
			Assert.Equal(Floor - 1, ship.y);

			Cross(ship, 0);
			Cross(ship, 1);
			Fly(ship, 300, 150, 0, 0, 1);
			Assert.False(ship.alive);
			Driver.Frames(2 * 16 + 180 + 2);
			Assert.True(ship.alive);	// between the posts of gate 1, hovering until it thrusts
			Assert.Equal(404, ship.x);
			Assert.Equal(156, ship.y);
			Assert.Equal(2, ship.gateIndex);
			Assert.Equal(1, ship.lap);
			Driver.Frames(20);
			Assert.Equal(156, ship.y);
		}

		[Fact]
		public void RacersAreRankedInTheOrderTheyFinishAndTheLastRaceGoesToTheTitle()
		{
			GameEngine engine = Level(GameMode.Race, LevelSet.Gravitation, 17, 4);
			StartRace(engine);
			Ship[] ships = engine.shipManager.shipArray;
			foreach (Ship ship in ships)
			{
				ship.gateIndex = 3;	// all through gates 0-2 of the one lap, the line (gate 3) to go
			}
			Cross(ships[2], 3);
			Assert.Equal(GameResult.First, GameData.players[2].gameResult);
			Fly(ships[0], 60, 164, 0, -2, 0);	// two cross the line on the same frame
			Fly(ships[3], 120, 164, 0, -2);
			Assert.Equal(GameResult.JointSecond, GameData.players[0].gameResult);
			Assert.Equal(GameResult.JointSecond, GameData.players[3].gameResult);
			Assert.Equal(GameResult.Fourth, GameData.players[1].gameResult);	// the one left is last
			Assert.True(ships[2].raceTime < ships[0].raceTime);
			Assert.Equal(GameState.GameOn, engine.gameState);	// until every racer is down
			Land(ships[0], 60);
			Land(ships[2], 120);
			Land(ships[3], 160);
			RaceTests.WaitForResults(engine);
			Assert.Contains("result JointSecond", Driver.Screen());

			Driver.Key("Return");	// Continue after the last race of the set
			Driver.Frames(2);
			Assert.Equal("TitleScreen", EngineLoop.currentSceneName);
		}
	}
}
