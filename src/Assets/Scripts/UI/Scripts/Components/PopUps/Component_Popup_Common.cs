/*
 * A reusable message popup. Show sets the title and message, stores the button type and up to two
 * callbacks, and turns on only the buttons that type allows before making the popup visible. Awake
 * hides the popup at start. Each button handler plays the click sound, hides the popup and then
 * runs its stored callback. A NONE popup has no buttons, so touching the popup itself closes it
 * through OnClick_Popup.
 */
using UnityEngine;

public class Component_Popup_Common : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel MsgLabel;
    public GameObject OkRoot;
    public UILabel OkLabel;
    public GameObject YesRoot;
    public UILabel YesLabel;
    public GameObject NoRoot;
    public UILabel NoLabel;

    private NoticeType noticeType;
    private ClickButtonEvent callback1;
    private ClickButtonEvent callback2;

    void Awake()
    {
        Hide();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(NoticeType type, string title, string msg, string btn = "", ClickButtonEvent callback = null, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic)
    {
        // The single-button form passes an empty second label and a null second callback, so a
        // YES_NO popup opened this way shows a blank No button that only closes it.
        Show(type, title, msg, btn, callback, string.Empty, null, alignment);
    }

    public void Show(NoticeType type, string title, string msg, string btn1, ClickButtonEvent cb1, string btn2, ClickButtonEvent cb2 = null, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic)
    {
        noticeType = type;
        callback1 = cb1;
        callback2 = cb2;

        TitleLabel.text = title;
        MsgLabel.text = msg;
        MsgLabel.alignment = alignment;

        // NONE: 버튼 없음 (팝업 터치로 닫음), OK: 확인 버튼, YES_NO: 예/아니오 버튼
        SetButton(OkRoot, OkLabel, type == NoticeType.OK, btn1);
        // btn1 labels both the OK and the Yes button, because the type never shows both at once.
        SetButton(YesRoot, YesLabel, type == NoticeType.YES_NO, btn1);
        SetButton(NoRoot, NoLabel, type == NoticeType.YES_NO, btn2);

        gameObject.SetActive(true);
    }

    private void SetButton(GameObject root, UILabel label, bool isShow, string text)
    {
        label.text = text;
        root.SetActive(isShow);
    }

    /// <summary>
    /// 버튼이 없는 팝업은 터치하면 닫힌다
    /// </summary>
    public void OnClick_Popup()
    {
        if (noticeType == NoticeType.NONE)
        {
            OnClick_Btn1();
        }
    }

    public void OnClick_Btn1()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        ClickButtonEvent callback = callback1;
        // Hiding comes before the callback so the callback can open this popup again without that
        // new popup being hidden right after.
        Hide();
        if (callback != null)
        {
            callback();
        }
    }

    public void OnClick_Btn2()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        ClickButtonEvent callback = callback2;
        Hide();
        if (callback != null)
        {
            callback();
        }
    }
}
