/*
 * Displays one member's card inside a command popup: grade, position, stats, experience bars, a
 * localized description with join conditions appended, and a set of buttons that depends on the
 * command. UpdateInfo stores the member and redraws every field. The three click handlers later
 * pass that stored member back to the popup manager. Because of this, UpdateInfo must run with
 * real data before any button is clicked. A null member hides the card. A command type with no
 * case here also hides it.
 */
using UnityEngine;
using System;
using Pelsavan.Table;

public class Component_UI_Item_HR : MonoBehaviour
{
    public UILabel PosLabel;
    public UILabel GradeLabel;
    public UILabel GradeValueLabel;
    public UILabel NameLabel;
    public UILabel DescLabel;

    public UILabel PowerLabel;
    public UILabel PowerValueLabel;
    public UILabel WisLabel;
    public UILabel WisValueLabel;
    public UILabel CharmLabel;
    public UILabel CharmValueLabel;

    public UILabel AppointBtnLabel;
    public UILabel KickBtnLabel;
    public UILabel JoinBtnLabel;

    public UISprite SexIcon;
    public UISprite TypeIcon;
    public UISprite BackSprite;
    public UISprite FrameSprite;
    public UISprite CGradeSprite;

    public GameObject btnGroup1;
    public GameObject btnGroup2;
    public UIButton BtnJoin;

    public UISlider PowerExpSlider;
    public UISlider WisdomExpSlider;
    public UISlider CharmExpSlider;

    public UILabel ExpLabel;
    public UILabel PowerExpValueLabel;
    public UILabel WisdomExpValueLabel;
    public UILabel CharmExpValueLabel;

    /// <summary>
    /// Set once in Init. Every click handler forwards to this manager, so Init must run before any
    /// click.
    /// </summary>
    private Component_UI_CommandPopup manager;
    /// <summary>
    /// Replaced on every UpdateInfo call, including with null. The click handlers send whatever
    /// member was stored last.
    /// </summary>
    private Data_Member data;
    private TableEnum.SexType sex;
    
	/// <summary>
	/// UpdateInfo with no member stores null and deactivates the object. The check after it then
	/// reactivates it. So after Init the card is active but holds no member until UpdateInfo is
	/// called with data.
	/// </summary>
	public void Init(Component_UI_CommandPopup _manager)
    {
        manager = _manager;
        UpdateInfo(GameEnum.CommandType.ATTACK);
        if (!gameObject.activeSelf) gameObject.SetActive(true);
    }

    /// <summary>
    /// Hands the stored member to the manager's join handler. The join button only shows for the
    /// FIND command in UpdateInfo.
    /// </summary>
    public void OnClick_Join()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK);
        manager.OnJoin(data);
    }

    public void OnClick_Appoint()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK);
        manager.OnAppoint(data);
    }

    public void OnClick_Dismiss()
    {
        GameProcess.PlaySound(SOUND_EFFECT.CLICK);
        manager.OnDismiss(data);
    }

    /// <summary>
    /// A null member returns before any label is touched, so the labels keep their old text while
    /// hidden. The command type only decides the buttons and visibility at the end.
    /// </summary>
    public void UpdateInfo(GameEnum.CommandType type, Data_Member _data = null, bool canJoin = false)
    {
        data = _data;
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }

        GradeLabel.text = Pelsavan.Table.TableManager.GetString("UI_GRADE");
        PowerLabel.text = Pelsavan.Table.TableManager.GetString("STR_UI_POWER");
        WisLabel.text = Pelsavan.Table.TableManager.GetString("STR_UI_WISDOM");
        CharmLabel.text = Pelsavan.Table.TableManager.GetString("STR_UI_CHARM");
        AppointBtnLabel.text = Pelsavan.Table.TableManager.GetString("UI_MENU_BUTTON_1_1");
        KickBtnLabel.text = Pelsavan.Table.TableManager.GetString("UI_MENU_BUTTON_1_2");
        JoinBtnLabel.text = Pelsavan.Table.TableManager.GetString("UI_MENU_BUTTON_18");
        // The position's integer value picks a localized key. A position with value 2 reads
        // "UI_POS_2".
        PosLabel.text = Pelsavan.Table.TableManager.GetString("UI_POS_" + (int)data.Position);
        // Concatenating with an empty string turns the numeric grade into text.
        GradeValueLabel.text = string.Empty + data.Grade;
        NameLabel.text = data.Name;

        // Any sex value other than Female or Male clears the icon instead of keeping the previous
        // card's icon.
        switch (data.Sex)
        {
            case TableEnum.SexType.Female:
                SexIcon.spriteName = "icon_sex_02";
                break;
            case TableEnum.SexType.Male:
                SexIcon.spriteName = "icon_sex_01";
                break;
            default:
                SexIcon.spriteName = string.Empty;
                break;
        }

        // The grade number is appended to a fixed prefix. CGrade 3 gives "icon_grade_03", and 10
        // gives "icon_grade_010".
        CGradeSprite.spriteName = "icon_grade_0" + data.CGrade;

        // Type picks a matching background, frame and icon set. Unknown types fall back to the
        // Power look.
        switch (data.Type)
        {
            case TableEnum.MemberType.Power:
                BackSprite.spriteName = "back_00";
                FrameSprite.spriteName = "frame_cha_00";
                TypeIcon.spriteName = "icon_type_00";
                break;
            case TableEnum.MemberType.Wisdom:
                BackSprite.spriteName = "back_01";
                FrameSprite.spriteName = "frame_cha_01";
                TypeIcon.spriteName = "icon_type_01";
                break;
            case TableEnum.MemberType.Charm:
                BackSprite.spriteName = "back_02";
                FrameSprite.spriteName = "frame_cha_02";
                TypeIcon.spriteName = "icon_type_02";
                break;
            default:
                BackSprite.spriteName = "back_00";
                FrameSprite.spriteName = "frame_cha_00";
                TypeIcon.spriteName = "icon_type_00";
                break;
        }
        
		// The member's Id looks up its static table row. With no row, the description is cleared
		// and no join conditions are shown.
		TableData_Member tData = TableManager.GetGameData (data.Id) as TableData_Member;
		if (tData != null) {
            string desc = TableManager.GetString(tData.Desc);
            string joinCondText = string.Empty;
            // Conditions are read in order and stop at the first None entry. The first condition
            // is put on a new line, but only when the description text is non-empty. Later
            // conditions are joined with commas. For example, description "A" with Power 50 then
            // Cafeteria 2 gives "A\n<power text> 50,<cafeteria text> 2".
            if (tData.JoinCondList != null && tData.JoinCondList.Count > 0)
            {
                for (int i = 0; i < tData.JoinCondList.Count; i++)
                {
                    if (tData.JoinCondList[i].Type == TableEnum.JoinCondType.None) break;

                    if (string.IsNullOrEmpty(joinCondText))
                    {
                        if(!string.IsNullOrEmpty(desc))
                            joinCondText += "\n";
                    }
                    else joinCondText += ",";

                    // The four stat-like condition types show their required value after a space.
                    // Any other type shows only its localized label.
                    switch (tData.JoinCondList[i].Type)
                    {
                        case TableEnum.JoinCondType.Power:
                        case TableEnum.JoinCondType.Wisdom:
                        case TableEnum.JoinCondType.Charm:
                        case TableEnum.JoinCondType.Cafeteria:
							joinCondText += TableManager.GetString("UI_JOIN_COND_" + (int)tData.JoinCondList[i].Type);
                            joinCondText += " " + tData.JoinCondList[i].Value;
                            break;
                        default:
							joinCondText += TableManager.GetString("UI_JOIN_COND_" + (int)tData.JoinCondList[i].Type);
                            break;
                    }
                }
                desc += joinCondText;
            }
            DescLabel.text = desc;
        }
        else DescLabel.text = string.Empty;

        PowerValueLabel.text = data.Power.ToString();
        WisValueLabel.text = data.Wisdom.ToString();
        CharmValueLabel.text = data.Charm.ToString();

        // Experience is read as a percentage. Scaling by 0.01 maps 45 to a slider value of 0.45,
        // and the label shows "45%".
        PowerExpSlider.value = data.PowerExp * 0.01f;
        PowerExpValueLabel.text = data.PowerExp + "%";

        WisdomExpSlider.value = data.WisdomExp * 0.01f;
        WisdomExpValueLabel.text = data.WisdomExp + "%";

        CharmExpSlider.value = data.CharmExp * 0.01f;
        CharmExpValueLabel.text = data.CharmExp + "%";

        // For APPOINT and DISMISS, the appoint/kick group shows for everyone except the Leader.
        // FIND shows only the join group. MEMBER shows no buttons. Any other command, including
        // the ATTACK used by Init, hides the card.
        switch (type)
        {
            case GameEnum.CommandType.APPOINT:
            case GameEnum.CommandType.DISMISS:
                if (data.Position != GameEnum.PositionType.Leader)
                    btnGroup1.SetActive(true);
                else
                    btnGroup1.SetActive(false);

                btnGroup2.SetActive(false);
                gameObject.SetActive(true);
                break;

            case GameEnum.CommandType.FIND:
                if (canJoin)
                {
                    // Both the visual state and the enabled flag are set, so the join button both
                    // looks disabled and ignores clicks when canJoin is false.
                    BtnJoin.state = UIButtonColor.State.Normal;
                    BtnJoin.enabled = true;
                }
                else
                {
                    BtnJoin.state = UIButtonColor.State.Disabled;
                    BtnJoin.enabled = false;
                }

                btnGroup1.SetActive(false);
                btnGroup2.SetActive(true);
                gameObject.SetActive(true);
                break;

            case GameEnum.CommandType.MEMBER:
                btnGroup1.SetActive(false);
                btnGroup2.SetActive(false);
                gameObject.SetActive(true);
                break;

            default:
                gameObject.SetActive(false);
                break;
        }
    }
}
