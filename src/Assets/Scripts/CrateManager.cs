using UnityEngine;

// Scene component holding the level's crates; GameEngine drives it with ManualFixedUpdate.
// Crates are only in play in the mission modes: the first gameSetup.numCrates of crateArray.
public class CrateManager : MonoBehaviour
{
    public Crate[] crateArray; // scene wires: the level's crates (the Crate children), in the order they come into play
    public bool allCratesReturnedToBase;

    GameEngine gameEngine;
    int numCratesInPlay;

    void Awake()
    {
        for (int i = 0; i < crateArray.Length; i++)
        {
            crateArray[i].crateIndex = i;
        }
    }

    void Start()
    {
        gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;
        numCratesInPlay = gameEngine.gameSetup.numCrates; // GameEngine.Awake sets it, within crateArray, only in the mission modes
        ActivateCratesInPlay();
    }

    void ActivateCratesInPlay()
    {
        for (int i = 0; i < crateArray.Length; i++)
        {
            crateArray[i].gameObject.SetActive(i < numCratesInPlay);
        }
        allCratesReturnedToBase = false;
    }

    public void ManualFixedUpdate()
    {
        bool allReturned = true;
        for (int i = 0; i < numCratesInPlay; i++)
        {
            Crate crate = crateArray[i];
            if (crate.gameObject.activeSelf)
            {
                crate.ManualFixedUpdate();
            }
            if (!crate.returnedToBase)
            {
                allReturned = false;
            }
        }
        allCratesReturnedToBase = allReturned;
    }

    public void DropCrate(int crateIndex, Ship ship)
    {   // the ship carrying this crate exploded
        crateArray[crateIndex].Drop();
    }

    public void ResetToInitialStateForReplay()
    {
        ActivateCratesInPlay();
        for (int i = 0; i < numCratesInPlay; i++)
        {
            crateArray[i].ResetToInitialStateForReplay();
        }
    }
}
