// Super Grav host: the one placeholder level layout every level scene shares (the real maps are art, not code).
// The host plays Unity's part, building scenes in code; this file draws what the game reads as pixels: the TileMap
// source texture (one pixel per tile corner: black = air, white = rock), the tile set whose pixels make the
// collision map, and the ships' 15x15 collision masks. The cave is a walled box of 64x40 tiles of 8 pixels (512x320
// pixels) with a rock island in the middle, so a race can loop round it: floor, walls and ceiling 2 tiles thick.
using UnityEngine;

namespace SuperGrav.Host
{
	public static class CaveLayout
	{
		public const int TilesX = 64;
		public const int TilesY = 40;
		public const int TileSize = 8;
		public const int Width = TilesX * TileSize;
		public const int Height = TilesY * TileSize;

		// Map pixels (origin bottom-left). The floor's top row is y 19, the island spans x 192-320, y 128-195.
		public const int FloorTop = 19;
		public const int IslandTop = 195;

		// Landing pads on the floor: bottom-left corner and size (Map reads position and localScale).
		public static readonly Vector2[] BasePositions = { new Vector2(40, 20), new Vector2(104, 20), new Vector2(336, 20), new Vector2(408, 20) };
		public static readonly Vector2 BaseSize = new Vector2(32, 4);

		// Ships start landed on their pads (ship y = pad top - 1; its mask's two bottom rows are empty).
		public static Vector2 StartPosition(int player)
		{
			return new Vector2(BasePositions[player].x + 8, BasePositions[player].y + BaseSize.y - 2);
		}

		// A race map shows no pads: its start points sit on the floor, all before the first gate.
		public static Vector2 RaceStartPosition(int player)
		{
			return new Vector2(40 + 48 * player, FloorTop - 1);
		}

		// Race gates, in order round the island (anticlockwise from the start): each a pair of 8x8 posts (bottom-left).
		public static readonly Vector2[][] GatePosts =
		{
			new[] { new Vector2(256, 24), new Vector2(256, 112) },	// below the island
			new[] { new Vector2(336, 160), new Vector2(480, 160) },	// right of it
			new[] { new Vector2(256, 200), new Vector2(256, 296) },	// above it
			new[] { new Vector2(24, 160), new Vector2(176, 160) },	// left of it
		};

		// Crates (6x6, bottom-left) in the order they come into play, each with the base it goes to: the first on
		// the floor just right of the one-player start pad (pad 2), the next ones on the island and the floor.
		public static readonly Vector2[] CratePositions = { new Vector2(150, FloorTop + 1), new Vector2(216, IslandTop + 1), new Vector2(252, IslandTop + 1), new Vector2(288, IslandTop + 1), new Vector2(296, FloorTop + 1), new Vector2(470, FloorTop + 1) };
		public static readonly int[] CrateBases = { 1, 0, 2, 3, 1, 0 };

		// Enemies in the upper corridor, away from the start.
		public static readonly Vector2[] EnemyPositions = { new Vector2(440, 296), new Vector2(120, 250), new Vector2(400, 240) };
		public static readonly Vector2[] PodPositions = { new Vector2(140, 90), new Vector2(420, 100), new Vector2(60, 240), new Vector2(256, 240) };

		static bool Rock(int cornerX, int cornerY)
		{
			bool walls = cornerX <= 1 || cornerX >= TilesX - 1 || cornerY <= 2 || cornerY >= TilesY - 1;
			bool island = cornerX >= 24 && cornerX <= 40 && cornerY >= 16 && cornerY <= 24;
			return walls || island;
		}

		// TileMap.tileMapSourceSprite: (TilesX+1) x (TilesY+1) corner pixels.
		public static Sprite SourceSprite()
		{
			Texture2D texture = new Texture2D(TilesX + 1, TilesY + 1);
			for (int y = 0; y <= TilesY; y++)
			{
				for (int x = 0; x <= TilesX; x++)
				{
					texture.SetPixel(x, y, Rock(x, y) ? Color.white : Color.black);
				}
			}
			return Placeholders.SpriteOf(texture, "CaveSource");
		}

		// TileMap.tileSet[96]: index 6*(type-1)+variant for corner types 1-14 (bit 1 bottom-left, 2 bottom-right,
		// 4 top-left, 8 top-right), 84-89 concrete, 90-94 grass (not solid), 95 full. A pixel is rock when the
		// corners, blended across the tile, are mostly rock.
		public static Sprite[] TileSet()
		{
			Sprite[] tiles = new Sprite[96];
			for (int type = 1; type <= 14; type++)
			{
				Sprite tile = Tile(type);
				for (int variant = 0; variant < 6; variant++)
				{
					tiles[6 * (type - 1) + variant] = tile;
				}
			}
			tiles[84] = Tile(3);
			tiles[85] = Tile(5);
			tiles[86] = Tile(10);
			tiles[87] = Tile(12);
			tiles[88] = Tile(15);
			tiles[89] = Tile(15);
			for (int i = 90; i < 95; i++)
			{
				tiles[i] = Placeholders.Sprite(TileSize, TileSize, "Grass");
			}
			tiles[95] = Tile(15);
			return tiles;
		}

		static Sprite Tile(int type)
		{
			Texture2D texture = new Texture2D(TileSize, TileSize);
			for (int y = 0; y < TileSize; y++)
			{
				for (int x = 0; x < TileSize; x++)
				{
					float u = (x + 0.5f) / TileSize, v = (y + 0.5f) / TileSize;
					float rock = Bit(type, 1) * (1 - u) * (1 - v) + Bit(type, 2) * u * (1 - v) + Bit(type, 4) * (1 - u) * v + Bit(type, 8) * u * v;
					if (rock >= 0.5f)
					{
						texture.SetPixel(x, y, Color.white);
					}
				}
			}
			return Placeholders.SpriteOf(texture, "Tile" + type);
		}

		static float Bit(int type, int bit)
		{
			return (type & bit) != 0 ? 1f : 0f;
		}

		// ShipManager.spritesAlive[36]: a ship (a triangle, nose up at angle 0) turned clockwise 10 degrees per
		// angle, in a 15x15 texture whose two bottom rows stay empty at angle 0 (the ship stands on y + 1).
		public static Sprite[] ShipSprites()
		{
			Sprite[] sprites = new Sprite[36];
			for (int angle = 0; angle < 36; angle++)
			{
				Texture2D texture = new Texture2D(15, 15);
				double radians = angle * 10 * System.Math.PI / 180;
				double cos = System.Math.Cos(radians), sin = System.Math.Sin(radians);
				for (int y = 0; y < 15; y++)
				{
					for (int x = 0; x < 15; x++)
					{
						// Turn the pixel back anticlockwise into the upright ship's frame, centre (7, 7).
						double dx = x - 7, dy = y - 7;
						double ux = dx * cos - dy * sin, uy = dx * sin + dy * cos;
						if (InUprightShip(ux, uy))
						{
							texture.SetPixel(x, y, Color.white);
						}
					}
				}
				sprites[angle] = Placeholders.SpriteOf(texture, "Ship" + angle);
			}
			return sprites;
		}

		// Nose at (0, 6), tail corners at (-5, -4) and (5, -4) relative to the centre.
		static bool InUprightShip(double x, double y)
		{
			if (y < -4.5 || y > 6.5)
			{
				return false;
			}
			double halfWidth = 5.5 * (6.5 - y) / 11.0;
			return System.Math.Abs(x) <= halfWidth;
		}
	}
}
