using UnityEngine;

// Scene component whose children are the level's pods: the persistent (fixed) pods and one non-persistent
// random pod that keeps spawning at random free places while pods are on (gameSetup.podsOn, always in Pod Hunter).
// GameEngine drives it with ManualFixedUpdate. Spawns are recorded with ReplayManager and taken back from the
// replay events while a replay runs; the persistent pods' negativeWillApplyToSelf is saved with the replay.
public class PodManager : MonoBehaviour
{
    public Sprite[] spritesPodType; // scene wires: the pod sprite for each PodType, indexed by (int)PodType
    public Pod[] podArray; // filled in Awake from the Pod children
    public Pod randomPod; // the non-persistent pod of podArray

    GameEngine gameEngine;
    bool podsEnabled;
    int spawnTimer; // frames the random pod waits, once free, before it spawns again (only counts while playing)

    const int spawnDelayMinimum = 300;
    const int spawnDelayRandom = 600;
    const int spawnDelayPodHunter = 60;
    const int lifeMinimum = 600;
    const int lifeRandom = 600;
    const int numSpawnPositionTriesPerFrame = 20;

    void Awake()
    {
        podArray = GetComponentsInChildren<Pod>(true);
        for (int i = 0; i < podArray.Length; i++)
        {
            if (!podArray[i].persistent)
            {
                randomPod = podArray[i];
                break;
            }
        }
    }

    void Start()
    {
        gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;
        podsEnabled = gameEngine.gameSetup.podsOn || gameEngine.gameSetup.gameMode == GameMode.PodHunter;
        ReSeedPersistentNegativePods();
        ResetToInitialStateForReplay();
    }

    public void ManualFixedUpdate()
    {
        for (int i = 0; i < podArray.Length; i++)
        {
            Pod pod = podArray[i];
            if (pod.gameObject.activeSelf)
            {
                pod.ManualFixedUpdate();
            }
        }

        if (!podsEnabled)
        {
            return;
        }

        ReplayManager replayManager = gameEngine.replayManager;
        if (replayManager.ReplayIsRunning())
        {
            int numEvents = replayManager.GetNumEventsOfTypeForEntityIndex(ReplayManager.EventType.PodSpawn, 0);
            for (int i = 0; i < numEvents; i++)
            {
                ReplayManager.PodSpawnEventData eventData = (ReplayManager.PodSpawnEventData)
                    replayManager.GetEventDataForTypeForEntityIndex(ReplayManager.EventType.PodSpawn, 0, i);
                randomPod.Spawn(eventData.podType, eventData.life, eventData.px, eventData.py, eventData.negativeWillApplyToSelf);
            }
        }
        else if (randomPod.IsFree())
        {
            if (spawnTimer > 0)
            {
                spawnTimer--;
            }
            else
            {
                SpawnRandomPod();
            }
        }
    }

    void SpawnRandomPod()
    {
        int maxX = gameEngine.map.width - 9;
        int maxY = gameEngine.map.height - 9;
        for (int i = 0; i < numSpawnPositionTriesPerFrame; i++)
        {   // look for a place where the whole pod is clear of the map
            int spawnPX = (int)(Random.value * maxX) << 12;
            int spawnPY = (int)(Random.value * maxY) << 12;
            randomPod.SetPosition(spawnPX, spawnPY);
            if (!gameEngine.map.HitTest(randomPod))
            {
                PodType podType = GetRandomAvailablePodType();
                int life = lifeMinimum + (int)(Random.value * lifeRandom);
                bool negativeWillApplyToSelf = Random.value < 0.5f;
                randomPod.Spawn(podType, life, spawnPX, spawnPY, negativeWillApplyToSelf);
                gameEngine.replayManager.AddPodSpawnEvent(podType, life, spawnPX, spawnPY, negativeWillApplyToSelf);
                SetSpawnDelay();
                return;
            }
        } // no clear place found, try again next frame
    }

    void SetSpawnDelay()
    {
        if (gameEngine.gameSetup.gameMode == GameMode.PodHunter)
        {
            spawnTimer = spawnDelayPodHunter;
        }
        else
        {
            spawnTimer = spawnDelayMinimum + (int)(Random.value * spawnDelayRandom);
        }
    }

    bool PodTypeIsAvailable(PodType podType)
    {   // some pods are unavailable in certain game modes
        GameMode gameMode = gameEngine.gameSetup.gameMode;
        switch (podType)
        {
            case PodType.ExtraLife:
            case PodType.LoseALife:
                // only where lives run out
                return gameMode == GameMode.MissionCoop || gameMode == GameMode.Dogfight;
            case PodType.LaserFire:
            case PodType.TripleShot:
            case PodType.Backshot:
            case PodType.AutoFire:
            case PodType.Mines:
            case PodType.SpiralFire:
            case PodType.ClearPowerups:
            case PodType.OneShot:
                // weapon pods only when weapons are on
                return gameEngine.weaponManager.WeaponsAreEnabledForCurrentGameMode();
            default:
                return true;
        }
    }

    PodType GetRandomAvailablePodType()
    {
        int numAvailable = 0;
        for (int i = 0; i < (int)PodType.Num; i++)
        {
            if (PodTypeIsAvailable((PodType)i))
            {
                numAvailable++;
            }
        }

        int choice = (int)(Random.value * numAvailable);
        for (int i = 0; i < (int)PodType.Num; i++)
        {
            if (PodTypeIsAvailable((PodType)i))
            {
                if (choice <= 0)
                {
                    return (PodType)i;
                }
                choice--;
            }
        }
        return PodType.Invulnerability; // the last available type, when Random.value is 1
    }

    public int GetNumPersistentPods()
    {
        int numPersistentPods = 0;
        for (int i = 0; i < podArray.Length; i++)
        {
            if (podArray[i].persistent)
            {
                numPersistentPods++;
            }
        }
        return numPersistentPods;
    }

    public int GetNumActivePersistentPods()
    {   // fixed pods still waiting to be collected
        int numActivePersistentPods = 0;
        for (int i = 0; i < podArray.Length; i++)
        {
            Pod pod = podArray[i];
            if (pod.persistent && pod.gameObject.activeSelf && pod.podState == PodState.Active)
            {
                numActivePersistentPods++;
            }
        }
        return numActivePersistentPods;
    }

    public void ReSeedPersistentNegativePods()
    {   // decide afresh which negative fixed pods will hurt the ship that collects them
        for (int i = 0; i < podArray.Length; i++)
        {
            Pod pod = podArray[i];
            if (pod.persistent && Pod.IsNegative(pod.podType))
            {
                pod.negativeWillApplyToSelf = Random.value < 0.5f;
            }
        }
    }

    public void ResetToInitialStateForReplay()
    {
        for (int i = 0; i < podArray.Length; i++)
        {
            Pod pod = podArray[i];
            pod.gameObject.SetActive(podsEnabled);
            pod.ResetToInitialStateForReplay();
        }
        SetSpawnDelay();
    }
}
