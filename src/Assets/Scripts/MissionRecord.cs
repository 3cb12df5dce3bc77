using System;

[Serializable]
public struct MissionRecord
{
	public int score;
	public int stars;
	public int numPlayers;
	public string gamerTags;
}
