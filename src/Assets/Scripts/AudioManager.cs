using UnityEngine;

// The level's music, on the AudioSource of this object. In-game tracks play only when the music setting is All;
// the results track plays unless music is Off ('Menus' plays music in the front end and on the results screen).
// Instantiated from GameEngine.prefabAudioManager.
public class AudioManager : MonoBehaviour
{
    public AudioClip[] inGameTracks; // scene wires: the in-game music tracks (looped by the AudioSource)
    public AudioClip resultsTrack; // scene wires: the music of the results screen

    GameData gameData;
    AudioSource audioSource; // the AudioSource on this object (the prefab carries one, set to Loop)
    int inGameTrackIndex;

    void Awake()
    {
        gameData = GameData.Instance;
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        PlayRandomInGameTrack();
    }

    public void PlayRandomInGameTrack()
    {
        inGameTrackIndex = Mathf.Clamp((int)(Random.value * inGameTracks.Length), 0, inGameTracks.Length - 1);
        RestartInGameTrack();
    }

    public void RestartInGameTrack()
    {
        audioSource.Stop();
        if (gameData.musicSetting == MusicSetting.All)
        {
            audioSource.clip = inGameTracks[inGameTrackIndex];
            audioSource.Play();
        }
    }

    public void PlayResultsTrack()
    {
        audioSource.Stop();
        if (gameData.musicSetting != MusicSetting.Off)
        {
            audioSource.clip = resultsTrack;
            audioSource.Play();
        }
    }

    public void PauseMusic()
    {
        audioSource.Pause();
    }

    public void UnPauseMusic()
    {
        audioSource.UnPause();
    }

    public void SkipForward(float seconds)
    {   // keep the music in step with a fast-forwarded replay
        if (audioSource.isPlaying)
        {
            audioSource.time = (audioSource.time + seconds) % audioSource.clip.length;
        }
    }
}
