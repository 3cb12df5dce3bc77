// The front end's views and last menus: help, credits (with their music), quit, and the demo's unlock menu.
using System.Collections.Generic;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class FrontEndViewsTests
	{
		static FrontEndGUI Gui { get { return Object.FindObjectOfType<FrontEndGUI>(); } }

		static AudioSource Music { get { return Gui.GetComponents<AudioSource>()[0]; } }

		static void Keys(params string[] keys)
		{
			foreach (string key in keys)
			{
				Driver.Key(key);
			}
			Driver.Frames(2);
		}

		// Two clicks on a menu button: the first highlights it, the second presses it.
		static void Press(string button)
		{
			GUI.Entry entry = GUI.entries.Find(e => e.kind == "Button" && e.text == button);
			Assert.NotNull(entry);
			float x = entry.rect.x + entry.rect.width / 2, y = entry.rect.y + entry.rect.height / 2;
			Driver.Click(x, y);
			Driver.Click(x, y);
			Driver.Frames(1);
		}

		[Fact]
		public void HelpShowsTheHelpViewWhileOpen()
		{
			TestGame.ToMainMenu();
			Assert.False(Gui.helpView.gameObject.activeSelf);
			Input.SetJoystickNames(new[] { "XBOX 360 For Windows (Controller)" });
			Driver.Frames(61);						// the pad is found
			Keys("DownArrow", "DownArrow", "DownArrow", "Joystick1Button0");	// Help, by the pad's A
			Assert.Equal(FrontEndGUI.Menu.HelpMenu, TestGame.CurrentMenu);
			Assert.True(Gui.helpView.gameObject.activeSelf);
			string screen = Driver.Screen();
			Assert.Contains("XboxA", screen);
			Assert.DoesNotContain("SuperGravTitle", screen);
			// a portrait window: a tablet's 3:4 takes the tablet layout, a phone's 9:16 the phone layout
			Gui.helpView.posPortraitiPadGamepad = new Vector3(1, 2, 0);
			Gui.helpView.posPortraitGamepad = new Vector3(3, 4, 0);
			Screen.SetResolution(768, 1024, false, 60);
			Driver.Frames(1);
			Assert.Equal(new Vector3(1, 2, 0), Gui.helpView.goGamepad.transform.localPosition);
			Screen.SetResolution(720, 1280, false, 60);
			Driver.Frames(1);
			Assert.Equal(new Vector3(3, 4, 0), Gui.helpView.goGamepad.transform.localPosition);
			Keys("Joystick1Button1");					// B: back
			Assert.False(Gui.helpView.gameObject.activeSelf);
			Assert.Contains("> [Help]", Driver.Screen());
		}

		[Fact]
		public void CreditsShowTheCreditsViewToTheirOwnMusic()
		{
			TestGame.ToMainMenu();
			Assert.Same(Gui.audioTitleMusic, Music.clip);
			Press("Credits");					// by mouse: the credits, to their own music
			Assert.Equal(FrontEndGUI.Menu.CreditsMenu, TestGame.CurrentMenu);
			Assert.True(Gui.creditsView.gameObject.activeSelf);
			Assert.Same(Gui.audioCreditsMusic, Music.clip);
			Assert.True(Music.isPlaying);
			Keys("Escape");
			Assert.False(Gui.creditsView.gameObject.activeSelf);
			Assert.Same(Gui.audioTitleMusic, Music.clip);
			Assert.True(Music.isPlaying);
			// the achievements view is only for the achievements menu, which this build cannot reach
			Assert.False(Gui.achievementsView.gameObject.activeSelf);
		}

		[Fact]
		public void QuitAsksFirstThenEndsTheHost()
		{
			TestGame.ToMainMenu();
			Keys("UpArrow", "Return");		// Quit: Cancel is highlighted
			Assert.Equal(FrontEndGUI.Menu.QuitConfirmationMenu, TestGame.CurrentMenu);
			Assert.Contains("> [Cancel]", Driver.Screen());
			Keys("Return");
			Assert.Equal(FrontEndGUI.Menu.MainMenu, TestGame.CurrentMenu);
			Assert.False(EngineLoop.quitRequested);

			List<string> screens = Driver.Run(new[] { "key Return", "wait 2", "key DownArrow", "key Return", "wait 2", "screen" });
			Assert.True(EngineLoop.quitRequested);
			Assert.Empty(screens);			// the host loop ended at the Quit
		}

		[Fact]
		public void BuyFullGameOpensTheStoresAndLeavesTheLevelLocked()
		{
			TestGame.ToMainMenu();
			Keys("Return", "Return", "Return", "Return");	// Start Game, 1 Player, player setup OK, Mission
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Keys("UpArrow", "UpArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow");
			Keys("DownArrow", "DownArrow");
			string screen = Driver.Screen();
			Assert.Contains("[Mission 6]", screen);
			Assert.Contains("> [Buy Full Game]", screen);

			Keys("Return");
			Assert.Equal(FrontEndGUI.Menu.UnlockFullGameMenu, TestGame.CurrentMenu);
			Keys("Return", "DownArrow", "Return");
			Press("Super Grav on Google Play");
			Assert.Equal(new[] { "http://store.steampowered.com/app/STEAM_APP_ID", "https://itunes.apple.com/us/app/super-grav/idAPP_STORE_ID?mt=8",
				"https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID" }, EngineLoop.openedURLs);

			Keys("Escape");					// nothing unlocked: Mission 6 still asks to buy
			Assert.Equal(FrontEndGUI.Menu.LevelMenu, TestGame.CurrentMenu);
			Assert.False(TestGame.Data.unlockedFullGame);
			Assert.True(TestGame.Data.LevelIsLockedForDemoVersion(LevelSet.Mission, 5));
			Keys("Return");
			Assert.Equal(FrontEndGUI.Menu.UnlockFullGameMenu, TestGame.CurrentMenu);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
		}
	}
}
