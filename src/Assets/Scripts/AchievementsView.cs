using UnityEngine;

// the achievements panel of the front end, shown while the Achievements menu is open
public class AchievementsView : MonoBehaviour
{
}
