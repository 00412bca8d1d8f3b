/*
 * Settings tab for display options: it fills the resolution dropdown with named presets and turns
 * dropdown, toggle and button events into screen and quality settings. Opening the tab disables
 * its tab button, closes the controller and audio sibling tabs through UiManager and shows the
 * panel; closing hides it and re-enables the button. Each resolution preset maps a dropdown index
 * to a fixed width and height and keeps the current fullscreen state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

using IxvaVo;

[System.Serializable]
public struct Game_Settings_Graphic_Menu_Panel : iMenu_Ui_Panel
{
    public GameObject _GameObject;
    public Button Panel_Button;

    public Toggle fullscreenToggle;

    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown textureQualityDropdown;
    public TMP_Dropdown antialiasingDropdown;
    public TMP_Dropdown vSyncDropdown;

    public GameSettings gameSettings;

    public CanvasScaler canvasScaler;

    /// <summary>
    /// Names of the resolution presets; the dropdown labels are these names through ToString.
    /// </summary>
    public enum Dratelin_Game_Resolution
    {
        Standard_Definition,
        High_Definition,
        Full_HD,
        QHD,
        Two_K,
        Four_K,
        Eight_K
    }

    public void Set_Default_Values()
    {
        // Clearing first keeps repeated calls from stacking options. Six of the seven names are
        // added, QHD not among them, so from index 3 on the dropdown index is one lower than the
        // enum value: Two_K is index 3.
        resolutionDropdown.options.Clear();

        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.Standard_Definition.ToString()));
        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.High_Definition.ToString()));
        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.Full_HD.ToString()));
        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.Two_K.ToString()));
        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.Four_K.ToString()));
        resolutionDropdown.options.Add(new TMP_Dropdown.OptionData(Dratelin_Game_Resolution.Eight_K.ToString()));
    }

    public void onClick_Back_Button()
    {
        
    }

    public void onClick_Escape_Button()
    {
        if (_GameObject.activeInHierarchy == true)
        {
            Panel_Button.interactable = true;
            _GameObject.SetActive(false);
        }

        Debug.Log("Closed Graphic Setting Menu");
    }

    public void onClick_Next_Button()
    {
       
    }

    public void onClick_OpenTab()
    {
        Panel_Button.interactable = false;

        UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.onClick_Escape_Button();
        UiManager._Script._Settings_Menu_Panel.Audio_SubMenu.onClick_Escape_Button();

        _GameObject.SetActive(true);
    }

    public void onMouseDrag(BaseEventData data)
    {
        
    }

    /// <summary>
    /// Flips the mode, keeping the current resolution. A mode other than FullScreenWindow, such as
    /// exclusive fullscreen, counts as windowed and goes fullscreen.
    /// </summary>
    public void OnFullScreenToggle()
    {
        if (Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
            Screen.SetResolution(Screen.width, Screen.height, false);
        else
            Screen.SetResolution(Screen.width, Screen.height, true);

        // The screen switches only when the frame ends, so the toggle follows the mode asked for,
        // which the unchanged mode still tells.
        fullscreenToggle.isOn = Screen.fullScreenMode != FullScreenMode.FullScreenWindow;
    }

    public void OnResolutionChange()
    {
        // Indexes follow the option list built in Set_Default_Values: index 3, labelled Two_K,
        // sets 2560x1440, and index 5, labelled Eight_K, sets 7680x4320.
        switch (resolutionDropdown.value)
        {
            case 0://Standard Definition (480p)
                Screen.SetResolution(640, 480, Screen.fullScreen);
                break;

            case 1://High Definition(720p)
                Screen.SetResolution(1280, 720, Screen.fullScreen);
                break;

            case 2://Full HD (1080p)
                Screen.SetResolution(1920, 1080, Screen.fullScreen);
                break;

            case 3://Quad HD (1440p)
                Screen.SetResolution(2560, 1440, Screen.fullScreen);
                break;

            case 4://Four K (2160p)
                Screen.SetResolution(3840, 2160, Screen.fullScreen);
                break;

            case 5://Eight K (4320p)
                Screen.SetResolution(7680, 4320, Screen.fullScreen);
                break;

            // An index outside 0 to 5 leaves the resolution unchanged.
            default: return;
        }
    }

    public void OnTextureQualityChange()
    {
        // The index is the number of mipmap levels dropped: 0 keeps full size, 1 halves textures.
        QualitySettings.masterTextureLimit = textureQualityDropdown.value;
    }

    public void OnAntialiasingChange()
    {
        // Index 0 gives 1 sample, 1 gives 2, 2 gives 4 and 3 gives 8.
        QualitySettings.antiAliasing = (int)Mathf.Pow(2, antialiasingDropdown.value);
    }

    public void OnVSyncChange()
    {
        // 0 turns vSync off, 1 syncs to each vertical blank and 2 to every second one.
        QualitySettings.vSyncCount = vSyncDropdown.value;
    }
}
