// Super Grav host: the level scene, one builder for every level name (Mission1-27, Race1-9, Dogfight1-3,
// Gravitation1-18) and TitleDemo, built in code as a Unity level scene would hold it, on the one
// placeholder layout (CaveLayout): GameEngine with its prefabs (audio, cameras, weapons, replay, in-game OSD),
// ShipManager with four Ships, the Map (TileMap, bases, gates, race start points), and the enemy, crate and pod
// managers with their children, and the mission controls overlay. Art and sound are blank placeholders except the pixels read for collision.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class LevelScene
	{
		public static void Build(string sceneName)
		{
			SceneKit kit = new SceneKit();

			// Placed first so that their Awake (crates counted, enemies and pods gathered) precedes GameEngine's.
			BuildMap(kit, sceneName);
			BuildShips(kit);
			BuildEnemies(kit);
			BuildCrates(kit);
			BuildPods(kit);
			BuildHelpText(kit);

			GameObject engineObject = kit.Root("GameEngine");
			GameEngine engine = kit.Add<GameEngine>(engineObject);
			kit.Audio(engineObject);
			engine.raceCountdownPip = Placeholders.Clip("RaceCountdownPip", 0.2f);
			engine.raceCountdownGo = Placeholders.Clip("RaceCountdownGo", 0.5f);
			engine.prefabAudioManager = LevelPrefabs.AudioManager(kit);
			engine.prefabCameraManager = LevelPrefabs.CameraManager(kit);
			engine.prefabWeaponManager = LevelPrefabs.WeaponManager(kit);
			engine.prefabReplayManager = kit.Prefab(() => kit.Add<ReplayManager>(kit.Root("ReplayManager")));
			engine.prefabInGameOSD = LevelPrefabs.InGameOSD(kit);

			kit.Finish();
		}

		static void BuildMap(SceneKit kit, string sceneName)
		{
			GameObject mapObject = kit.Root("Map");
			kit.Add<SpriteRenderer>(mapObject);
			TileMap tileMap = kit.Add<TileMap>(mapObject);
			Map map = kit.Add<Map>(mapObject);
			map.type = MapType.Tiled;
			tileMap.tileMapSourceSprite = CaveLayout.SourceSprite();
			tileMap.tileSet = CaveLayout.TileSet();
			tileMap.mapColor = Color.white;

			map.bases = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				SpriteRenderer pad = kit.Sr(mapObject, "Base" + (i + 1), kit.NamedSprite("Base"), CaveLayout.BasePositions[i].x, CaveLayout.BasePositions[i].y);
				pad.transform.localScale = new Vector3(CaveLayout.BaseSize.x, CaveLayout.BaseSize.y, 1);
				map.bases[i] = pad.gameObject;
			}

			map.gates = new Gate[CaveLayout.GatePosts.Length];
			for (int i = 0; i < map.gates.Length; i++)
			{
				GameObject gateObject = kit.Child(mapObject, "Gate" + (i + 1));
				Gate gate = kit.Add<Gate>(gateObject);
				gate.gateIndex = i;
				gate.srPostLeft = kit.Sr(gateObject, "PostLeft", kit.NamedSprite("GatePost"), CaveLayout.GatePosts[i][0].x, CaveLayout.GatePosts[i][0].y);
				gate.srPostRight = kit.Sr(gateObject, "PostRight", kit.NamedSprite("GatePost"), CaveLayout.GatePosts[i][1].x, CaveLayout.GatePosts[i][1].y);
				map.gates[i] = gate;
			}

			bool raceMap = sceneName.StartsWith("Race") || sceneName.StartsWith("Gravitation");
			map.raceStartPoints = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				Vector2 start = raceMap ? CaveLayout.RaceStartPosition(i) : CaveLayout.StartPosition(i);
				map.raceStartPoints[i] = kit.Child(mapObject, "RaceStartPoint" + (i + 1), start.x, start.y);
			}

			map.gateFlashPrefab = kit.Prefab(() =>
			{
				GameObject flashObject = kit.Root("GateFlash");
				GateFlash flash = kit.Add<GateFlash>(flashObject);
				flash.spritesNormal = Placeholders.Sprites(CaveLayout.GatePosts.Length, 8, 8, "GatePostNormal");
				flash.spritesLit = Placeholders.Sprites(CaveLayout.GatePosts.Length, 8, 8, "GatePostLit");
				kit.Fill(flash);
				return flash;
			});
			map.borderPrefab = kit.Prefab(() =>
			{
				GameObject border = kit.Root("Border");
				kit.Add<MeshRenderer>(border).material = new Material();
				return border;
			});
			map.borderEnabled = true;
		}

		static void BuildShips(SceneKit kit)
		{
			GameObject managerObject = kit.Root("ShipManager");
			ShipManager shipManager = kit.Add<ShipManager>(managerObject);
			shipManager.spritesAlive = CaveLayout.ShipSprites();
			shipManager.spritesExploding = Placeholders.Sprites(16, 15, 15, "ShipExploding");
			shipManager.spritesThrust = Placeholders.Sprites(36, 15, 15, "ShipThrust");

			for (int i = 0; i < 4; i++)
			{
				Vector2 start = CaveLayout.StartPosition(i);
				GameObject shipObject = kit.Child(managerObject, "Ship" + (i + 1), start.x, start.y);
				shipObject.tag = "ShipP" + (i + 1);
				shipObject.layer = LayerMask.NameToLayer("Player" + (i + 1));
				Ship ship = kit.Add<Ship>(shipObject);
				ship.playerIndex = (Player.Index)i;
				ship.angle = 0;
				ship.spriteRenderer = kit.Add<SpriteRenderer>(shipObject);
				ship.spriteRenderer.sprite = shipManager.spritesAlive[0];
				ship.audioSource = kit.Audio(shipObject);
				ship.audioThrust = kit.Audio(kit.Child(shipObject, "Thrust"), Placeholders.Clip("Thrust", 2.0f));
				ship.audioThrust.loop = true;
				ship.thrustRenderer = kit.Sr(shipObject, "ThrustSprite");
				kit.Fill(ship, "playerOSD");
			}
		}

		static void BuildEnemies(SceneKit kit)
		{
			GameObject managerObject = kit.Root("EnemyManager");
			kit.Add<EnemyManager>(managerObject);
			Enemy.EnemyType[] types = { Enemy.EnemyType.Turret, Enemy.EnemyType.SlowBall, Enemy.EnemyType.Military };
			for (int i = 0; i < types.Length; i++)
			{
				Vector2 at = CaveLayout.EnemyPositions[i];
				GameObject enemyObject = kit.Child(managerObject, "Enemy" + types[i], at.x, at.y);
				kit.Add<SpriteRenderer>(enemyObject).sprite = kit.NamedSprite("Enemy" + types[i]);
				kit.Audio(enemyObject);
				Enemy enemy = kit.Add<Enemy>(enemyObject);
				enemy.enemyType = types[i];
				enemy.bodyExtent = types[i] == Enemy.EnemyType.Turret ? 4 : 5;
				enemy.spritesArmSide = Placeholders.Sprites(2, 11, 11, "EnemyArm");
				kit.Fill(enemy);
			}
		}

		static void BuildCrates(SceneKit kit)
		{
			GameObject managerObject = kit.Root("CrateManager");
			CrateManager crateManager = kit.Add<CrateManager>(managerObject);
			crateManager.crateArray = new Crate[CaveLayout.CratePositions.Length];
			for (int i = 0; i < crateManager.crateArray.Length; i++)
			{
				Vector2 at = CaveLayout.CratePositions[i];
				GameObject crateObject = kit.Child(managerObject, "Crate" + (i + 1), at.x, at.y);
				kit.Add<SpriteRenderer>(crateObject).sprite = kit.NamedSprite("Crate");
				Crate crate = kit.Add<Crate>(crateObject);
				crate.crateType = i % 3;
				crate.playerBaseIndex = (Player.Index)CaveLayout.CrateBases[i];
				crateManager.crateArray[i] = crate;
			}
		}

		// The controls overlay of the mission levels (InGameHelpText shows it while it is wanted).
		static void BuildHelpText(SceneKit kit)
		{
			GameObject go = kit.Root("InGameHelpText");
			InGameHelpText help = kit.Add<InGameHelpText>(go);
			help.helperView = kit.Child(go, "helperView", 0, 0, false);
			help.keyboardHelperView = kit.Child(help.helperView, "keyboardHelperView");
			help.gamepadHelperView = kit.Child(help.helperView, "gamepadHelperView");
			Vector2 start = CaveLayout.StartPosition(0);
			help.landHereText = kit.Text(help.helperView, "landHereText", "Land here", start.x, start.y + 24);
			help.returnToBaseText = kit.Text(help.helperView, "returnToBaseText", "Return crates to base", start.x, start.y + 40);
			kit.Fill(help);
		}

		static void BuildPods(SceneKit kit)
		{
			GameObject managerObject = kit.Root("PodManager");
			PodManager podManager = kit.Add<PodManager>(managerObject);
			podManager.spritesPodType = Placeholders.Sprites((int)PodType.Num, 9, 9, "Pod");
			PodType[] persistentTypes = { PodType.ExtraLife, PodType.TripleShot, PodType.ReverseGravity };
			for (int i = 0; i <= persistentTypes.Length; i++)
			{
				Vector2 at = CaveLayout.PodPositions[i];
				bool persistent = i < persistentTypes.Length;
				GameObject podObject = kit.Child(managerObject, persistent ? "Pod" + persistentTypes[i] : "RandomPod", at.x, at.y);
				kit.Add<SpriteRenderer>(podObject);
				Pod pod = kit.Add<Pod>(podObject);
				pod.persistent = persistent;
				pod.podType = persistent ? persistentTypes[i] : PodType.ExtraLife;
			}
		}
	}
}
