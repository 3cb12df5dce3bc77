using UnityEngine;

// A power-up pod. Persistent pods are placed in the level with a fixed type and stay until collected;
// the random pod (the PodManager's one non-persistent pod) is spawned by the PodManager with a random type,
// place and life, and vanishes when its life runs out. A collected negative pod flies into the ship it affects.
// x, y is the bottom left pixel of the 9x9 pod; px, py are shifted 12 bits like Ship.
public class Pod : MonoBehaviour
{
    public PodType podType; // scene wires: the type of a persistent pod (the random pod's type is set when it spawns)
    public bool persistent; // scene wires: true for a pod placed in the level, false for the PodManager's random pod
    public bool negativeWillApplyToSelf; // a negative pod hurts the ship that collects it rather than the nearest other ship
    public PodState podState;
    public SpriteRenderer spriteRenderer; // assigned in Awake
    public int x;
    public int y;
    int px;
    int py;
    int life; // frames left for the random pod
    int startX; // assigned in Awake from the pod's transform
    int startY;
    PodType startPodType;
    Ship seekingShip; // the ship a collected negative pod is flying into

    GameData gameData;
    PodManager podManager;

    const int seekSpeed = 3 << 12; // pixels per frame when flying into a ship
    const int flashTime = 120; // the random pod flashes in the last 2 seconds of its life

    void Awake()
    {
        gameData = GameData.Instance;
        podManager = FindObjectOfType(typeof(PodManager)) as PodManager;
        spriteRenderer = GetComponent<SpriteRenderer>();

        startX = (int)(transform.position.x + 0.5f);
        startY = (int)(transform.position.y + 0.5f);
        startPodType = podType;
        SetPosition(startX << 12, startY << 12);
        podState = PodState.Inactive;
    }

    void Update()
    {
        Sprite sprite = null;
        if ((podState == PodState.Active && (persistent || life > flashTime || (life % 10) >= 5)) || seekingShip != null)
        {
            sprite = podManager.spritesPodType[(int)podType];
        }
        if (spriteRenderer.sprite != sprite)
        {
            spriteRenderer.sprite = sprite;
        }

        transform.position = gameData.GetDrawPosition(px, py, x, y, transform.position.z);
    }

    public void SetPosition(int newPX, int newPY)
    {
        px = newPX;
        py = newPY;
        x = (px + 2047) >> 12;
        y = (py + 2047) >> 12;
    }

    public void Spawn(PodType spawnPodType, int spawnLife, int spawnPX, int spawnPY, bool spawnNegativeWillApplyToSelf)
    {
        podType = spawnPodType;
        life = spawnLife;
        negativeWillApplyToSelf = spawnNegativeWillApplyToSelf;
        SetPosition(spawnPX, spawnPY);
        seekingShip = null;
        podState = PodState.Active;
    }

    public void ResetToInitialStateForReplay()
    {   // persistent pods are back where they were placed, the random pod waits to spawn
        SetPosition(startX << 12, startY << 12);
        podType = startPodType;
        seekingShip = null;
        podState = persistent ? PodState.Active : PodState.Inactive;
    }

    public bool IsFree()
    {   // neither collectable nor still flying into a ship
        return podState == PodState.Inactive && seekingShip == null;
    }

    public void ManualFixedUpdate()
    {
        if (seekingShip != null)
        {   // fly into the centre of the affected ship
            int targetPX = (seekingShip.x + 3) << 12;
            int targetPY = (seekingShip.y + 3) << 12;
            SetPosition(px + Mathf.Clamp(targetPX - px, -seekSpeed, seekSpeed), py + Mathf.Clamp(targetPY - py, -seekSpeed, seekSpeed));
            if (px == targetPX && py == targetPY)
            {
                Deactivate();
            }
        }
        else if (podState == PodState.Active && !persistent)
        {
            life--;
            if (life <= 0)
            {
                Deactivate();
            }
        }
    }

    public void SeekShip(Ship ship)
    {   // no longer collectable, flies into the ship it affects
        podState = PodState.Inactive;
        seekingShip = ship;
    }

    public void Deactivate()
    {
        podState = PodState.Inactive;
        seekingShip = null;
    }

    public static bool IsNegative(PodType podType)
    {   // the pods that affect another ship (see Ship.CollectPod)
        return podType == PodType.ClearPowerups || podType == PodType.OneShot || podType == PodType.ReverseSteer ||
            podType == PodType.ReverseGravity || podType == PodType.HighGravity || podType == PodType.LoseALife;
    }
}
