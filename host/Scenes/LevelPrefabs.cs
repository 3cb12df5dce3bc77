// Super Grav host: the prefabs a level scene's GameEngine instantiates (audio, cameras with their player OSDs,
// weapons with bullets and mines, the in-game OSD with its leaderboard), built in code as prefab assets
// (EngineLoop.creatingAssets) the way the Unity project's prefab files hold them. The host plays Unity's part:
// scenes and prefabs in code, frames run by the Driver. Art and sound are blank placeholders.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class LevelPrefabs
	{
		public static AudioManager AudioManager(SceneKit kit)
		{
			return kit.Prefab(() =>
			{
				GameObject go = kit.Root("AudioManager");
				kit.Audio(go).loop = true;
				AudioManager audioManager = kit.Add<AudioManager>(go);
				audioManager.inGameTracks = Placeholders.Clips("InGameTrack", 3, 180);
				audioManager.resultsTrack = Placeholders.Clip("ResultsTrack", 60);
				return audioManager;
			});
		}

		public static CameraManager CameraManager(SceneKit kit)
		{
			PlayerOSD playerOSD = PlayerOSD(kit);
			return kit.Prefab(() =>
			{
				CameraManager cameraManager = kit.Add<CameraManager>(kit.Root("CameraManager"));
				cameraManager.prefabGameCamera = kit.Prefab(() =>
				{
					GameObject go = kit.Root("GameCamera");
					go.transform.position = new Vector3(0, 0, -10);
					kit.Add<Camera>(go);
					GameCamera gameCamera = kit.Add<GameCamera>(go);
					gameCamera.prefabPlayerOSD = playerOSD;
					return gameCamera;
				});
				return cameraManager;
			});
		}

		// The per-view HUD: one object per mode's OSD (the game shows the one for the mode), result, gift-life and
		// rotate hints, edge markers.
		static PlayerOSD PlayerOSD(SceneKit kit)
		{
			return kit.Prefab(() =>
			{
				GameObject go = kit.Root("PlayerOSD");
				PlayerOSD osd = kit.Add<PlayerOSD>(go);
				osd.resultOSD = kit.Child(go, "resultOSD");
				osd.missionOSD = kit.Child(go, "missionOSD");
				osd.raceOSD = kit.Child(go, "raceOSD");
				osd.dogfightOSD = kit.Child(go, "dogfightOSD");
				osd.hunterOSD = kit.Child(go, "hunterOSD");
				osd.goGiftLifeOSD = kit.Child(go, "goGiftLifeOSD", 0, 0, false);
				osd.goRotateOSD = kit.Child(go, "goRotateOSD", 0, 0, false);

				osd.srFinished = kit.Sr(osd.resultOSD, "srFinished");
				osd.srGameResult = kit.Sr(osd.resultOSD, "srGameResult");
				osd.srMissionCrates = kit.Sr(osd.missionOSD, "srMissionCrates");
				osd.srMissionCrates0 = kit.Sr(osd.missionOSD, "srMissionCrates0");
				osd.srMissionCrates1 = kit.Sr(osd.missionOSD, "srMissionCrates1");
				osd.srCargoHold = kit.Srs(osd.missionOSD, "srCargoHold", 3);
				osd.scoreOSD = kit.Score(osd.missionOSD, "scoreOSD");
				osd.raceTimeOSD = kit.Time(osd.raceOSD, "raceTimeOSD");
				osd.srRaceNewRecord = kit.Sr(osd.raceOSD, "srRaceNewRecord");
				osd.srRaceGate = kit.Sr(osd.raceOSD, "srRaceGate");
				osd.srRaceLap = kit.Sr(osd.raceOSD, "srRaceLap");
				osd.srRaceLap0 = kit.Sr(osd.raceOSD, "srRaceLap0");
				osd.srRaceLap1 = kit.Sr(osd.raceOSD, "srRaceLap1");
				osd.srExtraLives = kit.Sr(osd.dogfightOSD, "srExtraLives");
				osd.srHunterPods = kit.Sr(osd.hunterOSD, "srHunterPods");
				osd.srHunterPods0 = kit.Sr(osd.hunterOSD, "srHunterPods0");
				osd.srHunterPods1 = kit.Sr(osd.hunterOSD, "srHunterPods1");
				osd.srRotateButton = kit.Sr(osd.goRotateOSD, "srRotateButton");
				osd.srEdgeMarkerBase = kit.Srs(go, "srEdgeMarkerBase", 4);
				osd.srEdgeMarkerShip = kit.Srs(go, "srEdgeMarkerShip", 3);

				osd.spritesGameResult = Placeholders.Sprites(7, 24, 8, "GameResult");
				osd.spritesGameResultBig = Placeholders.Sprites(7, 48, 16, "GameResultBig");
				osd.spritesTinyDigit = Placeholders.Sprites(10, 4, 5, "TinyDigit");
				osd.spritesExtraLives = Counted(8, "ExtraLives");	// [i] shows i + 1 spare ships
				osd.spritesMineOSD = Counted(20, "Mines");	// [i] shows i + 1 mines
				osd.spritesRaceGate = Placeholders.Sprites(CaveLayout.GatePosts.Length, 8, 8, "NextGate");
				osd.spritesCrates = Placeholders.Sprites(3, 8, 8, "CrateIcon");
				kit.Fill(osd, "prefabTouchButtons", "touchButtons", "gameCamera");
				return osd;
			});
		}

		// Sprites that show a count from 1, named by it.
		static Sprite[] Counted(int count, string name)
		{
			Sprite[] sprites = Placeholders.Sprites(count, 24, 8);
			for (int i = 0; i < count; i++)
			{
				sprites[i].name = name + (i + 1);
			}
			return sprites;
		}

		public static WeaponManager WeaponManager(SceneKit kit)
		{
			return kit.Prefab(() =>
			{
				WeaponManager weaponManager = kit.Add<WeaponManager>(kit.Root("WeaponManager"));
				weaponManager.prefabBullet = kit.Prefab(() =>
				{
					GameObject go = kit.Root("Bullet");
					kit.Add<SpriteRenderer>(go).sprite = kit.NamedSprite("Bullet");
					return kit.Add<Bullet>(go);
				});
				weaponManager.prefabMine = kit.Prefab(() =>
				{
					GameObject go = kit.Root("Mine");
					kit.Add<SpriteRenderer>(go);
					kit.Audio(go, Placeholders.Clip("MineExplosion", 1.0f));
					Mine mine = kit.Add<Mine>(go);
					kit.Fill(mine, "gameEngine");
					return mine;
				});
				return weaponManager;
			});
		}

		// The overlay camera (the main camera of a level: full screen, tagged MainCamera), its click sound, the
		// split-screen lines, the results buttons and texts, the mission result with stars, and the 3-row
		// leaderboard prefab.
		public static InGameOSD InGameOSD(SceneKit kit)
		{
			LeaderboardOSD leaderboard = kit.Prefab(() => FrontEndScene.Leaderboard(kit, kit.Root("LeaderboardOSD"), null, 3));
			return kit.Prefab(() =>
			{
				GameObject go = kit.Root("InGameOSD");
				go.transform.position = new Vector3(0, 0, -10);
				kit.MainCamera(go);
				kit.Audio(go, Placeholders.Clip("Click", 0.1f));
				InGameOSD osd = kit.Add<InGameOSD>(go);
				osd.splitLine = kit.Srs(go, "SplitLine", 2, kit.blank);
				GameObject starsObject = kit.Child(go, "missionStarsOSD", 0, 0, false);
				osd.missionStarsOSD = kit.Add<MissionStarsOSD>(starsObject);
				kit.Fill(osd.missionStarsOSD);
				osd.prefabLeaderboardOSD = leaderboard;
				kit.Fill(osd, "theCamera", "leaderboardOSD");
				return osd;
			});
		}
	}
}
