/*
 * Keeps game-wide state on an object that survives level loads: the mode cameras, the chosen save
 * slot and world settings, and volume and speed values read from PlayerPrefs with a default of 1.
 * While the Game level is loaded it advances game time each frame. When that level finishes
 * loading, it either loads the chosen save slot or starts a new game with the chosen world
 * settings.
 */
using UnityEngine;

public class FlowController : MonoBehaviour
{
    public static FlowController Instance;

    public static float MusicVolume = 1;
    public static float SoundVolume = 1;
    public static float MovementSpeed = 1;

    public Camera MainMenuCamera;
    public Camera WorldCamera;
    public Camera TownCamera;
    public Camera AdventureCamera;

    public int SaveSlot;
    public bool LoadGame;
    public GameWorldSettings WorldSettings;
    public TextureAtlas WorldTextures;
    public AudioClip Music;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Game.NewGame();
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1);
        MovementSpeed = PlayerPrefs.GetFloat("MovementSpeed", 1);
    }

    private void Update()
    {
        if (Application.loadedLevelName == "Game")
        {
            Game.TimeElapsed(Time.deltaTime);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        Music = clip;
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName != "Game")
        {
            return;
        }
        if (LoadGame)
        {
            SaveLoadXml.LoadGame(SaveSlot);
        }
        else
        {
            Game.NewGame();
            Game.World.GenerationSettings = WorldSettings;
            Game.SetMode(GameMode.World);
        }
    }
}
