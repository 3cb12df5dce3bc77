using UnityEngine;

// the built-in demo replays: the attract mode's, and one per level for the level menu's "View Demo"
public class DemoReplays : MonoBehaviour
{
    public TextAsset[] attractModeDemoReplays;
    public TextAsset[] missionDemoReplays;
    public TextAsset[] raceDemoReplays;
    public TextAsset[] raceGravitationDemoReplays;
}
