/*
 * Plays a credit roll. Init loads a text resource for the system language: Korean and Japanese get
 * their own file, and all other languages use the English one. The label is placed below view and
 * a coroutine scrolls it up until it passes the top, after which OnClick returns to the lobby.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LayoutManager_UI_Credit : MonoBehaviour
{
    private const string PATH = "Text/credit";

    public UILabel SubtitleLabel;
    public int speed;

    private Transform subtitleTrans;
    private float end;
    private bool isLock = false;
    private Coroutine scroll;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        string path = PATH;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:                     { path += "_ko"; } break;
            case SystemLanguage.Japanese:                   { path += "_ja"; } break;
            case SystemLanguage.English:    default:        { path += "_en"; } break;
        }

        TextAsset text = Resources.Load(path) as TextAsset;

        // Without a text asset, the scene is left at once.
        if(text == null)
        {
            OnClick();
            return;
        }

        GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_03");

        subtitleTrans = SubtitleLabel.transform;
        SubtitleLabel.text = text.text;

        // The start and stop distance is half the label height plus 500. For example, a 2000-unit
        // label starts at y -1500 and scrolls to +1500 at speed units per second.
        end = (SubtitleLabel.height * 0.5f) + 500f;
        subtitleTrans.localPosition = Vector3.down * end;
        scroll = StartCoroutine(ScrollCredit());
    }

    IEnumerator ScrollCredit()
    {
        while(subtitleTrans.localPosition.y < end)
        {
            yield return null;
            subtitleTrans.localPosition += Vector3.up * Time.deltaTime * speed;
        }
        OnClick();
    }

    public void OnClick()
    {
        // isLock makes the scene change happen once, whether the roll ends or the player taps.
        if (isLock == true)
        {
            return;
        }

        isLock = true;
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        StopCoroutine(scroll);

        SceneManager.LoadScene("LobbyScene");
    }

    #region Test
    /// <summary>
    /// 안드로이드 백버튼 이벤트
    /// </summary>
    void OnClick_Back()
    { // Android device Back_button event
        OnClick();
    }
    #endregion
}
