using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Achievements : MonoBehaviour
{
    public enum AchievementID
    {
        MissionComplete,
        MissionCleared,
        MissionAced,
        AllMissionsComplete,
        AllMissionsCleared,
        AllMissionsAced,
        RunningMissionComplete,
        RunningMissionCleared,
        RunningMissionAced,
        Pacifist,
        ChequeredFlag,
        TimeBandit,
        SpeedFreak,
        SpeedDemon,
        Num
    };
    private static System.Action<bool> reportProgressHandler = ReportProgressHandler;
    static string achievementIDPrefix = "grp.supergrav.achievement.";

    // local copy of what is achieved: from the loaded achievements plus what was reported since
    private bool[] achieved = new bool[(int)AchievementID.Num];

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ManualFixedUpdate() { }

    string GetAchievementID(AchievementID id)
    {
        return achievementIDPrefix + id.ToString();
    }

    // the progress needed for achievements reported with a progress count (all missions, all race tracks)
    int GetProgressNeeded(AchievementID id)
    {
        int result = 0;

        if (id >= AchievementID.AllMissionsComplete && id <= AchievementID.Pacifist)
        {
            result = GameData.numLevelsTotalForLevelSet[(int)LevelSet.Mission];
        }
        else if (id == AchievementID.TimeBandit || id == AchievementID.SpeedDemon)
        {
            result = GameData.numLevelsTotalForLevelSet[(int)LevelSet.Race] + GameData.numLevelsTotalForLevelSet[(int)LevelSet.Gravitation];
        }

        return result;
    }

    public void ProcessLoadedAchievements(IAchievement[] loadedAchievements)
    {
        foreach (IAchievement loadedAchievement in loadedAchievements)
        {
            for (int i = 0; i < (int)AchievementID.Num; i++)
            {
                if (loadedAchievement.completed && loadedAchievement.id == GetAchievementID((AchievementID)i))
                {
                    achieved[i] = true;
                }
            }
        }
    }

    public void ReportAchievement(AchievementID id, int progress = 0)
    {
        int progressNeeded = GetProgressNeeded(id);
        double percentCompleted = 100.0;

        if (progress >= progressNeeded)
        {
            achieved[(int)id] = true;
        }
        else
        {
            percentCompleted = 100.0 * progress / progressNeeded;
        }

        Social.ReportProgress(GetAchievementID(id), percentCompleted, reportProgressHandler);
    }

    static void ReportProgressHandler(bool success)
    {
    }

    public bool AchievementAchieved(AchievementID id)
    {
        return achieved[(int)id];
    }
}
