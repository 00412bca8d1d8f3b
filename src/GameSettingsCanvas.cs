/*
 * Binds settings controls to their engine settings and copies each value set into a GameSettings
 * record. OnEnable makes a fresh record, hooks one listener per control and fills the resolution
 * dropdown from Screen.resolutions; OnDisable drops the listeners. Each handler reads its
 * control's current value when that control changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using IxvaVo;

/// <summary>
/// Plain record filled by the handlers below; a new one replaces it on every enable, so earlier
/// values are not kept.
/// </summary>
public class GameSettings
{
    public bool fullscreen;
    public int textureQuality;
    public int antialiasing;
    public int vSync;
    public int resolutionIndex;
    public float musicVolume;
}

public class GameSettingsCanvas : MonoBehaviour
{
    public Toggle fullscreenToggle;

    public Dropdown resolutionDropdown;
    public Dropdown textureQualityDropdown;
    public Dropdown antialiasingDropdown;
    public Dropdown vSyncDropdown;

    public Slider musicVolumeSlider;
    public AudioSource MusicSource;

    /// <summary>
    /// Filled in OnEnable in the same order as the dropdown options, so a dropdown index picks the
    /// matching entry here.
    /// </summary>
    public Resolution[] resolutions;
    public GameSettings gameSettings;

    /// <summary>
    /// Runs on every enable; OnDisable removes the listeners and the option list is cleared, so
    /// nothing is added twice.
    /// </summary>
    void OnEnable()
    {
        gameSettings = new GameSettings();

        // Each control applies its own setting.
        fullscreenToggle.onValueChanged.AddListener(delegate { OnFullScreenToggle(); });
        resolutionDropdown.onValueChanged.AddListener(delegate { OnResolutionChange(); });

        textureQualityDropdown.onValueChanged.AddListener(delegate { OnTextureQualityChange(); });
        antialiasingDropdown.onValueChanged.AddListener(delegate { OnAntialiasingChange(); });
        vSyncDropdown.onValueChanged.AddListener(delegate { OnVSyncChange(); });

        musicVolumeSlider.onValueChanged.AddListener(delegate { OnMusicVolumeChange(); });

        resolutions = Screen.resolutions;
        resolutionDropdown.options.Clear();

        foreach (Resolution resolution in resolutions)
        {
            resolutionDropdown.options.Add(new Dropdown.OptionData(resolution.ToString()));
        }
    }

    void OnDisable()
    {
        fullscreenToggle.onValueChanged.RemoveAllListeners();
        resolutionDropdown.onValueChanged.RemoveAllListeners();
        textureQualityDropdown.onValueChanged.RemoveAllListeners();
        antialiasingDropdown.onValueChanged.RemoveAllListeners();
        vSyncDropdown.onValueChanged.RemoveAllListeners();
        musicVolumeSlider.onValueChanged.RemoveAllListeners();
    }

    public void OnFullScreenToggle()
    {
        gameSettings.fullscreen = Screen.fullScreen = fullscreenToggle.isOn;
    }

    public void OnResolutionChange()
    {
        // The new size keeps whatever fullscreen state the screen has at that moment.
        Screen.SetResolution(resolutions[resolutionDropdown.value].width,
                             resolutions[resolutionDropdown.value].height,
                             Screen.fullScreen);
    }

    public void OnTextureQualityChange()
    {
        // Index 0 keeps full-size textures; each step up drops one mipmap level, so 1 halves them.
        QualitySettings.masterTextureLimit = gameSettings.textureQuality = textureQualityDropdown.value;
    }

    public void OnAntialiasingChange()
    {
        // The index is used as a power of two: 0 gives 1, 1 gives 2, 2 gives 4 and 3 gives 8
        // samples.
        QualitySettings.antiAliasing = gameSettings.antialiasing = (int)Mathf.Pow(2, antialiasingDropdown.value);
    }

    public void OnVSyncChange()
    {
        // Index 0 turns vSync off; 1 waits for every vertical blank and 2 for every second one.
        QualitySettings.vSyncCount = gameSettings.vSync = vSyncDropdown.value;
    }

    public void OnMusicVolumeChange()
    {
        MusicSource.volume = gameSettings.musicVolume = musicVolumeSlider.value;
    }

    public void OnApplySetting()
    {

    }
}
