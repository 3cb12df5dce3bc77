using UnityEngine;

// the achievements panel of the front end, shown while the Achievements menu is open: one icon per achievement,
// lit when it has been achieved (only where online features are supported does GameData have achievements)
public class AchievementsView : MonoBehaviour
{
    private GameData gameData;

    public SpriteRenderer[] srAchievements; // one per Achievements.AchievementID, in its order

    public Sprite spriteAchieved;
    public Sprite spriteNotAchieved;

    void Start()
    {
        gameData = GameData.Instance;
    }

    void Update()
    {
        for (int i = 0; i < srAchievements.Length; i++)
        {
            bool achieved = gameData.achievements != null && gameData.achievements.AchievementAchieved((Achievements.AchievementID)i);
            srAchievements[i].sprite = achieved ? spriteAchieved : spriteNotAchieved;
        }
    }
};
