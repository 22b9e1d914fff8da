/*
 * Settings popup. Show fills the labels from the string table and the sliders from the settings
 * manager, or from fixed defaults when there is none. Slider callbacks update value labels and
 * apply volume immediately. Save pushes all values and the cheat code to their managers, hides the
 * popup and invokes OnSave. Close hides it and restores both volumes from PlayerPrefs, undoing any
 * live preview.
 */
using Pelsavan.Table;
using UnityEngine;

public class Component_Popup_GameSetting : MonoBehaviour
{

    public UILabel SettingTitleLabel;
    public UILabel BgmLabel;
    public UILabel EffectLabel;
    public UILabel DisplayLabel;
    public UILabel DisplayValue;
    public UILabel AnimLabel;
    public UILabel AnimValue;
    public UILabel VibrationLabel;
    public UILabel VibrationValueLabel;
    public UILabel CheetLabel;
    public UILabel CheetDescLabel;
    public UILabel CheetBtnLabel;
    public UILabel SaveBtnLabel;
    public UILabel CancelBtnLabel;
    public UISlider BgmSlider;
    public UISlider EffectSlider;
    public UISlider DisplaySlider;
    public UISlider AnimSlider;
    public UIToggle Vibration;
    public UIInput CheetCode;

    public delegate void OnSaveCallback();
    public OnSaveCallback OnSave;

    /// <summary>
    /// Loaded in SetSettingPopup; SetDisplayTime formats with it, so Show must run before that
    /// slider fires.
    /// </summary>
    private string TimeFormat;

    public void Init()
    {
        Hide();
    }

    public void Show()
    {
        SetSettingPopup();
        gameObject.SetActive(true);
    }



    /// <summary>
    /// Ignored while the popup is hidden. All five values are read and passed in one SetGameSetting
    /// call.
    /// </summary>
    public void OnClick_SaveSetting()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

        GameSettingManager settingManager = GameProcess.GetSettingManager();

        if (settingManager != null)
        {
            float bgmVol = BgmSlider.value;
            float effectVol = EffectSlider.value;
            float displayTime = DisplaySlider.value;
            float animTime = AnimSlider.value;
            bool isVibration = Vibration.value;
            settingManager.SetGameSetting(bgmVol, effectVol, displayTime, animTime, isVibration);
        }

        CheetManager cheatManager = GameProcess.GetCheatManager();
        if (cheatManager != null)
        {
            cheatManager.SaveCheatKey(CheetCode.value);
        }
        Hide();
        OnSave();
    }


    /// <summary>
    /// Slider callbacks read UIProgressBar.current and apply the volume live without saving it.
    /// </summary>
    public void SetVolumnBgm()
    {
        if (UIProgressBar.current != null)
            GameProcess.Instance.SetVolumnBGM(UIProgressBar.current.value);
    }
    public void SetVolumnEffect()
    {
        if (UIProgressBar.current != null)
            GameProcess.Instance.SetVolumnEffect(UIProgressBar.current.value);
    }
    /// <summary>
    /// Shows the slider value times 3 through the localized format; for example, 0.4 displays as
    /// 1.2.
    /// </summary>
    public void SetDisplayTime()
    {
        if (UIProgressBar.current != null)
        {
            DisplayValue.text = string.Format(TimeFormat, UIProgressBar.current.value * 3f);
        }
    }

    /// <summary>
    /// Shows the inverse as a speed multiplier: 0.4 gives x2.5 and 0.5 gives x2.0.
    /// </summary>
    public void SetAnimTime()
    {
        if (UIProgressBar.current != null)
        {
            AnimValue.text = string.Format("x{0:0.0}", 1f / UIProgressBar.current.value);
        }
    }
    public void OnChangeVibrationMode()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

        if (Vibration.value)
        {
            VibrationValueLabel.text = TableManager.GetString("STR_UI_VIBRATION_ON");
        }
        else
        {
            VibrationValueLabel.text = TableManager.GetString("STR_UI_VIBRATION_OFF");
        }

    }

    /// <summary>
    /// Fills the cheat field with preset text only when it is empty. Nothing is stored until Save.
    /// </summary>
    public void OnClick_Recharge()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        if (string.IsNullOrEmpty(CheetCode.value))
        {
            CheetCode.value = "show me the money";
        }
    }
    /// <summary>
    /// Reverts the live volume preview to the values stored in PlayerPrefs when those keys exist.
    /// The other sliders never apply anything live, so they need no revert.
    /// </summary>
    public void OnClick_Close()
    {
        if (gameObject.activeSelf)
        {
            Hide();
            GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

            if (PlayerPrefs.HasKey("BGM_VOLUME"))
            {
                GameProcess.Instance.SetVolumnBGM(PlayerPrefs.GetFloat("BGM_VOLUME"));
            }

            if (PlayerPrefs.HasKey("EFFECT_VOLUME"))
            {
                GameProcess.Instance.SetVolumnEffect(PlayerPrefs.GetFloat("EFFECT_VOLUME"));
            }
        }
    }

    private void SetSettingPopup()
    {

        TimeFormat = TableManager.GetString("STR_UI_SHOW_INFO_TIME");

        SettingTitleLabel.text = TableManager.GetString("STR_TITLE_SETTING");
        BgmLabel.text = TableManager.GetString("STR_UI_BGM");
        EffectLabel.text = TableManager.GetString("STR_UI_EFFECT");
        DisplayLabel.text = TableManager.GetString("STR_UI_DISPLAY_TIME");
        AnimLabel.text = TableManager.GetString("STR_UI_ANIM_TIME");
        VibrationLabel.text = TableManager.GetString("STR_UI_VIBRATION");
        CheetLabel.text = TableManager.GetString("STR_UI_CHEET_CODE");
        CheetDescLabel.text = TableManager.GetString("STR_UI_CHEET_CODE_DESC");
        CheetBtnLabel.text = TableManager.GetString("STR_UI_CHEET_BUTTON");
        SaveBtnLabel.text = TableManager.GetString("UI_MENU_BUTTON_11");
        CancelBtnLabel.text = TableManager.GetString("UI_COMMON_BUTTON_1");


        GameSettingManager settingManager = GameProcess.GetSettingManager();
        if (settingManager != null)
        {
            BgmSlider.value = settingManager.BgmVolume;
            EffectSlider.value = settingManager.EffectVolume;
            DisplaySlider.value = settingManager.DisplayTimeRate;
            DisplayValue.text = string.Format(TimeFormat, DisplaySlider.value * 3f);
            AnimSlider.value = settingManager.AnimSpeedRate;
            AnimValue.text = string.Format("x{0:0.0}", 1f / AnimSlider.value);
            // A VibrationMode of 1 means on; any other value shows off.
            Vibration.value = (settingManager.VibrationMode == 1);
            if (Vibration.value)
            {
                VibrationValueLabel.text = TableManager.GetString("STR_UI_VIBRATION_ON");
            }
            else
            {
                VibrationValueLabel.text = TableManager.GetString("STR_UI_VIBRATION_OFF");
            }
        }
        else
        {
            // Fallback values used when no settings manager is available.
            BgmSlider.value = 1f;
            EffectSlider.value = 1f;
            DisplaySlider.value = 0.4f;
            DisplayValue.text = string.Format(TimeFormat, DisplaySlider.value * 3f);
            AnimSlider.value = 0.4f;
            AnimValue.text = string.Format("x{0:0.0}", 1f / AnimSlider.value);
            Vibration.value = true;
            VibrationValueLabel.text = TableManager.GetString("STR_UI_VIBRATION_ON");
        }

        CheetManager cheatManager = GameProcess.GetCheatManager();
        if (cheatManager != null)
        {
            CheetCode.value = cheatManager.GetSavedCheatKey();
        }
        else
        {
            CheetCode.value = string.Empty;
        }
    }
    private void Hide()
    {
        gameObject.SetActive(false);
    }


}
