/*
 * Settings tab for audio, opened through its tab button. Opening it disables that button, closes
 * the controller and graphic sibling tabs through UiManager, marks Audio as the current sub menu
 * and shows the panel; closing hides it and re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using IxvaVo;

[System.Serializable]
public struct Game_Settings_Audio_Menu_Panel : iMenu_Ui_Panel
{
    public GameObject _GameObject;
    public Button Panel_Button;

    public Slider musicVolumeSlider;
    public AudioSource MusicSource;

    public void onClick_Back_Button()
    {

    }

    public void onClick_Escape_Button()
    {
        // Closing a panel that is already hidden changes nothing but still logs.
        if (_GameObject.activeInHierarchy == true)
        {
            Panel_Button.interactable = true;
            _GameObject.SetActive(false);
        }

        Debug.Log("Closed Audio Setting Menu");
    }

    public void onClick_Next_Button()
    {

    }

    public void onClick_OpenTab()
    {
        Panel_Button.interactable = false;

        UiManager._Script._Settings_Menu_Panel.Controller_SubMenu.onClick_Escape_Button();
        UiManager._Script._Settings_Menu_Panel.Graphic_SubMenu.onClick_Escape_Button();

        UiManager._Script._Settings_Menu_Panel.Sub_Menus = Settings_Menu_Panel.Settings_Menu_Sub_Menus.Audio;

        _GameObject.SetActive(true);
    }

    public void onMouseDrag(BaseEventData data)
    {

    }

    public void OnMusicVolumeChange()
    {
        MusicSource.volume = musicVolumeSlider.value;
    }
}
