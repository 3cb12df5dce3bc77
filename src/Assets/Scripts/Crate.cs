using UnityEngine;

// A crate placed in a mission level. A landed ship touching it collects it (it is drawn up into the ship),
// carries it in its cargo hold and delivers it by landing on the crate's destination base (it is lowered
// onto the base and disappears). A ship that explodes drops its cargo: the crate goes back to where it was placed.
// x, y is the bottom left pixel of the 6x6 crate; px, py are shifted 12 bits like Ship.
public class Crate : MonoBehaviour
{
    public int crateType; // scene wires: the crate's kind, indexes PlayerOSD.spritesCrates for the cargo hold icon
    public Player.Index playerBaseIndex; // scene wires: the base the crate must be delivered to
    public int crateIndex; // index in CrateManager.crateArray, set by the CrateManager
    public CrateState crateState;
    public Player.Index collectedPlayerIndex; // the ship collecting, carrying or delivering the crate
    public SpriteRenderer spriteRenderer; // assigned in Awake
    public int x;
    public int y;
    public bool returnedToBase; // delivered: the crate has reached its base
    int px;
    int py;
    int startX; // assigned in Awake from the crate's transform
    int startY;
    bool[] collectedByPlayer = new bool[GameData.maxPlayers]; // which ships have already collected the crate once (for points)

    GameData gameData;
    GameEngine gameEngine;

    const int moveSpeed = 2048; // half a pixel per frame when moving into a ship or onto a base

    void Awake()
    {
        gameData = GameData.Instance;
        spriteRenderer = GetComponent<SpriteRenderer>();

        startX = (int)(transform.position.x + 0.5f);
        startY = (int)(transform.position.y + 0.5f);
        ResetToInitialStateForReplay();
    }

    void Start()
    {
        gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;

        // the crate has the colour of the player whose base it goes to
        Player player = GameData.players[(int)playerBaseIndex];
        spriteRenderer.color = gameEngine.quitGameAtEndOfReplay ? player.colorForLoadedReplay : player.color;
    }

    void Update()
    {
        transform.position = gameData.GetDrawPosition(px, py, x, y, transform.position.z);
    }

    public void ResetToInitialStateForReplay()
    {
        for (int i = 0; i < collectedByPlayer.Length; i++)
        {
            collectedByPlayer[i] = false;
        }
        returnedToBase = false;
        Drop();
    }

    public void Drop()
    {   // back to where it was placed, waiting to be collected
        crateState = CrateState.AwaitingCollection;
        collectedPlayerIndex = Player.Index.Invalid;
        x = startX;
        y = startY;
        px = x << 12;
        py = y << 12;
        spriteRenderer.enabled = true;
    }

    public bool HasPreviouslyBeenCollected(Ship ship)
    {
        return collectedByPlayer[(int)ship.playerIndex];
    }

    public void Collect(Ship ship)
    {
        crateState = CrateState.Collecting;
        collectedPlayerIndex = ship.playerIndex;
        collectedByPlayer[(int)ship.playerIndex] = true;
    }

    public void ReturnToBase(Ship ship)
    {   // lowered from the ship onto its base
        crateState = CrateState.ReturningToBase;
        collectedPlayerIndex = ship.playerIndex;
        x = ship.x + 4;
        y = ship.y + 4;
        px = x << 12;
        py = y << 12;
        spriteRenderer.enabled = true;
    }

    public void ManualFixedUpdate()
    {
        if (crateState == CrateState.Collecting)
        {   // drawn up into the centre of the collecting ship
            Ship ship = gameEngine.shipManager.shipArray[(int)collectedPlayerIndex];
            if (MoveTowards((ship.x + 4) << 12, (ship.y + 4) << 12))
            {
                crateState = CrateState.Collected;
                spriteRenderer.enabled = false;
            }
        }
        else if (crateState == CrateState.ReturningToBase)
        {   // lowered into the middle of the base's landing pad
            GameObject baseObject = gameEngine.map.bases[(int)playerBaseIndex];
            int baseX = (int)baseObject.transform.position.x + (int)baseObject.transform.localScale.x / 2 - 3;
            int baseY = (int)baseObject.transform.position.y + (int)baseObject.transform.localScale.y - 6;
            if (MoveTowards(baseX << 12, baseY << 12))
            {
                returnedToBase = true;
                gameObject.SetActive(false);
            }
        }
    }

    bool MoveTowards(int targetPX, int targetPY)
    {   // returns true once the target is reached
        px += Mathf.Clamp(targetPX - px, -moveSpeed, moveSpeed);
        py += Mathf.Clamp(targetPY - py, -moveSpeed, moveSpeed);
        x = (px + 2047) >> 12;
        y = (py + 2047) >> 12;
        return px == targetPX && py == targetPY;
    }
}
