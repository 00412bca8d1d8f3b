using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using IxvaVo;

/// <summary>
/// Plain data holder for the chosen settings; nothing here saves it.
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

    public Resolution[] resolutions;
    public GameSettings gameSettings;

    /// <summary>
    /// Runs on every enable, so listeners and dropdown options are added again each time, giving
    /// duplicate calls and entries.
    /// </summary>
    void OnEnable()
    {
        gameSettings = new GameSettings();

        // All six handlers hang off the fullscreen toggle, so one toggle change reapplies every
        // setting.
        fullscreenToggle.onValueChanged.AddListener(delegate { OnFullScreenToggle(); });
        fullscreenToggle.onValueChanged.AddListener(delegate { OnResolutionChange(); });

        fullscreenToggle.onValueChanged.AddListener(delegate { OnTextureQualityChange(); });
        fullscreenToggle.onValueChanged.AddListener(delegate { OnAntialiasingChange(); });
        fullscreenToggle.onValueChanged.AddListener(delegate { OnVSyncChange(); });

        fullscreenToggle.onValueChanged.AddListener(delegate { OnMusicVolumeChange(); });

        // Dropdown index lines up with this array only while the option list is empty before the
        // loop.
        resolutions = Screen.resolutions;

        foreach (Resolution resolution in resolutions)
        {
            resolutionDropdown.options.Add(new Dropdown.OptionData(resolution.ToString()));
        }
    }

    public void OnFullScreenToggle()
    {
        gameSettings.fullscreen = Screen.fullScreen = fullscreenToggle.isOn;
    }

    /// <summary>
    /// Throws if the dropdown value is outside the resolutions array.
    /// </summary>
    public void OnResolutionChange()
    {
        Screen.SetResolution(resolutions[resolutionDropdown.value].width,
                             resolutions[resolutionDropdown.value].height,
                             Screen.fullScreen);
    }

    public void OnTextureQualityChange()
    {
        QualitySettings.masterTextureLimit = gameSettings.textureQuality = textureQualityDropdown.value;
    }

    public void OnAntialiasingChange()
    {
        // Index n stores 2^n; for example 3 stores 8 samples.
        QualitySettings.antiAliasing = gameSettings.antialiasing = (int)Mathf.Pow(2, antialiasingDropdown.value);
    }

    public void OnVSyncChange()
    {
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
