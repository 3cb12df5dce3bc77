// The options menus (general, keyboard setup, video) and their settings lasting over a restart.
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class OptionsTests
	{
		static AudioSource Music { get { return Object.FindObjectOfType<FrontEndGUI>().GetComponents<AudioSource>()[0]; } }

		// From the title screen (or, on the same data, the main menu) to the options menu.
		static void ToOptions(bool fromTitle = true)
		{
			if (fromTitle)
			{
				TestGame.ToMainMenu();
			}
			Driver.Key("DownArrow");
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.OptionsMenu, TestGame.CurrentMenu);
		}

		// Quits by the main menu's Quit item (the program ends) and starts the program again on the same data.
		static void QuitAndRestart()
		{
			while (TestGame.Data.menuStackDepth > 0)
			{
				Driver.Key("Escape");
			}
			while (TestGame.Highlighted != 5)
			{
				Driver.Key("DownArrow");
			}
			Driver.Key("Return");
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Assert.True(EngineLoop.quitRequested);
			TestGame.Start("FrontEnd", TestGame.dataFolder);
			Driver.Frames(2);
		}

		[Fact]
		public void GeneralOptionsChangeAndLastOverARestart()
		{
			ToOptions();
			Assert.True(Music.isPlaying);
			Assert.Equal("TitleMusic", Music.clip.name);
			Driver.Key("Return");	// sound effects off
			Driver.Key("DownArrow");
			Driver.Key("RightArrow");	// music All -> Off
			Assert.False(Music.isPlaying);
			Driver.Key("RightArrow");	// Off -> Menus
			Assert.True(Music.isPlaying);
			Driver.Key("DownArrow");
			Driver.Key("LeftArrow");	// replays All -> Small
			Driver.Key("DownArrow");
			Driver.Key("Return");	// one entry per name on
			Driver.Key("DownArrow");
			Driver.Key("Return");	// post online: named
			Driver.Key("DownArrow");
			Driver.Key("Return");	// edge markers off
			Driver.Key("DownArrow");
			Driver.Key("LeftArrow");
			Driver.Key("LeftArrow");	// look-ahead 3
			string screen = Driver.Screen();
			foreach (string item in new[] { "Sound Effects: Off", "Music: Menus", "Save Replays: Small", "One Entry/Name: On", "Post Online: Named", "EdgeMarkers: Off", "LookAhead: 3" })
			{
				Assert.Contains("[" + item + "]", screen);
			}
			Driver.Key("Escape");	// saved on leaving the menu
			Assert.Equal(3, PlayerPrefs.GetInt("LookAhead", -1));

			QuitAndRestart();
			GameData data = TestGame.Data;
			Assert.False(data.soundEffectsOn);
			Assert.Equal(MusicSetting.MenusOnly, data.musicSetting);
			Assert.Equal(ReplaySaveSetting.Small, data.replaySaveSetting);
			Assert.True(data.oneRecordEntryPerGamerTag);
			Assert.False(data.anyPlayerPostsOnlineRecord);
			Assert.False(data.edgeMarkersOn);
			Assert.Equal(3, data.lookAhead);
		}

		[Fact]
		public void KeyboardSetupRemapsAKeyAndResetsToTheDefaults()
		{
			ToOptions();
			Driver.Key("UpArrow");
			Driver.Key("UpArrow");
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.KeyboardSetupMenu, TestGame.CurrentMenu);
			InputManager input = InputManager.Instance;
			Driver.Key("Return");	// edit the first key (Left)
			Driver.Key("Escape");	// cancels the edit, stays in the menu
			Assert.Equal(FrontEndGUI.Menu.KeyboardSetupMenu, TestGame.CurrentMenu);
			Assert.Equal(KeyCode.A, input.customKeyboardButtonLeft);
			Driver.Key("Return");
			Driver.Key("Z");
			Assert.Contains("text pixelTextKeyLeft: Z", Driver.Screen());
			Input.SetKey(KeyCode.Z, true);
			Assert.True(input.GetButton(InputManager.Button.DpadLeft, Player.Index.Player1));
			Input.SetKey(KeyCode.Z, false);
			Input.SetKey(KeyCode.A, true);
			Assert.False(input.GetButton(InputManager.Button.DpadLeft, Player.Index.Player1));
			Input.SetKey(KeyCode.A, false);

			QuitAndRestart();
			Assert.Equal(KeyCode.Z, InputManager.Instance.customKeyboardButtonLeft);
			ToOptions(false);
			Driver.Key("UpArrow");
			Driver.Key("UpArrow");
			Driver.Key("Return");
			Driver.Key("UpArrow");	// the focus wraps to Reset to Defaults
			Assert.Contains("> [Reset to Defaults]", Driver.Screen());
			Driver.Key("Return");
			Assert.Equal(KeyCode.A, InputManager.Instance.customKeyboardButtonLeft);
		}

		[Fact]
		public void VideoOptionsSetTheScreenAndShowTheOverscanBorder()
		{
			ToOptions();
			Driver.Key("UpArrow");
			Driver.Key("Return");
			Assert.Equal(FrontEndGUI.Menu.VideoOptionsMenu, TestGame.CurrentMenu);
			Assert.Contains("> [1280 x 720 @60Hz]", Driver.Screen());
			Driver.Key("RightArrow");
			Assert.Equal(800, UnityEngine.Screen.height);
			Driver.Key("LeftArrow");
			Driver.Key("LeftArrow");
			Assert.Equal(1024, UnityEngine.Screen.width);
			Driver.Key("DownArrow");
			Driver.Key("Return");
			Assert.True(UnityEngine.Screen.fullScreen);
			Assert.Contains("[Fullscreen: Yes]", Driver.Screen());
			EdgeBorderSet border = Object.FindObjectOfType<FrontEndGUI>().edgeBorderSet;
			Assert.False(border.srBorders[0].gameObject.activeSelf);
			Driver.Key("DownArrow");
			Assert.True(border.srBorders[0].gameObject.activeSelf);
			Driver.Key("RightArrow");
			Driver.Key("RightArrow");
			Assert.Contains("> [Overscan: 2]", Driver.Screen());
			Driver.Key("DownArrow");
			Assert.False(border.srBorders[0].gameObject.activeSelf);
			Driver.Key("Escape");
			Driver.Key("Escape");

			QuitAndRestart();
			Assert.Equal(2, TestGame.Data.overscanCompensation);
			// the player keeps the chosen resolution and window mode
			Assert.Equal(1024, UnityEngine.Screen.width);
			Assert.True(TestGame.Data.screenIsFullscreen);
		}
	}
}
