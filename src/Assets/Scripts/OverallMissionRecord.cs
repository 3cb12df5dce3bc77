public struct OverallMissionRecord
{
	public int score;
	public int stars;
	public int numLevelsCompleted;
	public int numLevelsCleared;
	public int numLevelsAced;
}
