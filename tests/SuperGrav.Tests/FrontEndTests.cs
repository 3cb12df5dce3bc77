// The front end's menus by keyboard, gamepad and mouse, and the Start Game path up to the level loading.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class FrontEndTests
	{
		// A button of gamepad n (Xbox: A 0, B 1, X 2, Y 3, LB 4, RB 5).
		internal static void Pad(int pad, int button)
		{
			Driver.Key(KeyCode.Joystick1Button0 + 20 * (pad - 1) + button);
		}

		// A push of gamepad n's axis (Xbox: 2 left stick Y, 6 D-pad X, 7 D-pad Y; down and right are positive).
		internal static void Axis(int pad, int axis, float value)
		{
			Input.SetAxis("Joy" + pad + "Axis" + axis, value);
			Driver.Frames(1);
			Input.SetAxis("Joy" + pad + "Axis" + axis, 0);
			Driver.Frames(1);
		}

		// A mouse click on the middle of the menu button showing that text, or at x within it.
		internal static void Click(string text, float x = -1)
		{
			foreach (GUI.Entry entry in GUI.entries)
			{
				if (entry.kind == "Button" && entry.text == text)
				{
					Driver.Click(x < 0 ? entry.rect.x + entry.rect.width / 2 : x, entry.rect.y + entry.rect.height / 2);
					Driver.Frames(1);	// the menu a button opens is drawn from the next frame
					return;
				}
			}
			Assert.Fail("no button " + text + " in\n" + Driver.Screen());
		}

		// A mouse click on a point of the front end's world (the camera's view).
		internal static void ClickWorld(Vector3 point)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(point);
			Driver.Click(screen.x, UnityEngine.Screen.height - screen.y);
		}

		static FrontEndGUI Gui { get { return Object.FindObjectOfType<FrontEndGUI>(); } }

		[Fact]
		public void KeyboardPushesAndPopsMenusAndTheFocusWraps()
		{
			TestGame.ToMainMenu();
			Driver.Key("DownArrow");
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.OptionsMenu, TestGame.CurrentMenu);
			Assert.Equal(1, TestGame.Data.menuStackDepth);
			Assert.Contains("> [Sound Effects: On]", Driver.Screen());
			Driver.Key("UpArrow");
			Assert.Contains("> [Video Options]", Driver.Screen());
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.VideoOptionsMenu, TestGame.CurrentMenu);
			Assert.Equal(2, TestGame.Data.menuStackDepth);
			Driver.Key("Escape");
			Driver.Key("DownArrow");
			Assert.Contains("> [Sound Effects: On]", Driver.Screen());
			Driver.Key("Escape");
			Driver.Key("Escape");
			Assert.Equal(0, TestGame.Data.menuStackDepth);
			// each menu keeps its own focus
			Assert.Contains("> [Options]", Driver.Screen());
		}

		[Fact]
		public void GamepadMovesWithTheDpadAndStickEntersWithAAndGoesBackWithB()
		{
			TestGame.ToMainMenu();
			Driver.Pads(1);
			Driver.Frames(60);
			Assert.Equal(InputManager.InputType.Gamepad_Xbox, GameData.players[0].inputType);
			Assert.Equal(InputManager.InputType.Keyboard, GameData.players[1].inputType);
			Axis(1, 7, 1);
			Axis(1, 2, 1);
			Axis(1, 7, -1);
			Assert.Equal(1, TestGame.Highlighted);
			Pad(1, 0);
			Assert.Equal(FrontEndGUI.Menu.RecordsGameModeMenu, TestGame.CurrentMenu);
			Assert.Contains("text backButtonPixelText: ∫ Back", Driver.Screen());
			Pad(1, 1);
			Assert.Equal(FrontEndGUI.Menu.MainMenu, TestGame.CurrentMenu);
		}

		[Fact]
		public void MouseFocusesOnTheFirstClickActivatesOnTheSecondAndTheBackTextGoesBack()
		{
			TestGame.ToMainMenu();
			Click("Options");
			Assert.Equal(FrontEndGUI.Menu.MainMenu, TestGame.CurrentMenu);
			Assert.Equal(2, TestGame.Highlighted);
			Click("Options");
			Assert.Equal(FrontEndGUI.Menu.OptionsMenu, TestGame.CurrentMenu);
			Click("LookAhead: 5");
			Assert.Equal(5, TestGame.Data.lookAhead);
			Click("LookAhead: 5", 800);
			Assert.Equal(6, TestGame.Data.lookAhead);
			Click("LookAhead: 6", 500);
			Click("LookAhead: 5", 500);
			Assert.Equal(4, TestGame.Data.lookAhead);
			PixelText back = Gui.backButtonPixelText;
			ClickWorld(back.transform.position + new Vector3(back.numPixelsWide / 2, 3, 0));
			Assert.Equal(FrontEndGUI.Menu.MainMenu, TestGame.CurrentMenu);

			// the player setup box's buttons are clicked where they are shown
			Click("Start Game");
			Click("Start Game");
			Click("1 Player");
			Driver.Frames(1);
			PlayerSetup box = Gui.playerSetup[0];
			Player.PlayerColor colour = GameData.players[0].playerColor;
			ClickWorld(box.srDifficultyButton.transform.position);
			Assert.Equal(Player.Difficulty.Normal, GameData.players[0].difficulty);
			Assert.Equal(colour, GameData.players[0].playerColor);
			Assert.False(box.ok);
			ClickWorld(box.srOkButton.transform.position);
			Assert.Equal(FrontEndGUI.Menu.GameModeMenu, TestGame.Data.menuStack[3]);
		}

		[Fact]
		public void OnePlayerSetsUpAndStartsAMission()
		{
			TestGame.ToMainMenu();
			Driver.Key("Return");
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, TestGame.CurrentMenu);
			Driver.Frames(1);	// the player boxes open
			Player.PlayerColor colour = GameData.players[0].playerColor;
			Driver.Key("C");
			Assert.NotEqual(colour, GameData.players[0].playerColor);
			Driver.Key("E");
			Driver.Key("X");
			Driver.Key("Escape");	// cancels the name edit only
			Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, TestGame.CurrentMenu);
			Assert.Contains("text gamerTagEditPixelText: Player 1", Driver.Screen());
			Driver.Key("E");
			for (int i = 0; i < 8; i++)
			{
				Driver.Key("Backspace");
			}
			Driver.Key("A");
			Driver.Key("N");
			Driver.Key("N");
			Driver.Key("Return");
			Driver.Key("D");
			Assert.Contains("text gamerTagEditPixelText: ANN", Driver.Screen());
			Assert.Contains("text difficultyPixelText: Normal", Driver.Screen());
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.GameModeMenu, TestGame.CurrentMenu);
			Assert.Equal("ANN", PlayerPrefs.GetString("Player1Name", ""));
			string screen = Driver.Screen();
			Assert.Contains("> [Mission]", screen);
			Assert.Contains("[Race]", screen);
			Assert.DoesNotContain("Dogfight", screen);
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.Contains("> [Start Game]", Driver.Screen());
			Driver.Key("Return");
			Driver.Frames(2);
			Assert.Equal("Mission1", EngineLoop.currentSceneName);
			GameSetup setup = TestGame.Data.gameSetupFrontEnd;
			Assert.Equal(GameMode.MissionCoop, setup.gameMode);
			Assert.Equal(LevelSet.Mission, setup.levelSet);
			Assert.Equal(0, setup.levelIndex);
			Assert.Equal(1, setup.numPlayers);
			Assert.Equal("ANN", GameData.players[0].gamerTag);
			Assert.Equal(Player.Difficulty.Normal, GameData.players[0].difficulty);
		}

		[Fact]
		public void TwoGamepadPlayersSetUpADogfightWithOptionsAndHandicaps()
		{
			TestGame.ToMainMenu();
			Driver.Pads(2);
			Driver.Frames(60);
			Pad(1, 0);	// A: Start Game
			Axis(1, 7, 1);	// D-pad down: 2 Player
			Pad(1, 0);
			Assert.Equal(2, TestGame.Data.gameSetupFrontEnd.numPlayers);
			Driver.Frames(1);	// the player boxes open
			Pad(2, 5);	// RB: difficulty
			Assert.Equal(Player.Difficulty.Normal, GameData.players[1].difficulty);
			Pad(1, 0);
			Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, TestGame.CurrentMenu);
			Pad(2, 0);
			Assert.Equal(FrontEndGUI.Menu.GameModeMenu, TestGame.CurrentMenu);
			string screen = Driver.Screen();
			foreach (string mode in new[] { "Mission Coop", "Mission VS", "Race", "Dogfight", "Pod Hunter" })
			{
				Assert.Contains("[" + mode + "]", screen);
			}
			Axis(1, 7, -1);
			Axis(1, 7, -1);	// up twice: Dogfight
			Pad(1, 0);
			Assert.Equal(FrontEndGUI.Menu.LevelSetMenu, TestGame.CurrentMenu);
			Axis(1, 7, -1);
			Axis(1, 7, -1);
			Assert.Contains("> [Dogfight Maps]", Driver.Screen());
			Pad(1, 0);
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Axis(1, 7, -1);
			Axis(1, 6, 1);
			Axis(1, 6, 1);	// D-pad right twice on the lives
			Assert.Contains("> [Lives: 8]", Driver.Screen());
			Axis(1, 7, 1);
			Pad(1, 0);	// Next
			Assert.Equal(FrontEndGUI.Menu.GameOptionsMenu, TestGame.CurrentMenu);
			Axis(1, 7, 1);
			Axis(1, 6, -1);	// enemies All -> Turrets
			Axis(1, 7, 1);
			Pad(1, 0);	// weapons off
			Axis(1, 7, -1);
			Axis(1, 7, -1);
			Axis(1, 7, -1);	// up to Handicaps at the bottom
			Pad(1, 0);
			Assert.Equal(FrontEndGUI.Menu.PlayerHandicapMenu, TestGame.CurrentMenu);
			Driver.Frames(1);
			Axis(2, 7, -1);	// the cursor starts on the weight: one crate
			Axis(2, 6, -1);
			Axis(2, 7, -1);	// mines on
			Assert.Equal(1, GameData.players[1].handicapOptionWeightHandicap);
			Assert.True(GameData.players[1].handicapOptionPowerupMines);
			Pad(1, 0);
			Pad(2, 0);	// both OK
			Assert.Equal(FrontEndGUI.Menu.GameOptionsMenu, TestGame.CurrentMenu);
			Pad(1, 0);	// Start Game
			Driver.Frames(2);
			Assert.Equal("Dogfight1", EngineLoop.currentSceneName);
			GameSetup setup = TestGame.Data.gameSetupFrontEnd;
			Assert.Equal(GameMode.Dogfight, setup.gameMode);
			Assert.Equal(2, setup.numPlayers);
			Assert.Equal(8, setup.numLives);
			Assert.Equal(EnemiesSetting.TurretsOnly, setup.enemiesSetting);
			Assert.False(setup.weaponsOn);
			Assert.True(setup.podsOn);
		}

		[Fact]
		public void ShiftOpensEveryModeToOnePlayerAndTheLevelMenuKeepsItsLocks()
		{
			TestGame.ToMainMenu();
			Driver.Key("Return");
			Driver.Key("Return");
			Driver.Frames(1);
			Input.SetKey(KeyCode.LeftShift, true);
			Driver.Key("Return");
			Input.SetKey(KeyCode.LeftShift, false);
			Assert.Contains("[Pod Hunter (Solo)]", Driver.Screen());
			Driver.Key("UpArrow");
			Driver.Key("Return");
			Driver.Key("Return");	// Mission Maps
			Assert.Contains("> [Next]", Driver.Screen());
			Driver.Key("UpArrow");
			Driver.Key("RightArrow");
			Assert.Contains("> [Pods: 30]", Driver.Screen());
			FrontEndGUI gui = Gui;
			Assert.Same(gui.missionMapThumbnails[0], gui.srMapThumbnail.sprite);
			Driver.Key("UpArrow");
			Driver.Key("LeftArrow");	// Mission 27: not in the demo
			Assert.Same(gui.missionMapThumbnails[26], gui.srMapThumbnail.sprite);
			Driver.Key("UpArrow");
			Assert.Contains("> [Buy Full Game]", Driver.Screen());
			Driver.Frames((30 - Time.frameCount % 30) % 30 + 1);	// the lock text flashes: on for frames 0-14 of 30
			Assert.Contains("text mapDemoLockedPixelText: Demo Locked", Driver.Screen());
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.UnlockFullGameMenu, TestGame.CurrentMenu);

			// a Mission needs a record on the one before it: the locked level only sounds locked
			Driver.Key("Escape");
			Driver.Key("Escape");
			Driver.Key("Escape");
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Driver.Key("RightArrow");	// from Mission 27, as chosen for the set above
			Driver.Key("RightArrow");
			Assert.Contains("[Mission 2]", Driver.Screen());
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.Same(gui.audioLevelIsLocked, AudioSource.oneShots[AudioSource.oneShots.Count - 1]);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
		}
	}
}
