public enum LevelSet { Invalid = -1, Mission, Race, Dogfight, Gravitation }
