// Super Grav host: the `screen` command. The host plays Unity's part (it builds the scenes in code and runs the
// frames); nothing is drawn, so this prints, as plain text, what would be on screen after the last frame: the
// scene, the IMGUI buttons and labels (focused one marked), the visible PixelText labels, the digits the score and
// time OSDs show (a player's OSD items named after the player), the sounds playing (music), and in a level the game
// state, each playing ship, the enemies, the shots in flight, the crates and pods, and whose views are shown.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace SuperGrav.Host
{
	public static class ScreenDump
	{
		public static string Text()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("== ").Append(EngineLoop.currentSceneName).Append(" (frame ").Append(Time.frameCount).Append(") ==\n");

			foreach (GUI.Entry entry in GUI.entries)
			{
				bool focused = !string.IsNullOrEmpty(entry.controlName) && entry.controlName == GUI.focusedControl;
				string shown = entry.kind == "Button" ? "[" + OneLine(entry.text) + "]" : "\"" + OneLine(entry.text) + "\"";
				sb.Append(focused ? "> " : "  ").Append(shown).Append("  @ ").Append(Rect(entry.rect)).Append('\n');
			}

			foreach (PixelText pt in EngineLoop.FindAll<PixelText>())
			{
				if (Visible(pt) && !string.IsNullOrEmpty(pt.text))
				{
					sb.Append("  text ").Append(Name(pt)).Append(": ").Append(OneLine(pt.text)).Append('\n');
				}
			}

			foreach (ScoreOSD score in EngineLoop.FindAll<ScoreOSD>())
			{
				string digits = Visible(score) ? ScoreDigits(score) : "";
				if (digits.Length > 0)
				{
					sb.Append("  score ").Append(Name(score)).Append(": ").Append(digits).Append('\n');
				}
			}
			foreach (TimeOSD time in EngineLoop.FindAll<TimeOSD>())
			{
				string shown = Visible(time) ? TimeDigits(time) : "";
				if (shown.Length > 0)
				{
					sb.Append("  time ").Append(Name(time)).Append(": ").Append(shown).Append('\n');
				}
			}

			foreach (AudioSource source in EngineLoop.FindAll<AudioSource>())
			{
				if (source.isPlaying && source.clip != null)
				{
					sb.Append("  playing ").Append(source.clip.name).Append('\n');
				}
			}

			if (EngineLoop.FindAll<GameEngine>().Count == 0)
			{
				Sprites(sb, "sprites", EngineLoop.FindAll<SpriteRenderer>());
			}
			foreach (Board board in EngineLoop.FindAll<Board>())
			{
				MatchFour(sb, board);
			}
			foreach (GameEngine engine in EngineLoop.FindAll<GameEngine>())
			{
				Level(sb, engine);
			}
			return sb.ToString();
		}

		static void Level(StringBuilder sb, GameEngine engine)
		{
			GameSetup setup = engine.gameSetup;
			sb.Append("  level ").Append(setup.gameMode).Append(' ').Append(setup.levelSet).Append(' ').Append(setup.levelIndex + 1)
				.Append(", state ").Append(engine.gameState).Append(", frame ").Append(engine.frame);
			if (engine.paused) sb.Append(", PAUSED");
			if (setup.gameMode == GameMode.Race) sb.Append(", race time ").Append(engine.raceTime);
			sb.Append('\n');

			if (engine.shipManager != null && engine.shipManager.shipArray != null)
			{
				foreach (Ship ship in engine.shipManager.shipArray)
				{
					Player player = GameData.players[(int)ship.playerIndex];
					if (!player.playing) continue;
					sb.Append("  ship P").Append((int)ship.playerIndex + 1).Append(' ').Append(player.gamerTag)
						.Append(": at ").Append(ship.x).Append(',').Append(ship.y).Append(" angle ").Append(ship.angle)
						.Append(", lives ").Append(ship.lives).Append(", score ").Append(player.levelScore);
					if (ship.exploding != 0) sb.Append(", exploding");
					else if (!ship.alive) sb.Append(", dead");
					else if (ship.landed) sb.Append(", landed");
					if (setup.gameMode == GameMode.Race) sb.Append(", lap ").Append(ship.lap).Append(" gate ").Append(ship.gateIndex);
					if (player.gameResult != GameResult.NotYetSet) sb.Append(", result ").Append(player.gameResult);
					if (ship.alive && (ship.respawnInvulnerability > 0 || ship.podInvulnerability > 0)) sb.Append(", invulnerable");
					sb.Append('\n');
				}
			}

			// The enemies in play and the shots in flight.
			if (engine.enemyManager != null)
			{
				List<string> enemies = new List<string>();
				foreach (Enemy enemy in engine.enemyManager.enemies)
				{
					if (enemy.gameObject.activeSelf) enemies.Add(enemy.enemyType + " " + enemy.x + "," + enemy.y + (enemy.alive ? "" : " dead"));
				}
				if (enemies.Count > 0) sb.Append("  enemies: ").Append(string.Join(", ", enemies)).Append('\n');
			}
			List<string> shots = new List<string>();
			foreach (Bullet bullet in EngineLoop.FindAll<Bullet>())
			{
				if (bullet.gameObject.activeInHierarchy) shots.Add((bullet.owningPlayerIdx < 0 ? "enemy " : "P" + (bullet.owningPlayerIdx + 1) + " ") + bullet.x + "," + bullet.y);
			}
			foreach (Mine mine in EngineLoop.FindAll<Mine>())
			{
				if (mine.life > 0) shots.Add("P" + (mine.owningPlayerIdx + 1) + " mine " + mine.x + "," + mine.y);
			}
			if (shots.Count > 0) sb.Append("  shots: ").Append(string.Join(", ", shots)).Append('\n');

			// The crates and pods in play, and whose views the cameras show.
			List<string> things = new List<string>();
			foreach (Crate crate in EngineLoop.FindAll<Crate>())
			{
				if (crate.gameObject.activeInHierarchy) things.Add("crate " + crate.x + "," + crate.y + " " + crate.crateState);
			}
			foreach (Pod pod in EngineLoop.FindAll<Pod>())
			{
				if (pod.gameObject.activeInHierarchy && pod.podState == PodState.Active) things.Add("pod " + pod.podType + " " + pod.x + "," + pod.y);
			}
			if (things.Count > 0) sb.Append("  items: ").Append(string.Join(", ", things)).Append('\n');
			if (engine.cameraManager != null)
			{
				List<string> views = new List<string>();
				foreach (GameCamera gameCamera in engine.cameraManager.activeGameCameras)
				{
					views.Add("P" + ((int)gameCamera.playerIndex + 1));
				}
				sb.Append("  views: ").Append(string.Join(", ", views)).Append('\n');
			}

			// The sprites the in-game OSDs show (results, buttons, lives, laps ...), by placeholder name, the
			// in-game OSD's first, then each player's.
			foreach (MonoBehaviour osd in OSDs())
			{
				PlayerOSD playerOSD = osd as PlayerOSD;
				Sprites(sb, playerOSD == null ? "osd" : "osd " + Owner(playerOSD), osd.GetComponentsInChildren<SpriteRenderer>(true));
			}
		}

		// The object's name, after the player whose OSD shows it ("P2 scoreOSD").
		static string Name(Component component)
		{
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				PlayerOSD osd = t.GetComponent<PlayerOSD>();
				if (osd != null) return Owner(osd) + " " + component.gameObject.name;
			}
			return component.gameObject.name;
		}

		static string Owner(PlayerOSD osd)
		{
			GameCamera gameCamera = osd.transform.parent != null ? osd.transform.parent.GetComponent<GameCamera>() : null;
			return gameCamera != null ? "P" + ((int)gameCamera.playerIndex + 1) : osd.gameObject.name;
		}

		// The match-four board as the chips sit on it (R red, Y yellow); the top line is the chip about to drop.
		static void MatchFour(StringBuilder sb, Board board)
		{
			if (board.srHoleBottomLeft == null || board.srHoleBottomLeft.sprite == null || board.width <= 0 || board.height <= 0)
			{
				return;
			}
			Vector3 bottomLeft = board.srHoleBottomLeft.transform.position;
			float cellWidth = board.srHoleBottomLeft.sprite.rect.width, cellHeight = board.srHoleBottomLeft.sprite.rect.height;
			char[,] cells = new char[board.width, board.height + 1];
			bool any = false;
			foreach (GameObject chip in EngineLoop.FindAll<GameObject>())
			{
				char colour = chip.name.StartsWith("RedChip") ? 'R' : chip.name.StartsWith("YellowChip") ? 'Y' : '\0';
				if (colour == '\0' || !chip.activeInHierarchy) continue;
				int column = (int)System.Math.Round((chip.transform.position.x - bottomLeft.x) / cellWidth);
				int row = System.Math.Min((int)System.Math.Floor((chip.transform.position.y - bottomLeft.y) / cellHeight + 0.5f), board.height);
				if (column < 0 || column >= board.width || row < 0) continue;
				cells[column, row] = colour;
				any = true;
			}
			if (!any) return;
			for (int row = board.height; row >= 0; row--)
			{
				sb.Append(row == board.height ? "   " : "  |");
				for (int column = 0; column < board.width; column++)
				{
					char cell = cells[column, row];
					sb.Append(cell != '\0' ? cell : (row == board.height ? ' ' : '.'));
				}
				sb.Append(row == board.height ? "\n" : "|\n");
			}
		}

		// The named placeholder sprites shown (a title, a map thumbnail, a button glyph, a result banner ...).
		static void Sprites(StringBuilder sb, string label, IEnumerable<SpriteRenderer> renderers)
		{
			List<string> shown = new List<string>();
			foreach (SpriteRenderer sr in renderers)
			{
				if (sr.sprite != null && Meaningful(sr.sprite.name) && !shown.Contains(sr.sprite.name) && Visible(sr))
				{
					shown.Add(sr.sprite.name);
				}
			}
			if (shown.Count > 0)
			{
				sb.Append("  ").Append(label).Append(": ").Append(string.Join(", ", shown)).Append('\n');
			}
		}

		static IEnumerable<MonoBehaviour> OSDs()
		{
			foreach (InGameOSD osd in EngineLoop.FindAll<InGameOSD>()) yield return osd;
			foreach (PlayerOSD osd in EngineLoop.FindAll<PlayerOSD>()) yield return osd;
		}

		static bool Meaningful(string name)
		{
			return !string.IsNullOrEmpty(name) && name.Length > 1 && !name.StartsWith("Glyph") && !name.StartsWith("Digit") && name != "Blank";
		}

		// Active in the hierarchy: this object and every parent active.
		public static bool Visible(Component component)
		{
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeSelf) return false;
			}
			return true;
		}

		// The number a ScoreOSD shows: its first nine child sprites are the digits, units first.
		static string ScoreDigits(ScoreOSD score)
		{
			SpriteRenderer[] srs = score.GetComponentsInChildren<SpriteRenderer>(true);
			StringBuilder digits = new StringBuilder();
			for (int i = System.Math.Min(8, srs.Length - 1); i >= 0; i--)
			{
				int digit = System.Array.IndexOf(score.spritesDigit, srs[i].sprite);
				if (srs[i].sprite != null && digit >= 0 && Visible(srs[i])) digits.Append((char)('0' + digit));
			}
			return digits.ToString();
		}

		static string TimeDigits(TimeOSD time)
		{
			StringBuilder shown = new StringBuilder();
			foreach (SpriteRenderer sr in new[] { time.srTime_Minute_Tens, time.srTime_Minute_Units, time.srColon, time.srTime_Seconds_Tens,
				time.srTime_Seconds_Units, time.srPeriod, time.srTime_Split_Tenths, time.srTime_Split_Hundredths })
			{
				if (sr == null || sr.sprite == null) continue;
				int digit = System.Array.IndexOf(time.spritesDigit, sr.sprite);
				if (digit >= 0) shown.Append((char)('0' + digit));
				else if (sr.sprite == time.spriteColon) shown.Append(':');
				else if (sr.sprite == time.spritePeriod) shown.Append('.');
				else if (sr.sprite == time.spriteDigitHyphen) shown.Append('-');
			}
			return shown.ToString();
		}

		static string OneLine(string text)
		{
			return text == null ? "" : text.Replace("\r", "").Replace("\n", " / ");
		}

		static string Rect(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0} {2:0}x{3:0}", r.x, r.y, r.width, r.height);
		}
	}
}
