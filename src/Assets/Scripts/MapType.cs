public enum MapType { Background, Tiled }
