// Dogfight (lives, the last ship standing wins) and Pod Hunter (the first to collect the pod count wins), played to
// the results screen and on. The placeholder cave: floor top row 19, rock island x 192-320, y 128-195; ships start
// above the pad places at x 48, 112, 344, 416 (no pads in these modes); fixed pods at (140, 90) extra life,
// (420, 100) triple shot, (60, 240) reverse gravity, and one random pod.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class DogfightAndPodHunterTests
	{
		static GameEngine Engine { get { return Object.FindObjectOfType<GameEngine>(); } }

		// Into the island's rock: the ship blows up there on the next frame.
		static void Crash(Ship ship, int x)
		{
			RaceTests.Fly(ship, x, 150, 0, 0, 0);
		}

		// After an explosion (its frames, then 3 seconds) the ship loses a life and respawns, if it has one left.
		static void WaitOutExplosion()
		{
			Driver.Frames(2 * 16 + 180 + 2);
		}

		static void Collect(Ship ship, Pod pod)
		{
			RaceTests.Fly(ship, pod.x - 3, pod.y - 3, 0, 0, 1);
		}

		static int ToCollect(GameEngine engine, int player)
		{
			return engine.shipManager.shipArray[player].numPodsStillToCollect;
		}

		[Fact]
		public void TwoPlayerDogfightWithAGamepadAndTheKeyboardIsWonByTheLastShipStanding()
		{
			TestGame.ToMainMenu();
			Driver.Pads(1);	// player 1 on the gamepad, player 2 on the keyboard
			Driver.Frames(61);
			// Start Game, 2 Player, OK on the gamepad (A) and the keyboard, Dogfight, Dogfight Maps, Lives 2, Next,
			// then Enemies and Pods off and Start Game
			foreach (string key in new[] { "Return", "DownArrow", "Return", "Joystick1Button0", "Return", "DownArrow", "DownArrow", "DownArrow", "Return", "DownArrow", "DownArrow", "Return",
				"UpArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "DownArrow", "Return", "DownArrow", "Return", "DownArrow", "DownArrow", "Return", "UpArrow", "UpArrow", "UpArrow", "Return" })
			{
				Driver.Key(key);
				Driver.Frames(3);
			}
			Assert.Equal("Dogfight1", EngineLoop.currentSceneName);
			GameEngine engine = Engine;
			Assert.Equal(2, engine.gameSetup.numLives);
			Assert.True(engine.gameSetup.weaponsOn);
			Ship p1 = engine.shipManager.shipArray[0], p2 = engine.shipManager.shipArray[1];
			Driver.Frames(60);	// down from their start places onto the floor
			Assert.True(p1.landed && p2.landed);

			Input.SetKey(KeyCode.Joystick1Button0, true);	// both take off: A on the gamepad, I on the keyboard
			Input.SetKey(KeyCode.I, true);
			Driver.Frames(15);
			Input.SetKey(KeyCode.Joystick1Button0, false);
			Input.SetKey(KeyCode.I, false);
			Assert.False(p1.landed || p2.landed);
			Assert.True(p1.y > 18 && p2.y > 18);

			for (int shot = 1; shot <= 2; shot++)	// player 1 faces player 2 and fires (B)
			{
				p1.angle = 9;
				RaceTests.Fly(p1, 100, 100, 0, 0, 0);
				RaceTests.Fly(p2, 150, 100, 0, 0, 0);
				Driver.Key(KeyCode.Joystick1Button1);
				for (int i = 0; i < 40 && p2.alive; i++)
				{
					Driver.Frames(1);
				}
				Assert.False(p2.alive);
				RaceTests.Land(p1, 60);
				WaitOutExplosion();
				Assert.Equal(2 - shot, p2.lives);
				Assert.Equal(shot == 1, p2.alive);	// respawned at its start while it had a life left
				Assert.Equal(shot == 1 ? p2.startX : 150, p2.x);
				Driver.Frames(p2.respawnInvulnerability);
			}
			Assert.Equal(GameResult.Second, GameData.players[1].gameResult);
			Assert.Equal(GameResult.First, GameData.players[0].gameResult);
			RaceTests.WaitForResults(engine);
			string screen = Driver.Screen();
			Assert.Contains("result First", screen);
			Assert.Contains("XboxA", screen);	// the results buttons show the gamepad's glyphs

			Driver.Key(KeyCode.Joystick1Button0);	// Continue: Dogfight 2 is locked in the demo
			Driver.Frames(3);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.Contains("[Dogfight 2]", Driver.Screen());
		}

		[Fact]
		public void DogfightPlacesTheShipsInTheOrderTheyAreEliminated()
		{
			GameEngine engine = RaceTests.Level(GameMode.Dogfight, LevelSet.Race, 0, 4);
			Ship[] ships = engine.shipManager.shipArray;
			Crash(ships[3], 200);
			Driver.Frames(5);
			Crash(ships[0], 220);	// two at once share a place
			Crash(ships[2], 260);
			Driver.Frames(1);
			Assert.False(ships[0].alive || ships[2].alive || ships[3].alive);
			for (int i = 0; i < 250 && GameData.players[3].gameResult == GameResult.NotYetSet; i++)
			{
				Driver.Frames(1);
			}
			Assert.Equal(GameResult.Fourth, GameData.players[3].gameResult);
			Assert.Equal(GameResult.NotYetSet, GameData.players[0].gameResult);
			Driver.Frames(5);
			Assert.Equal(GameResult.JointSecond, GameData.players[0].gameResult);
			Assert.Equal(GameResult.JointSecond, GameData.players[2].gameResult);
			Assert.Equal(GameResult.First, GameData.players[1].gameResult);	// the last ship standing
			Assert.True(ships[1].alive);
			RaceTests.WaitForResults(engine);
			Assert.Contains("result JointSecond", Driver.Screen());
		}

		[Fact]
		public void PodHunterIsWonByTheFirstToCollectThePodCountAndRestartsAfresh()
		{
			GameEngine engine = RaceTests.Level(GameMode.PodHunter, LevelSet.Mission, 0, 2, pods: 2);
			PodManager pods = engine.podManager;
			Ship p1 = engine.shipManager.shipArray[0], p2 = engine.shipManager.shipArray[1];
			Assert.Equal(2, ToCollect(engine, 0));
			Collect(p2, pods.podArray[0]);
			Assert.Equal(1, ToCollect(engine, 1));
			Assert.Equal(PodState.Inactive, pods.podArray[0].podState);
			Collect(p1, pods.podArray[1]);
			Assert.Equal(1, ToCollect(engine, 0));
			Assert.Equal(GameResult.NotYetSet, GameData.players[0].gameResult);

			// the random pod comes into play at a clear place, within a second in this mode
			Pod random = pods.randomPod;
			for (int i = 0; i < 70 && random.podState != PodState.Active; i++)
			{
				Driver.Frames(1);
			}
			Assert.Equal(PodState.Active, random.podState);
			Assert.False(engine.map.HitTest(random));
			Collect(p2, random);
			Assert.Equal(0, ToCollect(engine, 1));
			Assert.Equal(GameResult.First, GameData.players[1].gameResult);
			Assert.Equal(GameResult.Second, GameData.players[0].gameResult);
			RaceTests.Land(p1, 60);
			RaceTests.Land(p2, 140);
			RaceTests.WaitForResults(engine);
			Assert.Contains("result First", Driver.Screen());

			Driver.Key("Backspace");	// Restart
			Driver.Frames(2);
			Assert.Equal(GameState.GameOn, engine.gameState);
			Assert.Equal(GameResult.NotYetSet, GameData.players[1].gameResult);
			Assert.Equal(2, ToCollect(engine, 1));
			Assert.Equal(PodState.Active, pods.podArray[0].podState);
			Assert.Equal(PodState.Inactive, random.podState);
		}

		[Fact]
		public void PodsFollowTheModeAndANegativePodFliesIntoTheShipItHurts()
		{
			GameEngine engine = RaceTests.Level(GameMode.Dogfight, LevelSet.Dogfight, 0, 2);
			foreach (Pod pod in engine.podManager.podArray)
			{
				Assert.False(pod.gameObject.activeSelf);	// pods off
			}

			engine = RaceTests.Level(GameMode.PodHunter, LevelSet.Dogfight, 0, 2, pods: 3);	// pods off, but hunted
			Pod reverseGravity = engine.podManager.podArray[2];
			Assert.True(reverseGravity.gameObject.activeSelf);
			Assert.Equal(PodType.ReverseGravity, reverseGravity.podType);
			Assert.Contains("pod ReverseGravity", Driver.Screen());
			reverseGravity.negativeWillApplyToSelf = false;
			Ship p1 = engine.shipManager.shipArray[0], p2 = engine.shipManager.shipArray[1];
			Collect(p1, reverseGravity);
			Assert.Equal(2, ToCollect(engine, 0));
			Assert.Equal(PodState.Inactive, reverseGravity.podState);
			Assert.True(p2.reverseGravity);
			Assert.False(p1.reverseGravity);
			Assert.NotNull(reverseGravity.spriteRenderer.sprite);	// still shown, flying to player 2
			for (int i = 0; i < 120 && reverseGravity.spriteRenderer.sprite != null; i++)
			{
				Driver.Frames(1);
			}
			Assert.Null(reverseGravity.spriteRenderer.sprite);
			Assert.Equal(p2.x + 3, reverseGravity.x);
			Assert.Equal(p2.y + 3, reverseGravity.y);
		}
	}
}
