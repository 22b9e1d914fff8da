/*
 * Lets the player pick a school icon: Init binds the layout manager and hides the popup, toggle
 * events record the chosen sprite name, OK sends it to the manager and Cancel clears it.
 */
using Pelsavan.Table;
using UnityEngine;

public class Component_Popup_SchoolIconSetting : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel MsgLabel;
    public UILabel OkLabel;
    public UILabel CancelLabel;

    private LayoutManager_UI_Create manager;
    private string selectedSpriteName = string.Empty;

    private void Hide()
    {
        gameObject.SetActive(false);
    }


    public void Init(LayoutManager_UI_Create _manager)
    {
        manager = _manager;
        Hide();
    }

    public void Show()
    {
        // Without Init, Show does nothing and the popup stays hidden.
        if (manager == null) return;
        TitleLabel.text = TableManager.GetString("STR_UI_SET_MARK");
        MsgLabel.text = TableManager.GetString("STR_MSG_SET_MARK");
        OkLabel.text = TableManager.GetString("UI_MENU_BUTTON_11");
        CancelLabel.text = TableManager.GetString("UI_COMMON_BUTTON_1");

        gameObject.SetActive(true);
    }

    public void OnSelect(UIToggle obj)
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

        // Switch-off events are ignored, so the last toggle turned on wins.
        if (obj.value)
        {
            var tmpSprite = obj.gameObject.GetComponent<UISprite>();
            if (tmpSprite != null)
            {
                selectedSpriteName = tmpSprite.spriteName;
            }
        }
    }

    public void OnClick_Ok()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        // The name is empty if nothing was chosen since the last cancel, and OK keeps it for the
        // next Show.
        manager.OnChangeSchoolIcon(selectedSpriteName);
        Hide();
    }

    public void OnClick_Cancle()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        selectedSpriteName = string.Empty;
        Hide();
    }



}
