/*
 * Keeps one audio controller alive across scene loads and mirrors three saved preferences (effect
 * volume, music volume, sounds on/off) into static properties. Awake claims the static instance,
 * and Start loads the preferences and pushes them onto the two audio sources. The public static
 * setters clamp the value, apply it and save all three preferences at once. They dereference the
 * instance, so they need a SoundManager that has already awakened.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first SoundManager to awaken; later copies destroy their own game objects.
    /// </summary>
    public static SoundManager instance;

    public static bool isInitialized
    {
        get { return instance != null; }
    }

    [SerializeField]
    private AudioSource sourceSFX;
    [SerializeField]
    private AudioSource sourceMusic;

    public static float sfxVolume { get; private set; }
    public static float musicVolume { get; private set; }
    public static bool isActiveSounds { get; private set; }

    // Key in PlayerPrefs
    private const string PREF_KEY_SFX = "SFX_VOLUME";     
    private const string PREF_KEY_MUSIC = "MUSIC_VOLUME";
    private const string PREF_KEY_SOUNDS_STATE = "SOUNDS_STATE";
 
    void Awake()
    {
        CreateSingleton(); 
        Initialize();
    }
      
    private void CreateSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    private void Initialize()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Load();
    }
    private void Load()
    {
        sfxVolume = LoadValue(PREF_KEY_SFX);
        musicVolume = LoadValue(PREF_KEY_MUSIC);
        isActiveSounds = LoadState(PREF_KEY_SOUNDS_STATE);

        UpdateState();
    }
    /// <summary>
    /// A missing key is first written as 0.5 and then read back, so a first run both returns and
    /// stores half volume.
    /// </summary>
    private float LoadValue(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            PlayerPrefs.SetFloat(prefKey, 0.5f);
        }
        return PlayerPrefs.GetFloat(prefKey);
    }
    /// <summary>
    /// Stored as an int, and any nonzero value counts as on; a missing key defaults to 1, which
    /// means on.
    /// </summary>
    private bool LoadState(string prefKeyState)
    {
        if (!PlayerPrefs.HasKey(prefKeyState))
        {
            PlayerPrefs.SetInt(prefKeyState, 1);
        }

        int intValue = PlayerPrefs.GetInt(prefKeyState);
        return ConvertToBool(intValue);
    }
    private bool ConvertToBool(int value)
    {
        return (value == 0) ? false : true;
    }

    /// <summary>
    /// Re-applies both volumes through the public setters, so each value is clamped and saved
    /// again.
    /// </summary>
    private void UpdateState() 
    {
        instance.sourceMusic.enabled = isActiveSounds;
        instance.sourceSFX.enabled = isActiveSounds;

        SetVolumeSFX(sfxVolume);
        SetVolumeMusic(musicVolume);
    }

    /// <summary>
    /// Clamps to the 0 to 1 range, so 1.4 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public static void SetVolumeSFX(float value)
    {
        sfxVolume = Mathf.Clamp(value, 0f, 1f);
        instance.Save();
    }
    /// <summary>
    /// Writes all three keys on every call, whichever value changed.
    /// </summary>
    private void Save()
    {
        PlayerPrefs.SetFloat(PREF_KEY_SFX, sfxVolume);
        PlayerPrefs.SetFloat(PREF_KEY_MUSIC, musicVolume);
        PlayerPrefs.SetInt(PREF_KEY_SOUNDS_STATE, convertToInt(isActiveSounds));
    }
    private int convertToInt(bool value)
    {
        return value ? 1 : 0;
    }

    public static void SetVolumeMusic(float value)
    {
        musicVolume = Mathf.Clamp(value, 0f, 1f);
        instance.sourceMusic.volume = musicVolume;
        instance.Save();
    }

    /// <summary>
    /// Music playback is restarted only when this switch turns sounds on.
    /// </summary>
    public static void SwitchState()
    {
        isActiveSounds = !isActiveSounds;
        instance.UpdateState();

        if (isActiveSounds == true)
        {
            instance.sourceMusic.Play();
        }
    }

    /// <summary>
    /// After the keys are deleted, the next Load writes the defaults again: half volume and sounds
    /// on.
    /// </summary>
    [ContextMenu("Reset sfx")]
    void Reset() 
    {
        PlayerPrefs.DeleteKey(PREF_KEY_MUSIC);
        PlayerPrefs.DeleteKey(PREF_KEY_SFX);
        PlayerPrefs.DeleteKey(PREF_KEY_SOUNDS_STATE);
    }


}
