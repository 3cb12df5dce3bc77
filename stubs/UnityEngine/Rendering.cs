// Stand-in for the Unity engine (UnityEngine): screen, cameras, cursor, textures, sprites, materials and renderers; nothing is drawn. Not Unity's code; only what Super Grav calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		static readonly int[,] common = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 } };
		static int w = 1280, h = 720;
		static bool full;
		static Screen() { ResetAll(); }

		// Unity's player keeps the chosen resolution in PlayerPrefs and opens the window with it.
		internal static void ResetAll()
		{
			w = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280);
			h = PlayerPrefs.GetInt("Screenmanager Resolution Height", 720);
			full = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 0) != 0;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get { return full; } set { full = value; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = w, height = h, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get
			{
				var list = new Resolution[common.GetLength(0)];
				for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = common[i, 0], height = common[i, 1], refreshRate = 60 };
				return list;
			}
		}
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			w = width;
			h = height;
			full = fullscreen;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
			PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", full ? 1 : 0);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum CursorMode { Auto = 0, ForceSoftware = 1 }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	// Orthographic camera; rotation about z (the game's snap rotation) is honoured by the point conversions.
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();	// every camera made, so Camera.main need not scan every object
		public Camera() { all.Add(this); }
		float aspectValue;
		bool aspectSet;

		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int pixelWidth { get { return (int)Math.Round(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)Math.Round(Screen.height * rect.height); } }
		public float aspect
		{
			get { return aspectSet ? aspectValue : pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
			set { aspectValue = value; aspectSet = true; }
		}

		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c == null);
				foreach (Camera c in all)
				{
					if (!c.gameObject.isAsset && c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			float x0 = rect.x * Screen.width, y0 = rect.y * Screen.height;
			return new Vector3((position.x - x0) / pixelWidth, (position.y - y0) / pixelHeight, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float ox = (v.x - 0.5f) * 2f * orthographicSize * aspect, oy = (v.y - 0.5f) * 2f * orthographicSize;
			Rotate(ref ox, ref oy, transform.worldAngleZ);
			Vector3 p = transform.position;
			return new Vector3(p.x + ox, p.y + oy, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float ox = position.x - p.x, oy = position.y - p.y;
			Rotate(ref ox, ref oy, -transform.worldAngleZ);
			float vx = ox / (2f * orthographicSize * aspect) + 0.5f, vy = oy / (2f * orthographicSize) + 0.5f;
			return new Vector3(rect.x * Screen.width + vx * pixelWidth, rect.y * Screen.height + vy * pixelHeight, position.z - p.z);
		}

		static void Rotate(ref float x, ref float y, float degrees)
		{
			if (degrees % 360f == 0f) return;
			double a = degrees * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
			float rx = (float)(x * c - y * s), ry = (float)(x * s + y * c);
			x = rx;
			y = ry;
		}
	}

	// Pixels are stored bottom row first, like Unity's.
	public class Texture2D : Object
	{
		readonly int w, h;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public int width { get { return w; } }
		public int height { get { return h; } }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * w + x, result, j * blockWidth, blockWidth);
			return result;
		}

		void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + " " + blockWidth + "x" + blockHeight + " in " + w + "x" + h + ").");
		}
	}

	public class Sprite : Object
	{
		Rect rectValue;
		Texture2D textureValue;
		Vector2 pivotValue;
		float pixelsPerUnitValue;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { textureValue = texture, rectValue = rect, pivotValue = pivot, pixelsPerUnitValue = pixelsPerUnit };
		}

		public Rect rect { get { return rectValue; } }
		public Rect textureRect { get { return rectValue; } }
		public Texture2D texture { get { return textureValue; } }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Renderer : Component
	{
		Material materialValue;
		public bool enabled { get; set; } = true;
		public Material material
		{
			get { if (materialValue == null) materialValue = new Material(); return materialValue; }
			set { materialValue = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
