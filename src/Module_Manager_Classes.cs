/*
 * Four serializable menu panels sharing the iMenu_Ui_Panel shape. Each shows or hides one
 * GameObject: the back action only hides an open panel, while the escape action toggles it. The
 * Dungeon Master panel can also be dragged with the pointer, and the powers panel resets its sub
 * menu choice whenever it opens or closes. Being structs, they are copied on assignment, so
 * changes made through a copy leave the stored panel unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using IxvaVo;

[System.Serializable]
public struct DungeonMaster_Menu_Ui_Panel : iMenu_Ui_Panel
{
    public GameObject DungeonMasterMenuPanel;

    public NavBar _NavBar;

    public IxvaVo.GameContent.QuestUi questUi;
    public GameObject Content_Selection_Tabs_ScrollRect;
    public Text Content_Selection_Type;

    public Button button0;
    public Button button1;
    public Button button2;

    public Text text;

    public void onClick_Back_Button()
    {
        if (DungeonMasterMenuPanel.activeInHierarchy == true)
        {
            DungeonMasterMenuPanel.SetActive(false);
            return;
        }
    }

    public void onClick_Escape_Button()
    {
        // The test uses activeInHierarchy, so a panel whose parent is inactive counts as closed:
        // escape then sets it active, yet it still does not show.
        if (DungeonMasterMenuPanel.activeInHierarchy == false)
        {
            DungeonMasterMenuPanel.SetActive(true);
        }
        else
            if (DungeonMasterMenuPanel.activeInHierarchy == true)
        {
            DungeonMasterMenuPanel.SetActive(false);
            return;
        }
    }

    public void onClick_Next_Button()
    {

    }

    public void onClick_OpenTab()
    {

    }

    public void onMouseDrag(BaseEventData data)
    {
        // The cast throws unless the event data is pointer data, so this handler suits pointer
        // events such as drag.
        PointerEventData ed = (PointerEventData)data;
        Vector2 pos;
        // Converts the pointer's screen position into the canvas's local space through the canvas
        // camera, then TransformPoint turns that local point back into a world position, so the
        // panel's pivot follows the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UiManager._Script.canvas.transform as RectTransform, ed.position, UiManager._Script.canvas.worldCamera, out pos);
        DungeonMasterMenuPanel.transform.position = UiManager._Script.canvas.transform.TransformPoint(pos);

    }
}

[System.Serializable]
public struct Game_Book_Menu_Ui_Panel : iMenu_Ui_Panel
{
    public GameObject _GameObject;
    /// <summary>
    /// A UI Toolkit button, unlike the UnityEngine.UI Button used by the other panels.
    /// </summary>
    public UnityEngine.UIElements.Button Panel_Button;
    public Game_Book_Powers_Menu_Panel _Powers_Menu_Panel;


    public void onClick_Back_Button()
    {
        if (_GameObject.activeInHierarchy == true)
        {
            _GameObject.SetActive(false);
            return;
        }
    }

    public void onClick_Escape_Button()
    {
        if (_GameObject.activeInHierarchy == false)
        {
            _GameObject.SetActive(true);
        }
        else
            if (_GameObject.activeInHierarchy == true)
        {
            _GameObject.SetActive(false);
            return;
        }
    }

    public void onClick_Next_Button()
    {

    }

    public void onClick_OpenTab()
    {

    }

    public void onMouseDrag(BaseEventData data)
    {

    }
}

[System.Serializable]
public struct Feat_Menu_Ui_Panel : iMenu_Ui_Panel
{
    public GameObject FeatMenuPanel;

    /// <summary>
    /// Set by onUiManagerStart and null until that is called.
    /// </summary>
    UiManager _UiManager;

    public void onUiManagerStart(UiManager uiManager)
    {
        this._UiManager = uiManager;
    }

    public void onClick_Back_Button()
    {
        if (FeatMenuPanel.activeInHierarchy == true)
        {
            FeatMenuPanel.SetActive(false);
            return;
        }
    }

    public void onClick_Escape_Button()
    {
        if (FeatMenuPanel.activeInHierarchy == false)
        {
            FeatMenuPanel.SetActive(true);
        }
        else
            if (FeatMenuPanel.activeInHierarchy == true)
        {
            FeatMenuPanel.SetActive(false);
            return;
        }
    }

    public void onClick_Next_Button()
    {

    }

    public void onClick_OpenTab()
    {

    }

    public void onMouseDrag(BaseEventData data)
    {
        
    }
}

[System.Serializable]
public struct Game_Book_Powers_Menu_Panel : iMenu_Ui_Panel
{
    [HideInInspector]
    public Game_Book_Power_Menu_Sub_Menus Sub_Menus;

    public GameObject _GameObject;

    public enum Game_Book_Power_Menu_Sub_Menus
    {
        None,
        Heroic_Feats,
    }

    public void Set_Default_Values()
    {
        _GameObject.SetActive(false);
    }

    public void onClick_Back_Button()
    {
        if (_GameObject.activeInHierarchy == true)
        {
            _GameObject.SetActive(false);
            return;
        }
    }

    public void onClick_Escape_Button()
    {
        if (_GameObject.activeInHierarchy == false)
        {
            Sub_Menus = Game_Book_Power_Menu_Sub_Menus.None;

            _GameObject.SetActive(true);
        }
        else
            if (_GameObject.activeInHierarchy == true)
        {
            _GameObject.SetActive(false);
            Sub_Menus = Game_Book_Power_Menu_Sub_Menus.None;
            return;
        }
    }


    public void onClick_Next_Button()
    {

    }

    public void onClick_OpenTab()
    {

    }

    public void onMouseDrag(BaseEventData data)
    {

    }
}
