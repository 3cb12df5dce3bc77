// Bullets and mines against ships, walls and enemies; the enemies moving and firing; the enemies and weapons
// settings.
using System.Reflection;
using SuperGrav.Host;
using UnityEngine;
using Xunit;

namespace SuperGrav.Tests
{
	public class WeaponsAndEnemiesTests
	{
		// Puts a ship there at rest (gravity pulls it from there).
		static void Hover(Ship ship, int x, int y)
		{
			ship.x = x;
			ship.y = y;
			ship.px = x << 12;
			ship.py = y << 12;
			ship.vx = 0;
			ship.vy = 0;
			ship.landed = false;
		}

		// A bullet of that player (Invalid: an enemy's) fired from x, y with velocity vx, vy in pixels a frame.
		static Bullet Fire(GameEngine engine, Player.Index owner, int x, int y, float vx, float vy)
		{
			Bullet bullet = engine.weaponManager.GetFreeBulletForPlayer(owner);
			bullet.Fire(x << 12, y << 12, (int)(vx * 4096), (int)(vy * 4096));
			return bullet;
		}

		// Sets a private field of an enemy (its 12-bit position and velocity).
		static void Set(Enemy enemy, string field, int value)
		{
			typeof(Enemy).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemy, value);
		}

		[Fact]
		public void AShotFromOneShipKillsAnotherInADogfight()
		{
			GameEngine engine = InLevelTests.Level(LevelSet.Dogfight, GameMode.Dogfight, 2);
			Ship ship1 = engine.shipManager.shipArray[0], ship2 = engine.shipManager.shipArray[1];
			Driver.Frames(10);
			Hover(ship2, ship1.x, ship1.y + 32);
			Driver.Key("W");	// player 1 fires straight up
			Driver.Frames(1);
			Assert.Contains("shots: P1 " + (ship1.x + 7) + ",", Driver.Screen());
			Driver.Frames(20);
			Assert.False(ship2.alive);
			Assert.Contains("lives 6, score 0, exploding", Driver.Screen());
			Assert.True(ship1.alive);
			Assert.Equal(0, GameData.players[0].levelScore);
			Assert.Null(EngineLoop.FindAll<Bullet>().Find(b => b.gameObject.activeSelf));

			// a ship's own bullets pass through it; a bullet dies on a wall
			Bullet own = Fire(engine, Player.Index.Player1, ship1.x - 5, ship1.y + 7, 1.5f, 0);
			Driver.Frames(12);
			Assert.True(ship1.alive && own.gameObject.activeSelf);
			Bullet wall = Fire(engine, Player.Index.Player1, 30, 100, -2, 0);
			Driver.Frames(12);
			Assert.False(wall.gameObject.activeSelf);
		}

		[Fact]
		public void HitsScoreInMissionVersusAndSpareTeamMatesInCoop()
		{
			GameEngine engine = InLevelTests.Level(LevelSet.Mission, GameMode.MissionVersus, 2);
			Ship ship2 = engine.shipManager.shipArray[1];
			Hover(ship2, 200, 60);
			Fire(engine, Player.Index.Player1, 207, 40, 0, 2);
			Driver.Frames(12);
			Assert.False(ship2.alive);
			Assert.Equal(79, GameData.players[0].levelScore);
			// a mine: +99 to its layer, and it bursts into five fragments
			Ship ship1 = engine.shipManager.shipArray[0];
			Hover(ship1, 300, 60);
			Mine mine = engine.weaponManager.GetFreeMineForPlayer(Player.Index.Player2);
			mine.Place(306 << 12, 65 << 12);
			Driver.Frames(1);
			Assert.False(ship1.alive);
			Assert.Equal(99, GameData.players[1].levelScore);
			Assert.Equal(5, EngineLoop.FindAll<Bullet>().FindAll(b => b.gameObject.activeSelf && b.owningPlayerIdx == 1).Count);

			engine = InLevelTests.Level(LevelSet.Mission, GameMode.MissionCoop, 2);
			ship2 = engine.shipManager.shipArray[1];
			Hover(ship2, 200, 60);
			Bullet bullet = Fire(engine, Player.Index.Player1, 207, 40, 0, 2);
			Driver.Frames(12);
			Assert.True(ship2.alive && bullet.gameObject.activeSelf);
			// an enemy's bullet hits anyone
			Fire(engine, Player.Index.Invalid, 207, 40, 0, 2);
			Driver.Frames(12);
			Assert.False(ship2.alive);
		}

		[Fact]
		public void ATurretShootsAShipAndAPlayerShootsTheTurret()
		{
			GameEngine engine = InLevelTests.Level(LevelSet.Mission);
			Enemy[] enemies = engine.enemyManager.enemies;
			Enemy turret = enemies[0];
			Assert.Equal(3, engine.enemyManager.GetNumLivingEnemies());
			Assert.Contains("enemies: Turret 440,296, SlowBall ", Driver.Screen());

			Ship ship = engine.shipManager.shipArray[0];
			for (int i = 0; i < 90 && ship.alive; i++)
			{
				Hover(ship, turret.x - 28, turret.y - 7);
				Driver.Frames(1);
			}
			Assert.False(engine.map.HitTest(ship));
			Assert.False(ship.alive);
			Assert.Contains(turret.audioFire, AudioSource.oneShots);

			// an enemy's bullet passes through an enemy, a player's destroys it
			Bullet enemyBullet = Fire(engine, Player.Index.Invalid, turret.x, turret.y - 20, 0, 2);
			Driver.Frames(12);
			Assert.True(turret.alive && enemyBullet.gameObject.activeSelf);
			Bullet bullet = Fire(engine, Player.Index.Player1, turret.x, turret.y - 20, 0, 2);
			Driver.Frames(12);
			Assert.False(turret.alive || bullet.gameObject.activeSelf);
			Assert.Equal(2, engine.enemyManager.GetNumLivingEnemies());
			Assert.Contains("Turret 440,296 dead", Driver.Screen());
		}

		[Fact]
		public void MovingEnemiesBounceOffRock()
		{
			GameEngine engine = InLevelTests.Level(LevelSet.Mission);
			Enemy ball = engine.enemyManager.enemies[1];
			Assert.Equal(Enemy.EnemyType.SlowBall, ball.enemyType);
			// just left of the island (its rock from x 188 at this height), heading into it
			ball.x = 176;
			ball.y = 160;
			Set(ball, "px", 176 << 12);
			Set(ball, "py", 160 << 12);
			Set(ball, "vx", 2048);
			Set(ball, "vy", 0);
			int rightmost = 0;
			for (int i = 0; i < 40; i++)
			{
				Driver.Frames(1);
				Assert.False(engine.map.HitTest(ball), "in rock at " + ball.x + "," + ball.y);
				rightmost = System.Math.Max(rightmost, ball.x);
			}
			Assert.True(rightmost > 176 && ball.x < rightmost, "never bounced: " + rightmost + " " + ball.x);
		}

		[Fact]
		public void TheEnemiesSettingChoosesWhichEnemiesPlay()
		{
			TestGame.Start();
			TestGame.Data.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.Off;
			GameEngine engine = InLevelTests.Level(LevelSet.Dogfight, GameMode.Dogfight, 2, 0, false);
			Assert.Equal(0, engine.enemyManager.GetNumLivingEnemies());
			Assert.DoesNotContain("enemies:", Driver.Screen());

			TestGame.Data.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.TurretsOnly;
			engine = InLevelTests.Level(LevelSet.Dogfight, GameMode.Dogfight, 2, 0, false);
			Assert.Equal(1, engine.enemyManager.GetNumLivingEnemies());
			Assert.Contains("enemies: Turret 440,296\n", Driver.Screen());
		}

		[Fact]
		public void WeaponsAreOffWhereTheModeTurnsThemOff()
		{
			TestGame.Start();
			TestGame.Data.gameSetupFrontEnd.weaponsOn = false;
			InLevelTests.Level(LevelSet.Race, GameMode.Race, 1, 0, false);
			Driver.Key("W");
			Driver.Frames(1);
			Assert.DoesNotContain("shots:", Driver.Screen());

			// Dogfight needs them
			InLevelTests.Level(LevelSet.Dogfight, GameMode.Dogfight, 2, 0, false);
			Driver.Key("W");
			Driver.Frames(1);
			Assert.Contains("shots: P1 ", Driver.Screen());
		}
	}
}
