/*
 * Fills a status panel of labels, sprites and a gauge from a Component_Map and toggles the panel's
 * visibility. Show with a null map hides the panel. Otherwise UpdateUI writes every field before
 * the object is activated, so the panel never appears with stale values. Init only hides it.
 */
using UnityEngine;

public class Component_UI_PlayerState : MonoBehaviour
{
	const string FRIENDLY_FORMAT = "({0})";
	/// <summary>
	/// '#0' prints at least one digit without grouping, e.g. 7/12; the student format adds
	/// thousands separators, e.g. 1,250/3,500.
	/// </summary>
	const string MEMBER_NUM_FORMAT = "{0:#0}/{1:#0}";
	const string STUDENT_NUM_FORMAT = "{0:#,##0}/{1:#,##0}";
    const string POWER_FORMAT = "{0:##,##0}";
    const string MANA_FORMAT = "{0:##0}";
    const string GOLD_FORMAT = "{0:#,###,###,##0}";
	
	public UISprite Thumbnail;
	public UISprite ColorIcon;
	public UILabel GuName;
	public UILabel SchoolName;
	public UISprite SexIcon;
	public UILabel MemberNum;
	public UILabel StudentNum;
	public UILabel Power;
    public UILabel Defence;
	public UISlider ManaGauge;
	public UILabel Mana;
	public UILabel Gold;
	
	public void Init()
    {
        gameObject.SetActive(false);
	}
	
	public void Show(Component_Map map)
	{
		if( map == null )
		{
            Hide();
			return;
		}
		
		UpdateUI(map);
        
        if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}
	
	private void UpdateUI(Component_Map map)
	{
		Thumbnail.spriteName = map.Icon;
		ColorIcon.color = map.MapColor;
		GuName.text = map.GuName;
		SchoolName.text = map.SchoolName;

		switch (map.School.Sex)
		{
			case TableEnum.SexType.Male:
				SexIcon.spriteName = "icon_sex_01";
				break;
			case TableEnum.SexType.Female:
				SexIcon.spriteName = "icon_sex_02";
				break;
			// Any value other than Male or Female falls to the neutral icon.
			default:
				SexIcon.spriteName = "icon_sex_00";
				break;
		}

		MemberNum.text = string.Format(MEMBER_NUM_FORMAT, map.CurMemberNum, map.MaxMemberNum);
		StudentNum.text = string.Format(STUDENT_NUM_FORMAT, map.CurStudentNum, map.MaxStudentNum);
		Power.text = string.Format(POWER_FORMAT, map.AttackPoint);
        Defence.text = string.Format(POWER_FORMAT, map.DefencePoint);
        // Both operands are cast to float to avoid integer division, e.g. 30/120 gives 0.25; a
        // MaxMana of zero yields infinity or NaN.
        ManaGauge.value = (float)map.CurMana / (float)map.MaxMana;
		Mana.text = map.CurMana.ToString();
		Gold.text = string.Format(GOLD_FORMAT, map.Gold);
	}

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
