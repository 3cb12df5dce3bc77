// Super Grav host: the scene list and project settings, as Unity's build settings and script execution order
// would hold them. The host plays Unity's part: it builds each scene in code (the builders in this folder) and
// runs the frames (Driver).
using System;
using UnityEngine;

namespace SuperGrav.Host
{
	public static class Scenes
	{
		static bool registered;

		// Registers every scene builder, the level-name resolver, the execution order and the Resources
		// placeholders. Safe to call more than once (tests).
		public static void RegisterAll()
		{
			if (registered)
			{
				return;
			}
			registered = true;

			EngineLoop.RegisterScene("TitleScreen", TitleScreenScene.Build);
			EngineLoop.RegisterScene("FrontEnd", FrontEndScene.Build);
			EngineLoop.RegisterScene(MatchFourScene.Name, MatchFourScene.Build);
			EngineLoop.sceneResolver = name => IsLevelScene(name) ? () => LevelScene.Build(name) : (Action)null;

			// Script execution order: InputManager stores this frame's axis values after every reader
			// has compared against the previous ones; GameEngine starts after Ship, Map and ShipManager have.
			EngineLoop.SetExecutionOrder(typeof(InputManager), 1000);
			EngineLoop.SetExecutionOrder(typeof(GameEngine), 100);

			Placeholders.RegisterResources();
		}

		// Level scenes: GameData's level-set prefix + level number (Mission1-27, Race1-9, Dogfight1-3,
		// Gravitation1-18), and TitleDemo (the attract-mode demo level).
		public static bool IsLevelScene(string name)
		{
			if (name == "TitleDemo")
			{
				return true;
			}
			for (int set = 0; set < GameData.levelSetLevelPrefix.Length; set++)
			{
				string prefix = GameData.levelSetLevelPrefix[set];
				if (name.StartsWith(prefix, StringComparison.Ordinal) && int.TryParse(name.Substring(prefix.Length), out int number))
				{
					return number >= 1 && number <= GameData.numLevelsTotalForLevelSet[set] && name == prefix + number;
				}
			}
			return false;
		}
	}
}
