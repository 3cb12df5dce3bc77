// Super Grav host: the match-four minigame scene, built in code as the Unity scene file would hold it:
// the main camera, and the Board with its two AudioSources (music with its clip, sound effects), the bottom-left
// hole, the lever, the red and yellow chip prefabs and the four texts. Art and sound are blank placeholders.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class MatchFourScene
	{
		public const string Name = "MatchFour";

		public static void Build()
		{
			SceneKit kit = new SceneKit();

			GameObject cameraObject = kit.Root("Main Camera");
			cameraObject.transform.position = new Vector3(0, 0, -10);
			kit.MainCamera(cameraObject);

			GameObject boardObject = kit.Root("Board");
			Board board = kit.Add<Board>(boardObject);
			kit.Audio(boardObject, Placeholders.Clip("MatchFourMusic", 180));	// [0] music
			kit.Audio(boardObject);	// [1] sound effects
			board.width = 7;
			board.height = 6;
			board.srHoleBottomLeft = kit.Sr(boardObject, "HoleBottomLeft", Placeholders.Sprite(16, 16, "Hole"), -48, -48);
			// the lever: a one-pixel bar scaled to its size (Board reads its width from localScale.x) and the tab above it
			board.srLeverBar = kit.Sr(boardObject, "LeverBar", Placeholders.Sprite(1, 1, "LeverBar"), 72, -16);
			board.srLeverBar.transform.localScale = new Vector3(4, 16, 1);
			board.srLeverTab = kit.Sr(boardObject, "LeverTab", Placeholders.Sprite(8, 6, "LeverTab"), 72, -5);
			board.prefabRedChip = Chip(kit, "RedChip");
			board.prefabYellowChip = Chip(kit, "YellowChip");
			board.textMain = kit.Text(boardObject, "textMain", "", 0, 72, 64);
			board.textP1 = kit.Text(boardObject, "textP1", "", -120, 56, 64);
			board.textP2 = kit.Text(boardObject, "textP2", "", 40, 56, 64);
			board.textHelp = kit.Text(boardObject, "textHelp", "", 0, -72, 64);
			board.audioHits = Placeholders.Clips("Hit", 4, 0.3f);
			kit.Fill(board);

			kit.Finish();
		}

		static GameObject Chip(SceneKit kit, string name)
		{
			return kit.Prefab(() =>
			{
				GameObject chip = kit.Root(name);
				kit.Add<SpriteRenderer>(chip).sprite = Placeholders.Sprite(14, 14, name);
				return chip;
			});
		}
	}
}
