// Super Grav host: the TitleScreen scene (the boot scene), built in code as the Unity scene file would hold it:
// an orthographic main camera carrying TitleScreen, the title banner and the two explosion sounds.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class TitleScreenScene
	{
		public static void Build()
		{
			SceneKit kit = new SceneKit();

			GameObject cameraObject = kit.Root("Main Camera");
			cameraObject.transform.position = new Vector3(0, 0, -10);
			kit.MainCamera(cameraObject);
			TitleScreen titleScreen = kit.Add<TitleScreen>(cameraObject);

			titleScreen.spriteLandscape = Placeholders.Sprite(240, 40, "SuperGravTitleLandscape");
			titleScreen.spritePortrait = Placeholders.Sprite(120, 80, "SuperGravTitlePortrait");
			titleScreen.title = kit.Add<SpriteRenderer>(kit.Root("Title"));
			titleScreen.title.sprite = titleScreen.spriteLandscape;
			titleScreen.explode1 = kit.Audio(kit.Child(cameraObject, "Explode1"), Placeholders.Clip("Explode1", 1.5f));
			titleScreen.explode2 = kit.Audio(kit.Child(cameraObject, "Explode2"), Placeholders.Clip("Explode2", 1.5f));

			kit.Finish();
		}
	}
}
