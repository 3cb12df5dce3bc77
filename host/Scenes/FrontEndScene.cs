// Super Grav host: the FrontEnd scene (menus), built in code as the Unity scene file would hold it:
// the main camera carrying FrontEndGUI and its two AudioSources (music, sound effects), the title sprites, the map
// thumbnail, the records OSDs, the leaderboard, the player setup and handicap boxes and the views, with FrontEndGUI's
// public fields wired to them. Art and sound are blank placeholders.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class FrontEndScene
	{
		public static void Build()
		{
			SceneKit kit = new SceneKit();

			GameObject cameraObject = kit.Root("Main Camera");
			cameraObject.transform.position = new Vector3(0, 0, -10);
			Camera camera = kit.MainCamera(cameraObject);
			FrontEndGUI gui = kit.Add<FrontEndGUI>(cameraObject);
			kit.Audio(cameraObject);	// [0] music
			kit.Audio(cameraObject);	// [1] sound effects

			// Titles and logo.
			gui.spriteSuperGravTitleLandscape = Placeholders.Sprite(240, 40, "SuperGravTitleLandscape");
			gui.spriteSuperGravTitlePortrait = Placeholders.Sprite(120, 80, "SuperGravTitlePortrait");
			gui.srSuperGravTitle = kit.Sr(kit.Root("SuperGravTitle"), "Sprite", gui.spriteSuperGravTitleLandscape);
			gui.spriteGravitationTitle = Placeholders.Sprite(160, 32, "GravitationTitle");
			gui.srGravitationTitle = kit.Sr(kit.Root("GravitationTitle"), "Sprite");
			gui.srLogo = kit.Sr(kit.Root("Logo"), "Sprite", Placeholders.Sprite(48, 16, "Logo"));
			gui.textVersion = kit.Text(kit.Root("Version"), "textVersion");
			gui.backButtonPixelText = kit.Text(kit.Root("BackButton"), "backButtonPixelText");
			gui.helpText = kit.Text(kit.Root("HelpText"), "helpText", "", 0, 0, 512);

			// Map thumbnail, with the racing line and the flashing lock texts.
			gui.goMapThumbnail = kit.Root("MapThumbnail");
			gui.srMapThumbnail = kit.Sr(gui.goMapThumbnail, "Thumbnail");
			gui.srMapThumbnailRacingLine = kit.Sr(gui.goMapThumbnail, "RacingLine");
			gui.mapDemoLockedPixelText = kit.Text(gui.goMapThumbnail, "mapDemoLockedPixelText", "Demo Locked", 0, -30, 32, false);
			gui.mapLockedPixelText = kit.Text(gui.goMapThumbnail, "mapLockedPixelText", "Locked", 0, -30, 32, false);
			gui.missionMapThumbnails = Placeholders.Sprites(27, 64, 40, "MissionMap");
			gui.raceMapThumbnails = Placeholders.Sprites(9, 64, 40, "RaceMap");
			gui.raceMapThumbnailRacingLines = Placeholders.Sprites(9, 64, 40, "RaceMapLine");
			gui.dogfightMapThumbnails = Placeholders.Sprites(3, 64, 40, "DogfightMap");
			gui.gravitationMapThumbnails = Placeholders.Sprites(18, 64, 40, "GravitationMap");
			gui.gravitationMapRacingLines = Placeholders.Sprites(18, 64, 40, "GravitationMapLine");
			gui.colMissionMaps = Placeholders.Colors(27, Color.white);
			gui.colRaceMaps = Placeholders.Colors(9, Color.white);
			gui.colDogfightMaps = Placeholders.Colors(3, Color.white);
			gui.colGravitationBigMaps = Placeholders.Colors(9, Color.white);

			// Records: mission stars and scores, race record time and name, replay/demo buttons.
			GameObject starsObject = kit.Root("MissionStarsOSD");
			gui.missionStarsOSD = kit.Add<MissionStarsOSD>(starsObject);
			kit.Fill(gui.missionStarsOSD);
			gui.goRaceRecord = kit.Root("RaceRecord");
			gui.raceRecordTimeOSD = kit.Time(gui.goRaceRecord, "raceRecordTimeOSD");
			gui.raceRecordGamerTagPixelText = kit.Text(gui.goRaceRecord, "raceRecordGamerTagPixelText", "", 0, -10, 64);
			gui.goViewReplayOrDemo = kit.Root("ViewReplayOrDemo");
			gui.viewReplayPixelText = kit.Text(gui.goViewReplayOrDemo, "viewReplayPixelText", "", -70, -100);
			gui.viewDemoPixelText = kit.Text(gui.goViewReplayOrDemo, "viewDemoPixelText", "", 70, -100);
			gui.srDemoCountdownBar = kit.Sr(gui.goViewReplayOrDemo, "DemoCountdownBar", kit.blank);

			gui.leaderboardOSD = Leaderboard(kit, kit.Root("LeaderboardOSD"), camera, 10);
			gui.leaderboardOSD.justify = LeaderboardOSD.Justify.TopCenter;	// the front end centres its leaderboard (the in-game one sets its own)

			// Views shown by menu (the game shows and hides them).
			gui.gamepadSetup = kit.Add<GamepadSetup>(kit.Root("GamepadSetup", false));
			gui.gamepadSetup.playerIndex = Player.Index.Player1;
			gui.gamepadSetup.pixelTextButtonIndex = new PixelText[20];
			for (int i = 0; i < gui.gamepadSetup.pixelTextButtonIndex.Length; i++)
			{
				gui.gamepadSetup.pixelTextButtonIndex[i] = kit.Text(gui.gamepadSetup.gameObject, "pixelTextButtonIndex" + i, "", 0, -10 * i);
			}
			kit.Fill(gui.gamepadSetup);
			gui.keyboardSetup = kit.Add<KeyboardSetup>(kit.Root("KeyboardSetup", false));
			kit.Fill(gui.keyboardSetup);
			// the key names laid out apart (the menu's mouse buttons lie over them): steering and thrust in a
			// column, the three Fire 1 and the three Fire 2 keys in two rows
			KeyboardSetup keys = gui.keyboardSetup;
			PixelText[] column = { keys.pixelTextKeyLeft, keys.pixelTextKeyRight, keys.pixelTextKeyThrust, keys.pixelTextKeyRevThrust, keys.pixelTextKeyAirbrake };
			PixelText[] fireKeys = { keys.pixelTextKeyFire1_1, keys.pixelTextKeyFire1_2, keys.pixelTextKeyFire1_3, keys.pixelTextKeyFire2_1, keys.pixelTextKeyFire2_2, keys.pixelTextKeyFire2_3 };
			for (int i = 0; i < column.Length; i++)
			{
				Place(column[i], -100, 50 - 20 * i);
			}
			for (int i = 0; i < fireKeys.Length; i++)
			{
				Place(fireKeys[i], 50 * (i % 3), 50 - 40 * (i / 3));
			}
			gui.helpView = kit.Add<HelpView>(kit.Root("HelpView", false));
			kit.Fill(gui.helpView);
			gui.achievementsView = kit.Add<AchievementsView>(kit.Root("AchievementsView", false));
			gui.achievementsView.srAchievements = kit.Srs(gui.achievementsView.gameObject, "Achievement", (int)Achievements.AchievementID.Num);
			kit.Fill(gui.achievementsView);
			gui.creditsView = kit.Add<CreditsView>(kit.Root("CreditsView", false));
			kit.Fill(gui.creditsView);
			gui.edgeBorderSet = kit.Add<EdgeBorderSet>(kit.Root("EdgeBorderSet"));
			gui.edgeBorderSet.srBorders = kit.Srs(gui.edgeBorderSet.gameObject, "Border", 4, kit.NamedSprite("RedPixel"));
			foreach (SpriteRenderer border in gui.edgeBorderSet.srBorders)
			{
				border.gameObject.SetActive(false);
			}

			gui.playerSetup = new PlayerSetup[4];
			gui.playerHandicap = new PlayerHandicap[4];
			for (int i = 0; i < 4; i++)
			{
				gui.playerSetup[i] = PlayerSetupBox(kit, i);
				gui.playerHandicap[i] = PlayerHandicapBox(kit, i);
			}

			gui.demoReplaysPrefab = kit.Prefab(() => DemoFiles.Wire(kit.Add<DemoReplays>(kit.Root("DemoReplays"))));

			gui.audioTitleMusic = Placeholders.Clip("TitleMusic", 180);
			gui.audioRecordsMusic = Placeholders.Clip("RecordsMusic", 180);
			gui.audioCreditsMusic = Placeholders.Clip("CreditsMusic", 180);
			kit.Fill(gui, "srLogoBottomLeft");	// the bottom-left logo is not in this (Steam) build's scene
			kit.Finish();
		}

		// A LeaderboardOSD with its rows prefab (also the in-game OSD's leaderboard prefab, with numRows set by code).
		public static LeaderboardOSD Leaderboard(SceneKit kit, GameObject go, Camera camera, int numRows)
		{
			LeaderboardOSD leaderboard = kit.Add<LeaderboardOSD>(go);
			leaderboard.theCamera = camera;
			leaderboard.numRows = numRows;
			leaderboard.rowSpacing = 10;
			leaderboard.showLeadingZeros = false;
			leaderboard.showReplayRs = true;
			leaderboard.goLeaderboard = kit.Child(go, "Leaderboard", 0, 0, false);
			leaderboard.headerPixelText = kit.Text(leaderboard.goLeaderboard, "headerPixelText", "", 0, 8, 64);
			leaderboard.srChangeTypeDown = kit.Sr(leaderboard.goLeaderboard, "ChangeTypeDown");
			leaderboard.srChangeTypeUp = kit.Sr(leaderboard.goLeaderboard, "ChangeTypeUp");
			leaderboard.srPageUp = kit.Sr(leaderboard.goLeaderboard, "PageUp");
			leaderboard.srPageDown = kit.Sr(leaderboard.goLeaderboard, "PageDown");
			leaderboard.colorGamerTagNormal = Color.white;
			leaderboard.colorGamerTagSignedIn = Color.yellow;
			leaderboard.colorReplayR = Color.green;
			leaderboard.colorNumLevels = Color.grey;
			leaderboard.prefabLeaderboardRowOSD = kit.Prefab(() =>
			{
				GameObject rowObject = kit.Root("LeaderboardRowOSD");
				LeaderboardRowOSD row = kit.Add<LeaderboardRowOSD>(rowObject);
				row.spriteStars = Placeholders.Sprites(4, 24, 8, "Stars");
				row.spriteNumPlayers = Placeholders.Sprites(5, 8, 8, "NumPlayers");
				row.rankPixelText = kit.Text(rowObject, "rankPixelText", "", 0, 0, 4);
				row.scoreOSD = kit.Score(rowObject, "scoreOSD", 70);
				row.timeOSD = kit.Time(rowObject, "timeOSD", 70);
				row.gamerTagsPixelText = kit.Text(rowObject, "gamerTagsPixelText", "", 130, 0, 64);
				row.replayOrNumLevelsPixelText = kit.Text(rowObject, "replayOrNumLevelsPixelText", "", 120, 0, 4);
				kit.Fill(row);
				return row;
			});
			kit.Fill(leaderboard);
			return leaderboard;
		}

		static PlayerSetup PlayerSetupBox(SceneKit kit, int index)
		{
			GameObject go = kit.Root("PlayerSetup" + (index + 1), false);
			PlayerSetup box = kit.Add<PlayerSetup>(go);
			box.playerIndex = (Player.Index)index;
			box.colorEditingName = Color.yellow;
			box.colorNotOK = Color.grey;
			box.colorOK = Color.white;
			box.colorInputType = Color.white;
			box.colorInputTypeNone = Color.grey;
			box.colorGamerTagNormal = Color.white;
			box.colorGamerTagSignedIn = Color.yellow;
			box.srBoxLines = kit.Srs(go, "BoxLine", 4, kit.blank);
			box.srBases = kit.Srs(go, "Base", 4, kit.blank);
			box.gamerTagEditPixelText = kit.Text(go, "gamerTagEditPixelText", "", -40, 20, 12);
			box.okPixelText = kit.Text(go, "okPixelText", "OK", 36, -12);
			kit.Fill(box);
			// the four buttons apart in the box, as the mouse tests them: Ship and Difficulty, then Edit Name and OK
			Place(box.srChangeShipButton, -44, 4);
			Place(box.changeShipPixelText, -36, 4);
			Place(box.srDifficultyButton, 4, 4);
			Place(box.difficultyPixelText, 12, 4);
			Place(box.srEditNameButton, -44, -12);
			Place(box.editNamePixelText, -36, -12);
			Place(box.srOkButton, 28, -12);
			Place(box.srShip, 40, 20);
			Place(box.inputTypePixelText, -40, -28);
			return box;
		}

		static PlayerHandicap PlayerHandicapBox(SceneKit kit, int index)
		{
			GameObject go = kit.Root("PlayerHandicap" + (index + 1), false);
			PlayerHandicap box = kit.Add<PlayerHandicap>(go);
			box.playerIndex = (Player.Index)index;
			box.colorNotOK = Color.grey;
			box.colorOK = Color.white;
			box.colorGamerTagNormal = Color.white;
			box.colorGamerTagSignedIn = Color.yellow;
			box.srBoxLines = kit.Srs(go, "BoxLine", 4, kit.blank);
			box.srCrates = kit.Srs(go, "Crate", 3, kit.blank);
			box.srPowerups = kit.Srs(go, "Powerup", 8, kit.blank);
			box.srPowerupSwitch = kit.Srs(go, "PowerupSwitch", 8, kit.blank);
			box.resetPixelText = kit.Text(go, "resetPixelText", "Reset", -36, -24);
			box.okPixelText = kit.Text(go, "okPixelText", "OK", 36, -24);
			kit.Fill(box);
			// the slots apart, as the mouse tests them: four switches, the crates (weight), four switches
			for (int i = 0; i < 8; i++)
			{
				float x = i < 4 ? -52 + 11 * i : 8 + 11 * (i - 4);
				Place(box.srPowerupSwitch[i], x, -8);
				Place(box.srPowerups[i], x, -11);
			}
			for (int i = 0; i < box.srCrates.Length; i++)
			{
				Place(box.srCrates[i], -5, -8 + 6 * i);
			}
			Place(box.srResetButton, -44, -24);
			Place(box.srOkButton, 28, -24);
			Place(box.gamerTagPixelText, -40, 24);
			Place(box.srShip, 40, 24);
			return box;
		}

		static void Place(Component component, float x, float y)
		{
			component.transform.localPosition = new Vector3(x, y, 0);
		}
	}
}
