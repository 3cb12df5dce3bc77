using System.Linq;
using System.Reflection;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class MatchFourTests
	{
		static T BoardField<T>(string name)
		{
			return (T)typeof(Board).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<Board>());
		}

		// Drops the current player's chip into each column in turn (digits), moving it there with the arrows.
		static void Play(string columns)
		{
			foreach (char c in columns)
			{
				int column = c - '0';
				while (BoardField<int>("currentColumn") != column)
				{
					Driver.Key(column < BoardField<int>("currentColumn") ? "LeftArrow" : "RightArrow");
				}
				Driver.Key("DownArrow");
				Driver.Frames(16);
			}
		}

		static void StartGameOnTheBoard()
		{
			TestGame.Start(MatchFourScene.Name);
			Driver.Frames(2);
			Driver.Key("Return");
			Driver.Frames(2);
		}

		[Fact]
		public void StartedFromTheFrontEndAndPlayedToAWin()
		{
			TestGame.ToMainMenu();
			Driver.Key("F4");
			Driver.Frames(2);
			Assert.Equal("MatchFour", EngineLoop.currentSceneName);
			string screen = Driver.Screen();
			Assert.Contains("text textMain: Match Four", screen);
			Assert.Contains("text textP1: Red: Player 1 (Keyboard)", screen);
			Assert.Contains("text textP2: Yellow: Player 2 (Keyboard)", screen);

			Driver.Key("Return");
			Play("3232323");
			screen = Driver.Screen();
			Assert.Contains("text textMain: Player 1 WON!", screen);
			Assert.Contains("text textP1: Player 1 wins: 1", screen);
			Assert.Contains("text textP2: Player 2 wins: 0", screen);
			Assert.Contains("|...R...|\n  |..YR...|\n  |..YR...|\n  |..YR...|", screen);

			// the next game: the chips fall out and the last winner moves first
			Driver.Key("Return");
			Driver.Frames(60);
			Assert.Equal(Board.MatchFourGameState.PlayerTurn, BoardField<Board.MatchFourGameState>("gameState"));
			Assert.Equal(0, BoardField<int>("currentPlayerIndex"));
			Assert.DoesNotContain("|...R...|", Driver.Screen());
		}

		[Fact]
		public void WinCheckFindsRowsColumnsDiagonalsAndTheDraw()
		{
			// columns played, the result and the winning cells (column and row) that flash
			string[][] games = {
				new[] { "03041516", "Player 2 WON!", "30 40 50 60" },		// yellow's row at the right edge
				new[] { "666060606", "Player 1 WON!", "62 63 64 65" },		// red's column at the top, above a yellow chip
				new[] { "01126223333", "Player 1 WON!", "00 11 22 33" },	// up-right diagonal
				new[] { "65540443333", "Player 1 WON!", "33 42 51 60" },	// up-left diagonal
				new[] { "000000111111222222433333344444555555666666", "Draw Game!", "" },
			};
			foreach (string[] game in games)
			{
				StartGameOnTheBoard();
				Play(game[0].Substring(0, game[0].Length - 1));
				Assert.DoesNotContain("textMain", Driver.Screen());
				Play(game[0].Substring(game[0].Length - 1));
				Assert.Contains("text textMain: " + game[1], Driver.Screen());
				bool[][] wincell = BoardField<bool[][]>("wincell");
				Assert.Equal(game[2], string.Join(" ", Enumerable.Range(0, 7 * 6).Where(i => wincell[i / 6][i % 6]).Select(i => i / 6 + "" + i % 6)));
			}
		}

		[Fact]
		public void TheLeverResignsTheCurrentPlayerAndResetsTheBoard()
		{
			StartGameOnTheBoard();
			Driver.Key("Backspace");	// no chip placed yet: nothing to release
			Driver.Frames(30);
			Assert.Equal(Board.MatchFourGameState.PlayerTurn, BoardField<Board.MatchFourGameState>("gameState"));

			Play("3");	// yellow to move pulls the lever: red wins
			Driver.Key("Backspace");
			Driver.Frames(60);
			string screen = Driver.Screen();
			Assert.Contains("text textMain: Player 1 WON!", screen);
			Assert.Contains("text textP1: Player 1 wins: 1", screen);
			Assert.DoesNotContain("|", screen);

			Driver.Key("Return");	// red moves first, then yellow clicks the lever
			Driver.Frames(5);
			Play("3");
			Driver.Click(640 + 72 * 3, 360 + 16 * 3);
			Driver.Frames(60);
			Assert.Contains("text textP1: Player 1 wins: 2", Driver.Screen());

			// after a game is won, the lever releases the chips and starts the next game
			Driver.Key("Return");
			Driver.Frames(5);
			Play("3232323");
			Assert.Contains("text textP1: Player 1 wins: 3", Driver.Screen());
			Driver.Key("Backspace");
			Driver.Frames(60);
			screen = Driver.Screen();
			Assert.Equal(Board.MatchFourGameState.PlayerTurn, BoardField<Board.MatchFourGameState>("gameState"));
			Assert.DoesNotContain("text textMain", screen);
			Assert.DoesNotContain("|...R...|", screen);
		}

		[Fact]
		public void EscapeLeadsToTheTitleAndBackToTheFrontEndMenu()
		{
			TestGame.ToMainMenu();
			Driver.Key("Return");
			Driver.Frames(5);
			Driver.Key("Return");
			Driver.Frames(5);
			Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, TestGame.CurrentMenu);
			Driver.Key("F4");
			Driver.Frames(2);
			Driver.Key("Return");
			Play("3");

			Driver.Key("Escape");
			string screen = Driver.Screen();
			Assert.Equal("MatchFour", EngineLoop.currentSceneName);
			Assert.Contains("text textMain: Match Four", screen);
			Assert.Contains("|...R...|", screen);

			Driver.Key("Escape");
			Driver.Frames(5);
			Assert.Equal("FrontEnd", EngineLoop.currentSceneName);
			Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, TestGame.CurrentMenu);
		}

		[Fact]
		public void R3OnTheFourthPadStartsPlayersThreeAndFourOnTheirDpads()
		{
			TestGame.ToMainMenu();
			Input.SetJoystickNames(new[] { "Dual Shock", "Dual Shock", "Dual Shock", "Dual Shock" });
			Driver.Frames(61);	// the input manager looks for pads every 60 frames
			Driver.Key("Joystick4Button10");	// R3
			Driver.Frames(2);
			string screen = Driver.Screen();
			Assert.Contains("text textP1: Red: Player 3 (PS1|PS2 Controller)", screen);
			Assert.Contains("text textP2: Yellow: Player 4 (PS1|PS2 Controller)", screen);

			Driver.Key("Joystick3Button2");	// A: red starts
			Driver.Frames(2);
			Driver.Key("Joystick3Button13");	// D-pad right
			Driver.Key("Joystick3Button14");	// D-pad down
			Driver.Frames(16);
			Driver.Key("Joystick4Button15");	// D-pad left
			Driver.Key("Joystick4Button14");
			Driver.Frames(16);
			Assert.Contains("|...YR..|", Driver.Screen());

			Driver.Key("Joystick3Button0");	// red pulls the lever with Y
			Driver.Frames(60);
			Assert.Contains("text textMain: Player 4 WON!", Driver.Screen());
		}
	}
}
