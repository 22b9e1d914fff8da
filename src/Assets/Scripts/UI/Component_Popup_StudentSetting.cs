/*
 * Lets the player edit one student's name, sex, type and three stats in a popup, where the stats
 * can only be moved between each other, not raised in total. Show copies the student's values into
 * fields and sliders, each slider holding a stat divided by 100. LateUpdate then watches the
 * rounded slider sum and keeps rest on screen; rest is the loaded total minus that sum. The
 * per-slider handlers pull a slider back when the sum runs over. OnClick_Ok commits only when rest
 * is exactly zero, handing the new values to the manager that Init stored.
 */
using UnityEngine;
using Pelsavan.Table;

public class Component_Popup_StudentSetting : MonoBehaviour
{
    const int MAX_PARAM_VALUE = 170;
    const string STR_TITLE = "STR_UI_SET_STUDENT";
    const string STR_OK = "UI_MENU_BUTTON_11";
    const string STR_CANCEL = "UI_COMMON_BUTTON_1";
    public UILabel PosLabel;
    public UIInput NameField;
    public UILabel NameLabel;
    public UILabel RestValueLabel;
    public UILabel TitleLabel;
    public UILabel OkLabel;
    public UILabel CancelLabel;
    public UILabel PowerLabel;
    public UILabel WisLabel;
    public UILabel CharmLabel;
    public UILabel PowerValueLabel;
    public UILabel WisValueLabel;
    public UILabel CharmValueLabel;
    public UILabel RestLabel;
    public UISlider PowerSlider;
    public UISlider WisdomSlider;
    public UISlider CharmSlider;
    public UIButton SexBtn;
    public UISprite SexIcon;
    public UISprite TypeIcon;

    /// <summary>
    /// Stats as loaded in Show; their sum is the fixed budget for the sliders until OnClick_Ok
    /// overwrites them with the slider values.
    /// </summary>
    private int power;
    private int wis;
    private int charm;
    /// <summary>
    /// Loaded total minus curSum: positive means points still to hand out, negative means over
    /// budget; OnClick_Ok accepts only zero.
    /// </summary>
    private int rest;
    /// <summary>
    /// Flipped between 0 and 1 by OnChangeSex; on commit 0 becomes Female and any other value Male.
    /// </summary>
    private int sex;
    /// <summary>
    /// Cycled through 0, 1 and 2 by OnChangeType and cast to MemberType on commit.
    /// </summary>
    private int type;
    private LayoutManager_UI_Create manager;
    private string STR_DEFAULT_NAME;
    /// <summary>
    /// Slider sum in whole points (each slider value times 100, rounded), cached so LateUpdate
    /// recalculates rest only when it moves.
    /// </summary>
    private int curSum;

    public void Init(LayoutManager_UI_Create _manager)
    {
        manager = _manager;
        STR_DEFAULT_NAME = TableManager.GetString("STR_UI_GUIDE_STUDENT_NAME");
        Hide();
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show(Component_UI_Item_Student component)
    {
        if (component == null || component.Data == null)
            return;

        // 텍스트 지역화
        TitleLabel.text = TableManager.GetString(STR_TITLE);
        OkLabel.text = TableManager.GetString(STR_OK);
        CancelLabel.text = TableManager.GetString(STR_CANCEL);

        PowerLabel.text = TableManager.GetString("STR_UI_POWER") + " :";
        WisLabel.text = TableManager.GetString("STR_UI_WISDOM") + " :";
        CharmLabel.text = TableManager.GetString("STR_UI_CHARM") + " :";
        RestLabel.text = TableManager.GetString("STR_UI_REST") + " :";

        Data_Member data = component.Data;
        power = data.Power;
        wis = data.Wisdom;
        charm = data.Charm;
        rest = 0;
        sex = (int)data.Sex;
        type = (int)data.Type;

        // Sliders run from 0 to 1, so a stat of 45 becomes 0.45; every reader converts back by
        // multiplying by 100 and rounding.
        PowerSlider.value = power * 0.01f;
        WisdomSlider.value = wis * 0.01f;
        CharmSlider.value = charm * 0.01f;
        PowerValueLabel.text = power.ToString();
        WisValueLabel.text = wis.ToString();
        CharmValueLabel.text = charm.ToString();

        PosLabel.text = TableManager.GetString("UI_POS_" + (int)data.Position);
        if (string.IsNullOrEmpty(data.Name) == true)
            NameField.value = string.Empty;
        else
            NameField.value = data.Name;

        SexIcon.spriteName = "icon_sex_0" + sex;
        TypeIcon.spriteName = "icon_type_0" + type;
        // The sex button works only when the current school takes both sexes; otherwise the loaded
        // sex is kept.
        if (manager.CurSchool.Data.Sex == TableEnum.SexType.Both)
        {
            SexBtn.SetState(UIButtonColor.State.Normal, true);
            SexBtn.enabled = true;
        }
        else
        {
            SexBtn.SetState(UIButtonColor.State.Disabled, true);
            SexBtn.enabled = false;
        }

        ChangeParam();
        this.gameObject.SetActive(true);
    }

    private void LateUpdate()
    {
        if (this.gameObject.activeSelf == false)
            return;

        // Polled every frame, so rest follows any slider change, but ChangeParam runs only when
        // the rounded sum differs from the cached one.
        int cur = Mathf.RoundToInt(PowerSlider.value * 100) + Mathf.RoundToInt(WisdomSlider.value * 100) + Mathf.RoundToInt(CharmSlider.value * 100);
        if (cur != curSum)
        {
            curSum = cur;
            ChangeParam();
        }
    }

    private void ChangeParam()
    {
        // Example: loaded stats 40, 30 and 30 give a budget of 100; sliders at 0.50, 0.30 and 0.30
        // give curSum 110 and rest -10, shown in red.
        rest = power + wis + charm - curSum;
        RestValueLabel.text = GetNumFormat(rest);
    }

    private string GetNumFormat(int value)
    {
        // NGUI colour markup: negatives in red, zero and positives in white, each closed by [-].
        if (value < 0)
            return string.Format("[ff0000]{0}[-]", value);
        return string.Format("[ffffff]{0}[-]", value);
    }

    public void OnChangePower()
    {
        int cur = Mathf.RoundToInt(PowerSlider.value * 100) + Mathf.RoundToInt(WisdomSlider.value * 100) + Mathf.RoundToInt(CharmSlider.value * 100);
        // Only the moved slider is pulled back, by exactly the excess: with a budget of 100 and
        // the others at 0.30, dragging power to 0.55 gives cur 115 and value -15, so power returns
        // to 0.40.
        int value = power + wis + charm - cur;
        if (value < 0)
        {
            PowerSlider.value = PowerSlider.value + value * 0.01f;
        }
        PowerValueLabel.SetCurrentValue();
    }

    public void OnChangeWisdom()
    {
        // Same clamp as OnChangePower, applied to the wisdom slider.
        int cur = Mathf.RoundToInt(PowerSlider.value * 100) + Mathf.RoundToInt(WisdomSlider.value * 100) + Mathf.RoundToInt(CharmSlider.value * 100);
        int value = power + wis + charm - cur;
        if (value < 0)
        {
            WisdomSlider.value = WisdomSlider.value + value * 0.01f;
        }
        WisValueLabel.SetCurrentValue();
    }

    public void OnChangeCharm()
    {
        // Same clamp as OnChangePower, applied to the charm slider.
        int cur = Mathf.RoundToInt(PowerSlider.value * 100) + Mathf.RoundToInt(WisdomSlider.value * 100) + Mathf.RoundToInt(CharmSlider.value * 100);
        int value = power + wis + charm - cur;
        if (value < 0)
        {
            CharmSlider.value = CharmSlider.value + value * 0.01f;
        }
        CharmValueLabel.SetCurrentValue();
    }

    public void OnClick_Ok()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

        // Checks run in this order: empty name, unspent points, overspent points; each shows a
        // one-button notice and leaves the popup open.
        if (string.IsNullOrEmpty(NameField.value))
        {
            string title = TableManager.GetString("STR_TITLE_NOTICE");
            string message = TableManager.GetString("STR_MSG_ERROR_006");
            string ok = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent clickEvent = null;
            manager.PopupCommon.Show(NoticeType.OK, title, message, ok, clickEvent);
            return;
        }

        if (rest > 0)
        {
            string title = TableManager.GetString("STR_TITLE_NOTICE");
            string message = TableManager.GetString("STR_MSG_ERROR_007");
            string ok = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent clickEvent = null;
            manager.PopupCommon.Show(NoticeType.OK, title, message, ok, clickEvent);
            return;
        }

        if (rest < 0)
        {
            string title = TableManager.GetString("STR_TITLE_NOTICE");
            string message = TableManager.GetString("STR_MSG_ERROR_008");
            string ok = TableManager.GetString("UI_COMMON_BUTTON_2");
            ClickButtonEvent clickEvent = null;
            manager.PopupCommon.Show(NoticeType.OK, title, message, ok, clickEvent);
            return;
        }

        // Reached only with rest at exactly 0; the stats are reread from the sliders with the same
        // rounding used for curSum.
        Hide();
        power = Mathf.RoundToInt(PowerSlider.value * 100);
        wis = Mathf.RoundToInt(WisdomSlider.value * 100);
        charm = Mathf.RoundToInt(CharmSlider.value * 100);
        TableEnum.SexType tSex = (sex == 0 ? TableEnum.SexType.Female : TableEnum.SexType.Male);
        // The name is taken from NameLabel, which OnChangeName keeps equal to the input field.
        manager.OnChangeStudentInfo(NameLabel.text, power, wis, charm, tSex, (TableEnum.MemberType)type);
    }

    public void OnChangeName()
    {
        NameLabel.text = NameField.value;
    }

    public void OnChangeSex()
    {
        sex++;
        // Adding one and taking modulo 2 flips between 0 and 1.
        sex = sex % 2;
        this.SexIcon.spriteName = (sex == 0 ? "icon_sex_02" : "icon_sex_01");
    }

    public void OnChangeType()
    {
        type++;
        // Cycles 0, 1, 2 and back to 0.
        type = type % 3;
        this.TypeIcon.spriteName = "icon_type_0" + type;
    }

    public void OnClick_Cancle()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
        // Closes without writing anything back; the next Show reloads from the student data.
        Hide();
    }
}
