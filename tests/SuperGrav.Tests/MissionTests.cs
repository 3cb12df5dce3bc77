// Mission (1 player and co-op) and Mission VS: crates to base, stars, lives, results and where Continue goes.
// The placeholder cave: pads (bases) 1-4 on the floor at x 40, 104, 336, 408 (top row 23; a ship landed on one
// stands at y 22), floor top row 19, crate 1 on the floor at x 150 (for base 2), crates 2-4 on the island.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class MissionTests
	{
		const int Pad = 23, Floor = 19;

		static GameEngine Level(GameMode mode, int players, int index = 0)
		{
			TestGame.Start();
			TestGame.Data.gameSetupFrontEnd.gameMode = mode;
			TestGame.Data.gameSetupFrontEnd.numPlayers = players;
			TestGame.Data.LoadGameLevel(LevelSet.Mission, index);
			Driver.Frames(2);
			return Object.FindObjectOfType<GameEngine>();
		}

		static Ship ShipOf(GameEngine engine, int player)
		{
			return engine.shipManager.shipArray[player];
		}

		// Puts the ship upright a pixel above the ground whose top row is groundTop and lets gravity land it.
		static void Land(Ship ship, int x, int groundTop)
		{
			ship.x = x; ship.y = groundTop; ship.px = x << 12; ship.py = groundTop << 12;
			ship.vx = 0; ship.vy = 0; ship.angle = 0; ship.landed = false;
			for (int i = 0; i < 40 && !ship.landed; i++)
			{
				Driver.Frames(1);
			}
			Assert.True(ship.landed);
			Assert.Equal(groundTop - 1, ship.y);
		}

		// Lands by the first crate (floor, x 150), waits for it to come aboard, then lands on its base (pad 2).
		static void FetchFirstCrate(GameEngine engine, Ship ship)
		{
			Land(ship, 145, Floor);
			Driver.Frames(10);
			Land(ship, 112, Pad);
			Driver.Frames(30);
		}

		static void WaitForResults(GameEngine engine)
		{
			Assert.Equal(GameState.GameOver, engine.gameState);
			Driver.Frames(engine.frameForPostGameOverDelay - engine.frame + 1);
		}

		static int Score(int player)
		{
			return GameData.players[player].levelScore;
		}

		[Fact]
		public void OnePlayerMissionIsFlownFromTheFrontEndToTheNextMission()
		{
			TestGame.ToMainMenu();
			for (int i = 0; i < 5; i++)	// Start Game, 1 Player, OK, Mission, Start Game
			{
				Driver.Key("Return");
				Driver.Frames(5);
			}
			Driver.Frames(20);
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			GameEngine engine = Object.FindObjectOfType<GameEngine>();
			Ship ship = ShipOf(engine, 0);
			Assert.Equal(Player.Index.Player2, ship.onBase);

			// hop right to the crate beside the start pad
			Driver.Key("I", 15);
			Driver.Key("D", 8);
			Driver.Key("I", 20);
			Driver.Key("A", 8);
			Driver.Frames(250);
			Assert.True(ship.landed);
			Assert.Equal(9, Score(0));
			Assert.Contains("CrateIcon0", Driver.Screen());

			// and back onto the pad, which is the crate's base
			Driver.Key("I", 15);
			Driver.Key("A", 8);
			Driver.Key("I", 20);
			Driver.Key("D", 8);
			Driver.Frames(240);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.Equal(9 + 241, Score(0));
			Assert.Equal(1, engine.currentMissionRecord.stars);	// the enemies and fixed pods are still there
			WaitForResults(engine);
			string screen = Driver.Screen();
			Assert.Contains("ship P1 Player 1: at ", screen);
			foreach (string shown in new[] { "StarCompleted", "MissionComplete", "ReplayText", "RestartText", "Next", "score scoreOSD: " + engine.currentMissionRecord.score })
				Assert.Contains(shown, screen);
			Assert.DoesNotContain("StarCleared", screen);

			Driver.Key("Return");
			Driver.Frames(3);
			Assert.Equal("Mission2", EngineLoop.currentSceneName);
			Assert.Equal(1, TestGame.Data.currentRunningMissionRecord.numLevelsCompleted);
		}

		[Fact]
		public void MissionVersusPlacesThePlayersByScore()
		{
			GameEngine engine = Level(GameMode.MissionVersus, 2);
			Assert.Equal(6, engine.gameSetup.numCrates);
			for (int i = 1; i < 6; i++)
			{
				engine.crateManager.crateArray[i].returnedToBase = true;
			}
			FetchFirstCrate(engine, ShipOf(engine, 1));
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.Equal((0, 250), (Score(0), Score(1)));
			WaitForResults(engine);
			string screen = Driver.Screen();
			Assert.Contains("score 0, landed, result Second", screen);
			Assert.Contains("score 250, landed, result First", screen);
			Assert.Contains("GameResultBig0", screen);
			Assert.DoesNotContain("MissionComplete", screen);

			Driver.Key("Return");
			Driver.Frames(3);
			Assert.Equal("Mission2", EngineLoop.currentSceneName);

			// the next level, ended with no crate carried: a tie
			engine = Object.FindObjectOfType<GameEngine>();
			foreach (Crate crate in engine.crateManager.crateArray)
			{
				crate.returnedToBase = true;
			}
			Driver.Frames(2);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.Equal(GameResult.JointFirst, GameData.players[0].gameResult);
			Assert.Equal(GameResult.JointFirst, GameData.players[1].gameResult);
		}

		[Fact]
		public void ShipsLandOnBasesAndRespawnOnTheLastOne()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 1);
			Ship ship = ShipOf(engine, 0);
			Land(ship, 48, Pad);
			Assert.Equal(Player.Index.Player1, ship.onBase);
			Land(ship, 180, Floor);
			Assert.Equal(Player.Index.Invalid, ship.onBase);
			Assert.Equal(Player.Index.Player1, ship.lastBaseLandedOn);

			ship.Explode();
			Driver.Frames(240);
			Assert.True(ship.alive && ship.landed);
			Assert.Equal((48, 22), (ship.x, ship.y));
			Assert.Equal(Player.Index.Player1, ship.onBase);
			Assert.Equal(5, ship.lives);
			Assert.True(ship.lifeWasLost);
			Assert.Equal(GameState.GameOn, engine.gameState);
		}

		[Fact]
		public void CratesArePickedUpOnceForPointsHeldThreeAtATimeAndDeliveredToTheirBase()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 1, 3);
			Assert.Equal(4, engine.gameSetup.numCrates);
			Ship ship = ShipOf(engine, 0);
			Crate first = engine.crateManager.crateArray[0];

			Land(ship, 145, Floor);
			Driver.Frames(10);
			Assert.Equal(CrateState.Collected, first.crateState);
			Assert.Equal(0, ship.cargoHold[0]);
			Assert.Equal(9, Score(0));

			// lost with the ship: back where it was, and no points for picking it up again
			ship.Explode();
			Assert.Equal(CrateState.AwaitingCollection, first.crateState);
			Assert.Equal((150, 20), (first.x, first.y));
			Driver.Frames(240);
			Land(ship, 145, Floor);
			Driver.Frames(10);
			Assert.Equal(CrateState.Collected, first.crateState);
			Assert.Equal(9, Score(0));

			// the wrong base takes nothing
			Land(ship, 48, Pad);
			Driver.Frames(20);
			Assert.Equal(0, ship.cargoHold[0]);
			Assert.Equal(9, Score(0));

			// with the hold full (three island crates aboard) the first crate is left where it is
			ship.cargoHold[0] = -1;
			first.Drop();
			for (int i = 1; i < 4; i++)
			{
				Crate crate = engine.crateManager.crateArray[i];
				ship.CollectCrate(crate);
				crate.crateState = CrateState.Collected;
			}
			Land(ship, 145, Floor);
			Driver.Frames(10);
			Assert.Equal(CrateState.AwaitingCollection, first.crateState);
			Assert.Equal(new[] { 1, 2, 3 }, ship.cargoHold);
			Assert.Equal(9, Score(0));

			// island crate 2 goes to base 1 (pad 1)
			Land(ship, 48, Pad);
			Assert.Equal(CrateState.ReturningToBase, engine.crateManager.crateArray[1].crateState);
			Driver.Frames(30);
			Assert.False(engine.crateManager.crateArray[1].gameObject.activeSelf);
			Assert.True(engine.crateManager.crateArray[1].returnedToBase);
			Assert.Equal(new[] { -1, 2, 3 }, ship.cargoHold);
			Assert.Equal(1, ship.numCratesReturnedToBase);
			Assert.Equal(9 + 241, Score(0));
			Assert.False(engine.crateManager.allCratesReturnedToBase);
			Assert.Equal(GameState.GameOn, engine.gameState);
		}

		[Fact]
		public void StarsNeedAllCratesThenNoEnemiesOrFixedPodsThenNoLifeLost()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 1);
			Ship ship = ShipOf(engine, 0);
			FetchFirstCrate(engine, ship);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.Equal(1, engine.currentMissionRecord.stars);
			int oneStarScore = engine.currentMissionRecord.score;
			Assert.InRange(oneStarScore - 250 - 1000, 1, 2 * 7200);	// and an early finish bonus

			int[] stars = new int[2];
			for (int run = 0; run < 2; run++)
			{
				engine.RestartGame();
				Driver.Frames(1);
				Assert.Equal(GameState.GameOn, engine.gameState);
				Assert.Equal(0, Score(0));
				foreach (Enemy enemy in engine.enemyManager.enemies)
				{
					enemy.alive = false;
				}
				foreach (Pod pod in engine.podManager.podArray)
				{
					pod.Deactivate();
				}
				ship.lifeWasLost = run == 1;
				FetchFirstCrate(engine, ship);
				Assert.Equal(GameState.GameOver, engine.gameState);
				stars[run] = engine.currentMissionRecord.stars;
			}
			Assert.Equal(new[] { 3, 2 }, stars);
		}

		[Fact]
		public void OutOfLivesIsMissionGameOverAndContinueGoesToTheTitleScreen()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 1);
			Ship ship = ShipOf(engine, 0);
			ship.lives = 1;
			ship.Explode();
			Driver.Frames(220);
			Assert.Equal(0, ship.lives);
			WaitForResults(engine);
			Assert.Equal(0, engine.currentMissionRecord.stars);
			string screen = Driver.Screen();
			Assert.Contains("MissionGameOver", screen);
			Assert.Contains(", Menu,", screen);
			Driver.Key("Return");
			Driver.Frames(3);
			Assert.Equal("TitleScreen", EngineLoop.currentSceneName);
		}

		[Fact]
		public void ACoopShipOnABaseGivesALifeToAShipOutOfLives()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 2);
			Ship p1 = ShipOf(engine, 0), p2 = ShipOf(engine, 1);
			Assert.NotEqual(Player.Index.Invalid, p1.onBase);
			p2.lives = 1;
			p2.Explode();
			Driver.Frames(220);
			Assert.Equal(5, p1.lives);
			Assert.Equal(1, p2.lives);
			Assert.True(p2.alive);

			// with one life left there is none to give: the game goes on, the one out of lives is shown how to get one
			p1.lives = 1;
			p2.lives = 1;
			p2.Explode();
			Driver.Frames(220);
			Assert.Equal((1, 0), (p1.lives, p2.lives));
			Assert.Equal(GameState.GameOn, engine.gameState);
			Assert.True(engine.cameraManager.activeGameCameras[1].playerOSD.goGiftLifeOSD.activeSelf);
		}

		[Fact]
		public void RestartAtTheResultsStartsAfreshAndContinueCarriesTheLivesToTheNextMission()
		{
			GameEngine engine = Level(GameMode.MissionCoop, 1);
			Ship ship = ShipOf(engine, 0);
			ship.lives = 3;
			FetchFirstCrate(engine, ship);
			WaitForResults(engine);
			Driver.Key("Backspace");
			Driver.Frames(1);
			Assert.Equal(GameState.GameOn, engine.gameState);
			Assert.Equal(0, Score(0));
			Crate crate = engine.crateManager.crateArray[0];
			Assert.True(crate.gameObject.activeSelf);
			Assert.Equal(CrateState.AwaitingCollection, crate.crateState);
			Assert.Equal((112, 22, 0, 6), (ship.x, ship.y, ship.numCratesReturnedToBase, ship.lives));
			Assert.DoesNotContain("MissionComplete", Driver.Screen());

			ship.lives = 3;
			ship.tripleShot = true;
			FetchFirstCrate(engine, ship);
			WaitForResults(engine);
			Driver.Key("Return");
			Driver.Frames(3);
			Assert.Equal("Mission2", EngineLoop.currentSceneName);
			ship = ShipOf(Object.FindObjectOfType<GameEngine>(), 0);
			Assert.Equal(3, ship.lives);
			Assert.True(ship.tripleShot);
		}

		[Fact]
		public void AfterTheLastDemoMissionContinueReturnsToTheFrontEndWithTheNextOneSelected()
		{
			TestGame.ToMainMenu();
			TestGame.Data.PostMissionRecord(LevelSet.Mission, 3, new MissionRecord { score = 1, stars = 1, numPlayers = 1, gamerTags = "Player 1" });
			for (int i = 0; i < 4; i++)	// Start Game, 1 Player, OK, Mission
			{
				Driver.Key("Return");
				Driver.Frames(5);
			}
			for (int i = 0; i < 4; i++)
			{
				Driver.Key("RightArrow");
			}
			Assert.Contains("[Mission 5]", Driver.Screen());
			Driver.Key("Return");
			Driver.Frames(5);
			Assert.Equal("Mission5", EngineLoop.currentSceneName);

			GameEngine engine = Object.FindObjectOfType<GameEngine>();
			foreach (Crate crate in engine.crateManager.crateArray)
			{
				crate.returnedToBase = true;
			}
			Driver.Frames(2);
			WaitForResults(engine);
			Assert.Equal(1, engine.currentMissionRecord.stars);
			Driver.Key("Return");
			Driver.Frames(5);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.Equal(5, TestGame.Data.gameSetupFrontEnd.levelIndex);
			string screen = Driver.Screen();
			Assert.Contains("[Mission 6]", screen);
			Assert.Contains("> [Buy Full Game]", screen);
		}
	}
}
