using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class StartTests
	{
		[Fact]
		public void TitleScreenGivesWayToTheMainMenu()
		{
			TestGame.Start();
			Driver.Frames(60);
			Assert.Equal("TitleScreen", EngineLoop.currentSceneName);
			Driver.Key("Return");
			Driver.Frames(400);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			string screen = Driver.Screen();
			foreach (string item in new[] { "Start Game", "Records", "Options", "Help", "Credits", "Quit" })
				Assert.Contains("[" + item + "]", screen);
			Assert.Contains("v1.3.9 (demo)", screen);
			Assert.Contains("> [Start Game]", screen);

			Driver.Key("DownArrow");
			Assert.Contains("> [Records]", Driver.Screen());
			Driver.Key("UpArrow");
			Driver.Key("UpArrow");
			Assert.Contains("> [Quit]", Driver.Screen());

			Driver.Key("Escape");
			Driver.Frames(5);
			Assert.Equal(FrontEndGUI.Menu.MainMenu, TestGame.CurrentMenu);
			Assert.Equal(0, TestGame.Data.menuStackDepth);
		}
	}
}
