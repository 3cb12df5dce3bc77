// The instant replay of the level just played: from the pause menu (ending where the game was paused, then play
// goes on) and from the results screen (fast-forward, skip to end, camera cycling), frame for frame the same game
// with enemies, pods, mines and crates.
using System;
using System.Collections.Generic;
using System.Text;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class ReplayTests
	{
		internal static GameEngine Level(GameMode mode, LevelSet set, int players, int lives = 3, bool mines = false)
		{
			TestGame.Start();
			GameData data = TestGame.Data;
			data.gameSetupFrontEnd.gameMode = mode;
			data.gameSetupFrontEnd.numPlayers = players;
			data.gameSetupFrontEnd.numLives = lives;
			data.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.All;
			data.gameSetupFrontEnd.podsOn = true;
			data.gameSetupFrontEnd.weaponsOn = true;
			GameData.players[0].handicapOptionPowerupMines = mines;	// player 1 starts with 10 mines
			data.LoadGameLevel(set, 0);
			Driver.Frames(2);
			return UnityEngine.Object.FindObjectOfType<GameEngine>();
		}

		// What a replay must reproduce: ships, enemies, pods, crates and the bullets in flight.
		internal static string State(GameEngine e)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Ship s in e.shipManager.activeShips) sb.Append($"S{s.x},{s.y},{s.angle},{s.alive},{s.lives} ");
			foreach (Enemy en in e.enemyManager.enemies) sb.Append($"E{en.x},{en.y},{en.alive} ");
			foreach (Pod p in e.podManager.podArray) sb.Append($"P{p.x},{p.y},{p.podState},{p.podType} ");
			foreach (Crate c in e.crateManager.crateArray) sb.Append($"C{c.x},{c.y},{c.crateState} ");
			foreach (Bullet b in EngineLoop.FindAll<Bullet>()) if (b.gameObject.activeSelf) sb.Append($"B{b.x},{b.y} ");
			return sb.ToString();
		}

		// Player 1 at the keyboard: thrust, turn, fire and drop mines at random for the frames; the state of each frame.
		internal static void Play(GameEngine e, Dictionary<int, string> states, int frames, int seed, Action hook = null)
		{
			System.Random random = new System.Random(seed);
			KeyCode[] keys = { KeyCode.I, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S };
			for (int f = 0; f < frames; f++)
			{
				if (f % 8 == 0) foreach (KeyCode key in keys) Input.SetKey(key, random.Next(key == KeyCode.I ? 2 : 3) == 0);
				hook?.Invoke();
				Driver.Frames(1);
				states[e.frame] = State(e);
			}
		}

		static void PauseMenu(params string[] keys)
		{
			Driver.Key("Escape");
			Driver.Frames(2);
			foreach (string key in keys) Driver.Key(key);
		}

		// Runs the replay until it stops (paused at its end, or back on the results screen) and checks every frame.
		static void Replay(GameEngine e, Dictionary<int, string> states, Action hook = null)
		{
			for (int f = 0; f < 3000 && e.replayManager.ReplayIsRunning(); f++)
			{
				hook?.Invoke();
				Driver.Frames(1);
				if (states.TryGetValue(e.frame, out string played)) Assert.Equal(played, State(e));
			}
			Assert.False(e.replayManager.ReplayIsRunning());
		}

		[Fact]
		public void ReplayFromThePauseMenuEndsWherePlayWasPausedAndPlayGoesOn()
		{
			GameEngine e = Level(GameMode.MissionCoop, LevelSet.Mission, 1);
			Dictionary<int, string> states = new Dictionary<int, string>();
			Play(e, states, 150, 1);
			Input.SetKey(KeyCode.I, true);
			Driver.Frames(8);
			states[e.frame] = State(e);
			PauseMenu();	// paused while thrusting
			Input.SetKey(KeyCode.I, false);
			int pausedFrame = e.frame;
			string pausedState = State(e);
			Assert.Contains("[Replay]", Driver.Screen());

			Driver.Key("DownArrow");
			Driver.Key("Return");
			Driver.Frames(2);
			Assert.True(e.replayManager.ReplayIsRunning());
			Assert.True(e.frame < 10);
			Assert.Contains("osd: KeyboardSpace, FastForwardSymbol, Replay", Driver.Screen());
			Replay(e, states);
			Assert.True(e.paused);
			Assert.Equal(pausedFrame, e.frame);
			Assert.Equal(pausedState, State(e));

			// Resume: the game goes on from there, thrust now released; a second replay retraces both parts
			Driver.Key("Return");
			Play(e, states, 100, 2);
			Assert.False(e.replayManager.ReplayIsRunning());
			Assert.True(e.frame > pausedFrame + 90);
			PauseMenu();
			pausedFrame = e.frame;
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Replay(e, states);
			Assert.Equal(pausedFrame, e.frame);
		}

		[Fact]
		public void ReplayReproducesEnemiesPodsMinesAndCrates()
		{
			GameEngine e = Level(GameMode.MissionVersus, LevelSet.Mission, 2, 3, true);
			Ship ship2 = e.shipManager.shipArray[1];
			Action moves = () =>
			{	// the same on both runs: player 2 put down on the first crate, then where the turret fires at it
				if (e.frame == 20) { ship2.px = 146 << 12; ship2.py = 18 << 12; ship2.landed = true; }
				if (e.frame == 200) { ship2.px = 430 << 12; ship2.py = 200 << 12; ship2.landed = false; }
			};
			Dictionary<int, string> states = new Dictionary<int, string>();
			Play(e, states, 900, 3, moves);

			ReplayManager.Replay played = (ReplayManager.Replay)e.replayManager.GetCopyOfCurrentReplay();
			HashSet<ReplayManager.EventType> types = new HashSet<ReplayManager.EventType>();
			for (int i = 0; i < played.numEvents; i++) types.Add(played.events[i].eventType);
			Assert.Equal((int)ReplayManager.EventType.Num, types.Count);
			Assert.NotEqual(CrateState.AwaitingCollection, e.crateManager.crateArray[0].crateState);

			PauseMenu("DownArrow", "Return");
			Replay(e, states, moves);
			Assert.True(e.paused);
		}

		[Fact]
		public void TwoMinesOfOnePlayerExplodingInOneFrameFireOnlyTheirOwnFragmentsInTheReplay()
		{
			GameEngine e = Level(GameMode.Dogfight, LevelSet.Dogfight, 2);
			string[] fragments = new string[2];
			for (int run = 0; run < 2; run++)
			{
				while (e.frame < 30) Driver.Frames(1);
				foreach (int x in new[] { 200, 300 })
				{
					Mine mine = e.weaponManager.GetFreeMineForPlayer(Player.Index.Player1);
					mine.Place(x << 12, 80 << 12);
					mine.life = 2;
				}
				Driver.Frames(4);
				fragments[run] = State(e);
				if (run == 0) PauseMenu("DownArrow", "Return");
			}
			Assert.Equal(10, fragments[0].Split('B').Length - 1);
			Assert.Equal(fragments[0], fragments[1]);
		}

		[Fact]
		public void ResultsScreenReplayFastForwardsSkipsToTheEndAndCyclesTheCameras()
		{
			GameEngine e = Level(GameMode.Dogfight, LevelSet.Dogfight, 2, 1);
			Input.SetKey(KeyCode.I, true);	// player 1 flies into the ceiling: player 2 wins
			for (int f = 0; f < 600 && e.gameState < GameState.GameOver; f++) Driver.Frames(1);
			Input.SetKey(KeyCode.I, false);
			int gameOverFrame = e.frame;
			Driver.Frames(190);
			Assert.Contains("KeyboardR, ReplayText", Driver.Screen());
			Driver.Key("R");
			Assert.True(e.replayManager.ReplayIsRunning());
			Assert.Equal(GameState.GameOn, e.gameState);

			// Tab: player 1's view, player 2's, then both again
			CameraManager cameras = e.cameraManager;
			Assert.Equal(2, cameras.activeGameCameras.Length);
			Driver.Key("Tab");
			Assert.Equal(Player.Index.Player1, Assert.Single(cameras.activeGameCameras).playerIndex);
			Driver.Key("Tab");
			Assert.Equal(Player.Index.Player2, Assert.Single(cameras.activeGameCameras).playerIndex);
			Driver.Key("Tab");
			Assert.Equal(2, cameras.activeGameCameras.Length);

			// Space: five frames a frame (from the frame after it is seen)
			int frame = e.frame;
			Driver.Key("Space", 10);
			Assert.Equal(frame + 1 + 9 * 5, e.frame);

			// Skip to End: thirty frames a frame up to the game over, then the results screen again
			PauseMenu("DownArrow", "DownArrow");
			Assert.Contains("> [Skip to End]", Driver.Screen());
			Driver.Key("Return");
			Driver.Frames(3);
			frame = e.frame;
			Driver.Frames(1);
			Assert.Equal(frame + 30, e.frame);
			for (int f = 0; f < 100 && e.replayManager.ReplayIsRunning(); f++) Driver.Frames(1);
			Assert.Equal(GameState.GameOver, e.gameState);
			Assert.False(e.replayManager.skipToEnd);
			Assert.True(e.frame > gameOverFrame);
			Assert.Equal(GameResult.First, GameData.players[1].gameResult);
		}
	}
}
