/*
 * Stores audio volumes, fullscreen and game-cursor preferences. Awake loads them from PlayerPrefs,
 * and Save writes them back. The properties only hold values, so applying them is up to the
 * callers. A lazy singleton finds the scene object, or creates one when none exists.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs keys. Renaming one makes Load treat that setting as missing and use its default.
    /// </summary>
    private readonly string musicKey = "musicVolume";
    private readonly string soundKey = "soundVolume";
    private readonly string masterKey = "masterVolume";
    private readonly string fullscreenKey = "fullscreen";
    private readonly string gameCursorKey = "gameCursor";

    /// <summary>
    /// These initial values are overwritten in Awake, where missing keys give music 0.8, sound 1.0
    /// and master 0.5 instead.
    /// </summary>
    private float masterVolume = 1.0f;
    private float musicVolume = 1.0f;
    private float soundVolume = 1.0f;
    private bool fullscreen = true;
    private bool gameCursor = true;


    public float MasterVolume {
        get {
            return masterVolume;
        }
        set {
            masterVolume = value;
        }
    }

    public float MusicVolume {
        get {
            return musicVolume;
        }
        set {
            musicVolume = value;
        }
    }

    public float SoundVolume {
        get {
            return soundVolume;
        }
        set {
            soundVolume = value;
        }
    }

    public bool Fullscreen {
        get {
            return fullscreen;
        }
        set {
            fullscreen = value;
        }
    }

    public bool GameCursor {
        get {
            return gameCursor;
        }
        set {
            gameCursor = value;
        }
    }

    void Awake() {
        Load();
    }

    /// <summary>
    /// Booleans are stored as 1 or 0. This only writes into PlayerPrefs, which Unity persists on
    /// PlayerPrefs.Save or on application quit.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetFloat(musicKey, MusicVolume);
        PlayerPrefs.SetFloat(soundKey, SoundVolume);
        PlayerPrefs.SetFloat(masterKey, MasterVolume);
        PlayerPrefs.SetInt(fullscreenKey, Fullscreen ? 1 : 0);

        PlayerPrefs.SetInt(gameCursorKey, GameCursor ? 1 : 0);
    }

    /// <summary>
    /// Each missing key falls back to its default. A stored int other than 1 loads as false, so 2
    /// means off.
    /// </summary>
    public void Load() {
        MusicVolume = PlayerPrefs.HasKey(musicKey)
            ? PlayerPrefs.GetFloat(musicKey) : 0.8f;
        SoundVolume = PlayerPrefs.HasKey(soundKey)
            ? PlayerPrefs.GetFloat(soundKey) : 1.0f;
        MasterVolume = PlayerPrefs.HasKey(masterKey)
            ? PlayerPrefs.GetFloat(masterKey) : 0.5f;
        Fullscreen = PlayerPrefs.HasKey(fullscreenKey)
            ? PlayerPrefs.GetInt(fullscreenKey) == 1 : true;

        GameCursor = PlayerPrefs.HasKey(gameCursorKey)
            ? PlayerPrefs.GetInt(gameCursorKey) == 1 : true;
    }

    #region Singleton

    static Settings instance = null;
    public static Settings Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(Settings)) as Settings;

                if (instance == null) {
                    // The error is logged only in the editor outside play mode. In all cases a new
                    // object is still created below.
                    if (Application.isEditor && !Application.isPlaying) {
                        Debug.LogError("Could not locate a Settings object. You have to have exactly one Settings in the scene.");
                    }

                    // create new instance
                    GameObject singleton = new GameObject();
                    singleton.name = "Settings";
                    singleton.AddComponent(typeof(DontDestroyObject));
                    // AddComponent runs the new Settings' Awake at once, so Load has already
                    // filled the values when the instance is returned.
                    instance = (Settings)singleton.AddComponent(typeof(Settings));

                }
            }
            return instance;
        }
    }

    #endregion Singleton
}
