// Super Grav host: blank placeholder assets. The host plays Unity's part (it builds each scene in code as the
// Unity scene files would, and runs the frames); the game's art and audio are not part of the code, so every
// sprite, texture and clip a scene references is a blank stand-in of a plausible size. Only pixels that the game
// reads for collision (map, ships) are drawn, by the level builder.
using System.Collections.Generic;
using UnityEngine;

namespace SuperGrav.Host
{
	public static class Placeholders
	{
		// A transparent texture of the given size (new Texture2D is all clear).
		public static Texture2D Texture(int width, int height)
		{
			return new Texture2D(width, height);
		}

		// A blank sprite covering a whole texture, pivot at the centre, one pixel per unit (the game's pixel art).
		public static Sprite Sprite(int width, int height, string name = null)
		{
			return SpriteOf(Texture(width, height), name);
		}

		public static Sprite SpriteOf(Texture2D texture, string name = null)
		{
			Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1.0f);
			if (name != null)
			{
				sprite.name = name;
			}
			return sprite;
		}

		// Distinct blank sprites (distinct objects, so a screen dump can tell digit 3 from digit 7 by identity).
		public static Sprite[] Sprites(int count, int width, int height, string name = null)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = Sprite(width, height, name == null ? null : name + i);
			}
			return sprites;
		}

		public static AudioClip Clip(string name, float length = 1.0f)
		{
			return new AudioClip(name, length);
		}

		public static AudioClip[] Clips(string name, int count, float length = 1.0f)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
			{
				clips[i] = Clip(name + i, length);
			}
			return clips;
		}

		// A PixelText font: glyphs for ASCII 33..126 plus the fallback at index 94, each 5x8 like the game's font.
		public static Sprite[] Font()
		{
			return Sprites(95, 5, 8, "Glyph");
		}

		public static Color[] Colors(int count, Color color)
		{
			Color[] colors = new Color[count];
			for (int i = 0; i < count; i++)
			{
				colors[i] = color;
			}
			return colors;
		}

		// What Resources.Load finds: the menu GUISkin, and the cursor and button textures for pixel scales 1..12
		// (GUIManager.Start and RefreshLoadedTextures).
		public static void RegisterResources()
		{
			Dictionary<string, Object> resources = EngineLoop.resources;
			resources["GUI/GUIMenus"] = new GUISkin();
			for (int scale = 1; scale <= 12; scale++)
			{
				resources["Cursor/CursorArrow" + scale + "px"] = Texture(3 * scale, 3 * scale);
				resources["GUI/GUIButton" + scale + "px"] = Texture(16 * scale, 16 * scale);
			}
		}
	}
}
