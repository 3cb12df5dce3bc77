using System;

[Serializable]
public struct GameSetup
{
	public GameMode gameMode;
	public LevelSet levelSet;
	public int levelIndex;
	public int numPlayers;
	public int numLapsInRace;
	public int numLives;
	public int numPodsToCollect;
	public int numCrates;
	public EnemiesSetting enemiesSetting;
	public bool weaponsOn;
	public bool podsOn;
	public bool shipCollisionsOn;
}
