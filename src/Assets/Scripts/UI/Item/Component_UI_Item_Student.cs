/*
 * Displays one selectable student card in the create layout. Init stores the owning manager and
 * the member, caches three localized stat captions, draws the card and shows it. A click hands the
 * card itself to the manager, which can read the member through Data.
 */
using UnityEngine;
using Pelsavan.Table;

public class Component_UI_Item_Student : MonoBehaviour
{
    public UILabel PosLabel;
    public UILabel GradeLabel;
    public UILabel GradeValue;
    public UILabel NameLabel;
    public UILabel DescLabel;

    public UILabel PowerLabel;
    public UILabel WisLabel;
    public UILabel CharmLabel;

    public UISprite TypeSprite;
    public UISprite SexSprite;

    public UISprite FrameSprite;
    public UISprite BackSprite;

    public UISprite CGradeSprite;

    /// <summary>
    /// Assigned only through Init.
    /// </summary>
    public Data_Member Data { get; private set; }

    private LayoutManager_UI_Create manager;
    /// <summary>
    /// Captions cached by Init. UpdateInfo relies on them, so it should only run after Init.
    /// </summary>
    private string UI_POWER;
    private string UI_WIS;
    private string UI_CHARM;
    
	public void Init(LayoutManager_UI_Create _manager, Data_Member _data)
    {
        manager = _manager;
        Data = _data;
        
		UI_POWER = TableManager.GetString("STR_UI_POWER");
		UI_WIS= TableManager.GetString("STR_UI_WISDOM");
		UI_CHARM = TableManager.GetString("STR_UI_CHARM");

        UpdateInfo();

        if (!gameObject.activeSelf) gameObject.SetActive(true);
	}

    public void OnClick()
    {
        // Passes this card rather than its member, so the manager receives the whole component.
        manager.ChangeStudentInfo(this);
    }

    public void UpdateInfo()
    {
        PosLabel.text = TableManager.GetString("UI_POS_" + (int)Data.Position);
        NameLabel.text = Data.Name;

        TableData_Member tData = TableManager.GetGameData(Data.Id) as TableData_Member;
        if (tData != null)
        {
            string desc = TableManager.GetString(tData.Desc);
            
			string joinCondText = string.Empty;
            // Stops at the first None condition. Unlike the member card in the command popup, the
            // first condition adds a "join condition" caption and a colon, and no required values
            // are printed. For example, description "A" with Power then Charm gives "A\n<caption>:
            // <power>,<charm>".
            if (tData.JoinCondList != null && tData.JoinCondList.Count > 0)
            {
                for (int i = 0; i < tData.JoinCondList.Count; i++)
                {
                    if (tData.JoinCondList[i].Type == TableEnum.JoinCondType.None) break;

                    if (string.Empty.Equals(joinCondText))
                    {
						if(!string.Empty.Equals(desc))
							joinCondText += "\n";
						
						joinCondText += TableManager.GetString("STR_UI_JOIN_COND");
						joinCondText += ": ";
						joinCondText += TableManager.GetString("UI_JOIN_COND_" + (int)tData.JoinCondList[i].Type);
					}
                    else
                    {
						joinCondText += ",";
						joinCondText += TableManager.GetString("UI_JOIN_COND_" + (int)tData.JoinCondList[i].Type);
					}
				}
                
				desc += joinCondText;
			}
            
			DescLabel.text = desc;
		}
        else
        {
            DescLabel.text = string.Empty;
        }

        // Caption and value on one label, such as "<power caption>: 30".
        PowerLabel.text = string.Format("{0}: {1}", UI_POWER, Data.Power);
        WisLabel.text = string.Format("{0}: {1}", UI_WIS, Data.Wisdom);
        CharmLabel.text = string.Format("{0}: {1}", UI_CHARM, Data.Charm);

        GradeLabel.text = TableManager.GetString("UI_GRADE");
        GradeValue.text = string.Empty + Data.Grade;

        // Every sex other than Female gets the male icon, with no blank case.
        SexSprite.spriteName = Data.Sex == TableEnum.SexType.Female ? "icon_sex_02" : "icon_sex_01";
 
        CGradeSprite.spriteName = "icon_grade_0" + Data.CGrade;
        
        // Uses the frame_cha_1x frames rather than the command popup card's frame_cha_0x set.
        // Unknown types fall back to the Power look.
        switch (Data.Type)
        {
            case TableEnum.MemberType.Power:
				BackSprite.spriteName = "back_00";
				FrameSprite.spriteName = "frame_cha_10";
                TypeSprite.spriteName = "icon_type_00";
                
                break;
            case TableEnum.MemberType.Wisdom:
				BackSprite.spriteName = "back_01";
				FrameSprite.spriteName = "frame_cha_11";
                TypeSprite.spriteName = "icon_type_01";

                break;
            case TableEnum.MemberType.Charm:
				BackSprite.spriteName = "back_02";
				FrameSprite.spriteName = "frame_cha_12";
                TypeSprite.spriteName = "icon_type_02";

                break;

			default:
				BackSprite.spriteName = "back_00";
				FrameSprite.spriteName = "frame_cha_10";
                TypeSprite.spriteName = "icon_type_00";
                break;
		}
	}

}
