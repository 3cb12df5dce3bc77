// Super Grav host: the built-in demo replays. In Unity they are TextAssets dragged onto the DemoReplays prefab;
// here they are replay files (made by the game itself, as it saves UserReplay.rpl) in the DemoReplays folder next
// to the host program, named Attract<n>.rpl (attract mode, in order from 1), Mission<n>.rpl, Race<n>.rpl and
// RaceGravitation<n>.rpl (the level menus' "View Demo", n the level number). Missing files leave no demo.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SuperGrav.Host
{
	public static class DemoFiles
	{
		// The folder read; tests may point it elsewhere.
		public static string folder = Path.Combine(AppContext.BaseDirectory, "DemoReplays");

		public static DemoReplays Wire(DemoReplays demoReplays)
		{
			List<TextAsset> attract = new List<TextAsset>();
			for (int n = 1; Load("Attract" + n) is TextAsset demo; n++)
			{
				attract.Add(demo);
			}
			demoReplays.attractModeDemoReplays = attract.ToArray();
			demoReplays.missionDemoReplays = PerLevel("Mission", GameData.numLevelsTotalForLevelSet[(int)LevelSet.Mission]);
			demoReplays.raceDemoReplays = PerLevel("Race", GameData.numLevelsTotalForLevelSet[(int)LevelSet.Race]);
			demoReplays.raceGravitationDemoReplays = PerLevel("RaceGravitation", GameData.numLevelsTotalForLevelSet[(int)LevelSet.Gravitation]);
			return demoReplays;
		}

		static TextAsset[] PerLevel(string prefix, int count)
		{
			TextAsset[] demos = new TextAsset[count];
			for (int i = 0; i < count; i++)
			{
				demos[i] = Load(prefix + (i + 1));
			}
			return demos;
		}

		static TextAsset Load(string name)
		{
			string path = Path.Combine(folder, name + ".rpl");
			return File.Exists(path) ? new TextAsset(File.ReadAllBytes(path)) : null;
		}
	}
}
