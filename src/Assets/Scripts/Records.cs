using System;

[Serializable]
public struct Records
{
	public int recordsVersion;
	public MissionRecord[][] missionRecords;
	public RunningMissionRecord[] runningMissionRecord;
	public RaceRecord[][] raceRecords;
	public RaceRecord[][] raceGravitationRecords;
}
