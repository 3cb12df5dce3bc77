// In a level: the pause menu, quick restart, quitting, the OSDs, a gamepad player, the split-screen cameras and
// the music.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class InLevelTests
	{
		// A level started as the front end starts it (LoadGameLevel), for that mode and number of players; in a
		// fresh game unless told to go on with the one running (and its settings).
		internal static GameEngine Level(LevelSet set, GameMode mode = GameMode.MissionCoop, int players = 1, int pads = 0, bool fresh = true)
		{
			if (fresh)
			{
				TestGame.Start();
			}
			if (pads > 0)
			{
				Driver.Pads(pads);
				Driver.Frames(61);	// InputManager looks for pads every 60 frames
			}
			TestGame.Data.gameSetupFrontEnd.gameMode = mode;
			TestGame.Data.gameSetupFrontEnd.numPlayers = players;
			TestGame.Data.LoadGameLevel(set, 0);
			Driver.Frames(2);
			return Object.FindObjectOfType<GameEngine>();
		}

		// Clicks the pause menu's button showing that text (the first click highlights it, the second presses it).
		static void ClickTwice(string text)
		{
			GUI.Entry button = GUI.entries.Find(e => e.kind == "Button" && e.text == text);
			Assert.True(button != null, "no button " + text + " in\n" + Driver.Screen());
			for (int i = 0; i < 2; i++)
			{
				Driver.Click(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
			}
			Driver.Frames(1);
		}

		static AudioSource Music { get { return Object.FindObjectOfType<AudioManager>().GetComponent<AudioSource>(); } }

		[Fact]
		public void PauseFreezesTheLevelAndResumeCarriesOn()
		{
			GameEngine engine = Level(LevelSet.Mission);
			Ship ship = engine.shipManager.shipArray[0];
			Driver.Key("I", 20);
			Assert.True(ship.y > 24, Driver.Screen());
			Assert.True(Music.isPlaying);

			Driver.Key("Escape");
			Driver.Frames(1);
			string screen = Driver.Screen();
			Assert.True(engine.paused);
			Assert.Contains("\"PAUSED\"", screen);
			Assert.Contains("> [Resume]", screen);
			Assert.Contains("PAUSED\n", screen);
			Assert.False(Music.isPlaying);
			int frame = engine.frame, y = ship.y;
			Driver.Key("I", 30);
			Assert.Equal(frame, engine.frame);
			Assert.Equal(y, ship.y);

			Driver.Key("DownArrow");
			Assert.Contains("> [Replay]", Driver.Screen());
			Driver.Key("UpArrow");
			Driver.Key("Return");
			Driver.Frames(10);
			Assert.False(engine.paused);
			Assert.True(Music.isPlaying);
			Assert.True(engine.frame > frame && ship.y != y, Driver.Screen());
		}

		[Fact]
		public void PauseMenuRestartsByMouseAndQuitsToTheFrontEndByKeys()
		{
			GameEngine engine = Level(LevelSet.Mission);
			Ship ship = engine.shipManager.shipArray[0];
			Driver.Key("I", 20);
			Driver.Key("Escape");
			Driver.Frames(1);
			ClickTwice("Restart Game");
			Assert.False(engine.paused);
			Assert.True(engine.frame < 5 && ship.landed && ship.y == 22, Driver.Screen());

			Driver.Key("Escape");
			Driver.Key("UpArrow");
			Assert.Contains("> [Quit]", Driver.Screen());
			Driver.Key("Return");
			Driver.Frames(2);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
		}

		[Fact]
		public void QuickRestartResetsASinglePlayerLevelOnly()
		{
			GameEngine engine = Level(LevelSet.Mission);
			Ship ship = engine.shipManager.shipArray[0];
			Driver.Key("I", 20);
			Driver.Key("W");
			ship.lives = 2;
			engine.AwardPoints(Player.Index.Player1, 241);
			engine.enemyManager.enemies[0].Explode();
			Driver.Frames(5);
			Assert.Contains("lives 2, score 241", Driver.Screen());
			Driver.Key("Backspace");
			Driver.Frames(1);
			Assert.Contains("ship P1 Player 1: at 112,22 angle 0, lives 6, score 0, landed", Driver.Screen());
			Assert.True(engine.frame < 5);
			Assert.Null(EngineLoop.FindAll<Bullet>().Find(b => b.gameObject.activeSelf));
			Assert.Equal(3, engine.enemyManager.GetNumLivingEnemies());

			// with a running mission under way it asks first
			TestGame.Data.currentRunningMissionRecord.numLevelsCompleted = 1;
			Driver.Frames(20);
			Driver.Key("Backspace");
			Driver.Frames(1);
			Assert.True(engine.paused);
			Assert.Contains("Restart, ending the / current Running Mission?", Driver.Screen());
			Assert.Contains("> [Cancel]", Driver.Screen());
			Driver.Key("Return");	// Cancel by keys: back to the pause menu, as by mouse
			Assert.True(engine.paused);
			Assert.Contains("> [Resume]", Driver.Screen());

			// two players: Backspace does not restart
			engine = Level(LevelSet.Dogfight, GameMode.Dogfight, 2);
			Driver.Frames(20);
			Driver.Key("Backspace");
			Assert.True(engine.frame > 20 && !engine.paused);
		}

		[Fact]
		public void OSDsShowWhatTheGameStateSays()
		{
			GameEngine engine = Level(LevelSet.Mission);
			Ship ship = engine.shipManager.shipArray[0];
			ship.lives = 3;
			ship.mines = 4;
			engine.AwardPoints(Player.Index.Player1, 241);
			Driver.Frames(1);
			string screen = Driver.Screen();
			Assert.Contains("score P1 scoreOSD: 241", screen);
			Assert.Contains("osd P1: TinyDigit0, ExtraLives2, Mines4", screen);
			Assert.Contains("text P1 pixelTextGamerTag: Player 1", screen);
			// the gamer tag goes after 300 frames and comes back while paused
			engine.frame += 300;
			Driver.Frames(1);
			Assert.DoesNotContain("pixelTextGamerTag", Driver.Screen());
			Driver.Key("Escape");
			Driver.Frames(1);
			Assert.Contains("text P1 pixelTextGamerTag: Player 1", Driver.Screen());

			// a race: the countdown digits, GO, then the running time
			engine = Level(LevelSet.Race, GameMode.Race);
			Driver.Frames(60);
			Assert.Contains("osd P1: TinyDigit2", Driver.Screen());
			Driver.Frames(70);
			Assert.Contains("osd P1: Go", Driver.Screen());
			Driver.Key("I", 60);
			Driver.Key("Escape");
			Driver.Frames(1);
			int raceTime = engine.shipManager.shipArray[0].raceTime;
			Assert.InRange(raceTime, 30, 119);
			string shown = string.Format("0:{0:00}.{1:00}", raceTime / 60, Mathf.FloorToInt(raceTime / 60.0f * 100.0f) % 100);
			Assert.Contains("time P1 raceTimeOSD: " + shown, Driver.Screen());
		}

		[Fact]
		public void AGamepadPlayerFliesFiresPausesAndRestarts()
		{
			GameEngine engine = Level(LevelSet.Mission, GameMode.MissionCoop, 1, 1);
			Assert.Equal(InputManager.InputType.Gamepad_Xbox, GameData.players[0].inputType);
			Ship ship = engine.shipManager.shipArray[0];
			Driver.Key(KeyCode.Joystick1Button0, 25);	// A: thrust
			Assert.True(ship.y > 24 && !ship.landed, Driver.Screen());
			Input.SetAxis("Joy1Axis1", 1);	// left stick right: turn clockwise
			Driver.Frames(4);
			Input.SetAxis("Joy1Axis1", 0);
			Assert.InRange(ship.angle, 1, 9);
			Driver.Key(KeyCode.Joystick1Button4);	// LB: fire
			Driver.Frames(1);
			Assert.Contains("shots: P1 ", Driver.Screen());

			Driver.Key(KeyCode.Joystick1Button7);	// Start: pause
			Driver.Frames(1);
			Assert.True(engine.paused);
			Assert.Equal(Player.Index.Player1, engine.inGameOSD.pausingPlayerIndex);
			Driver.Key(KeyCode.Joystick1Button0);	// A (on release): Resume
			Driver.Frames(2);
			Assert.False(engine.paused);

			Driver.Key(KeyCode.Joystick1Button6);	// Back: quick restart
			Driver.Frames(1);
			Assert.True(ship.landed && ship.y == 22 && engine.frame < 5, Driver.Screen());
		}

		[Fact]
		public void EachTriggerIsReadFromItsOwnAxis()
		{
			Level(LevelSet.Mission, GameMode.MissionCoop, 1, 1);
			InputManager input = InputManager.Instance;
			Input.SetAxis("Joy1Axis10", 1);	// an Xbox pad's right trigger
			Driver.Frames(1);
			Assert.True(input.GetButton(InputManager.Button.RT, Player.Index.Player1));
			Assert.False(input.GetButton(InputManager.Button.LT, Player.Index.Player1));

			Input.SetJoystickNames(new[] { "Amazon Fire Game Controller" });
			Driver.Frames(61);	// the pad is found, and its triggers' axes are read every frame
			Assert.Equal(InputManager.InputType.Gamepad_AmazonFire, GameData.players[0].inputType);
			Input.SetAxis("Joy1Axis13", 1);	// its left trigger
			Assert.Equal(1f, input.GetAxis(InputManager.Axis.LT, Player.Index.Player1));
			Assert.Equal(0f, input.GetAxis(InputManager.Axis.RT, Player.Index.Player1));
		}

		[Fact]
		public void SplitScreenGivesEachPlayerACameraAndAReplayCyclesSingleCameras()
		{
			GameEngine engine = Level(LevelSet.Dogfight, GameMode.Dogfight, 2);
			Ship ship2 = engine.shipManager.shipArray[1];
			GameCamera[] cameras = engine.cameraManager.activeGameCameras;
			Assert.Equal(2, cameras.Length);
			Assert.Equal(new Rect(0, 0, 0.5f, 1), cameras[0].theCamera.rect);
			Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), cameras[1].theCamera.rect);
			Assert.Equal(Player.Index.Player2, cameras[1].playerIndex);
			Assert.Same(ship2.playerOSD, cameras[1].playerOSD);
			// each view follows its ship
			ship2.px = 300 << 12;
			Driver.Frames(60);
			Assert.True(cameras[1].transform.position.x > cameras[0].transform.position.x + 100);

			// while paused the keyboard player's Backspace turns that player's view
			Driver.Key("Escape");
			Driver.Key("Backspace");
			Assert.Equal(GameCamera.SnapRotation.Rotated90, cameras[0].snapRotation);
			Assert.Equal(GameCamera.SnapRotation.Rotated90, TestGame.Data.snapRotations2P[0]);

			// a replay: Tab shows player 1 full screen, then player 2, then both again
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Driver.Frames(2);
			Assert.True(engine.replayManager.ReplayIsRunning());
			foreach (int player in new[] { 0, 1 })
			{
				Driver.Key("Tab");
				Assert.Single(engine.cameraManager.activeGameCameras);
				Assert.Equal((Player.Index)player, engine.cameraManager.activeGameCameras[0].playerIndex);
				Driver.Frames(1);
				Assert.Equal(new Rect(0, 0, 1, 1), engine.cameraManager.activeGameCameras[0].theCamera.rect);
			}
			Driver.Key("Tab");
			Assert.Equal(2, engine.cameraManager.activeGameCameras.Length);
		}

		[Fact]
		public void MusicFollowsTheMusicSetting()
		{
			GameEngine engine = Level(LevelSet.Mission);
			Assert.True(Music.isPlaying);
			Assert.StartsWith("InGameTrack", Music.clip.name);

			// Menus only: no music in play, but the results track
			TestGame.Data.musicSetting = MusicSetting.MenusOnly;
			Driver.Key("Backspace");
			Assert.False(Music.isPlaying);
			Ship ship = engine.shipManager.shipArray[0];
			ship.lives = 0;	// out of lives: the mission is over
			Driver.Frames(2);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.True(Music.isPlaying);
			Assert.Equal("ResultsTrack", Music.clip.name);

			// Off: none at all
			TestGame.Data.musicSetting = MusicSetting.Off;
			engine.RestartGame();
			Assert.False(Music.isPlaying);
			ship.lives = 0;
			Driver.Frames(2);
			Assert.Equal(GameState.GameOver, engine.gameState);
			Assert.False(Music.isPlaying);
		}
	}
}
