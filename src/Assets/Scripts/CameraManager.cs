using UnityEngine;

// Creates one GameCamera per player from prefabGameCamera (each GameCamera lays out its own split-screen view
// from the number of active cameras) and switches between the split-screen and single-player views.
// Instantiated from GameEngine.prefabCameraManager and driven by GameEngine's ManualFixedUpdate.
public class CameraManager : MonoBehaviour
{
    public GameCamera prefabGameCamera; // scene wires: the game camera prefab (a GameCamera with a Camera and its prefabPlayerOSD)
    public GameCamera[] activeGameCameras; // the cameras shown now
    public int overscanCompensationBottomEdgeExtraForTouchInputHighest; // the largest touch-button margin of the shown cameras

    GameCamera[] gameCameras; // one per playing player, indexed by player

    void Awake()
    {   // read (as none shown) before GameEngine.Start initialises the cameras
        activeGameCameras = new GameCamera[0];
    }

    public void InitialiseGameCameras(int numGameCams)
    {   // a camera for every playing player, numGameCams of them shown
        GameEngine gameEngine = FindObjectOfType(typeof(GameEngine)) as GameEngine;
        int numPlayers = gameEngine.gameSetup.numPlayers;

        gameCameras = new GameCamera[numPlayers];
        for (int i = 0; i < numPlayers; i++)
        {   // the player index must be set before the camera's Awake, so clone the prefab inactive
            bool prefabWasActive = prefabGameCamera.gameObject.activeSelf;
            prefabGameCamera.gameObject.SetActive(false);
            GameCamera gameCamera = Instantiate(prefabGameCamera);
            prefabGameCamera.gameObject.SetActive(prefabWasActive);

            gameCamera.name = "GameCameraP" + (i + 1);
            gameCamera.playerIndex = (Player.Index)i;
            gameCamera.gameObject.SetActive(true);
            gameCameras[i] = gameCamera;
        }

        ActivateGameCameras(numGameCams);
    }

    public void ActivateGameCameras(int numCameras)
    {   // split screen for the first numCameras players
        activeGameCameras = new GameCamera[numCameras];
        for (int i = 0; i < gameCameras.Length; i++)
        {
            bool active = i < numCameras;
            gameCameras[i].gameObject.SetActive(active);
            if (active)
            {
                activeGameCameras[i] = gameCameras[i];
            }
        }
    }

    public void ActivateSingleGameCamera(int playerIndex)
    {   // full screen for one player
        activeGameCameras = new GameCamera[] { gameCameras[playerIndex] };
        for (int i = 0; i < gameCameras.Length; i++)
        {
            gameCameras[i].gameObject.SetActive(i == playerIndex);
        }
    }

    public void ManualFixedUpdate()
    {
        for (int i = 0; i < gameCameras.Length; i++)
        {
            gameCameras[i].ManualFixedUpdate();
        }

        int highest = 0;
        for (int i = 0; i < activeGameCameras.Length; i++)
        {
            if (activeGameCameras[i].overscanCompensationBottomEdgeExtraForTouchInput > highest)
            {
                highest = activeGameCameras[i].overscanCompensationBottomEdgeExtraForTouchInput;
            }
        }
        overscanCompensationBottomEdgeExtraForTouchInputHighest = highest;
    }

    public void RefreshForPauseStatus(bool paused)
    {
        for (int i = 0; i < gameCameras.Length; i++)
        {
            gameCameras[i].RefreshForPauseStatus(paused);
        }
    }

    public void ResetToInitialStateForReplay()
    {
        for (int i = 0; i < gameCameras.Length; i++)
        {
            gameCameras[i].ResetToInitialStateForReplay();
        }
    }
}
