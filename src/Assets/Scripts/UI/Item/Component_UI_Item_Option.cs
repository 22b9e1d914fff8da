/*
 * Shows one purchasable option row in a command popup: name, formatted description, icon and a
 * discounted price. UpdateInfo recomputes the price from the target map's school discount, capped
 * at 80%. It enables the add button only when the map has enough gold and isValid finds the option
 * still under its cap. A click sends the option and the last computed price to the popup manager,
 * so UpdateInfo must have run for the current target first.
 */
using UnityEngine;
using System;
using Pelsavan.Table;

public class Component_UI_Item_Option : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite Icon;
    public UILabel DescLabel;
    public UILabel PriceLabel;
    public UILabel BtnLabel;
    public UIButton AddBtn;

    private	float rate;
    private	int price;
	private Component_UI_CommandPopup manager;
    private TableData_Option data;
	
    public TableData_Option Data { get { return data; } }

    public void Init(Component_UI_CommandPopup _manager, TableData_Option _data)
    {
		manager = _manager;
		data = _data;
		BtnLabel.text = TableManager.GetString ("UI_MENU_BUTTON_19");

        // A null target gives an undiscounted price and a disabled button, because gold is then
        // treated as int.MinValue.
        UpdateInfo(null);

        if (!gameObject.activeSelf) gameObject.SetActive(true);
	}

	public void OnClick_Select(){
		GameProcess.PlaySound (SOUND_EFFECT.CLICK);
		manager.OnAddOption (data, price);
	}
	
    public void UpdateInfo(Component_Map target)
    {
		if (data == null)
        {
			gameObject.SetActive (false);
			return;
		}

        int curGold = target == null ? int.MinValue : target.Gold;

        rate = target == null ? 0f : Mathf.Clamp(GameCalculator.GetDiscountRate(target.School), 0f, 0.8f);
        // Example: a price of 1000 at a 0.25 rate gives CeilToInt(750) = 750; a 0.9 rate is
        // clamped to 0.8, giving 200.
        price = Mathf.CeilToInt(data.Price * (1f - rate));
		NameLabel.text = TableManager.GetString (data.Str);

		DescLabel.text = string.Format(TableManager.GetString(data.Desc),data.R1, data.R2, data.R3, data.R4, data.R5);
		Icon.spriteName = data.IconName;

        // With a null target, int.MinValue is below any non-negative price, so the first test
        // passes and isValid, which reads target fields, is skipped.
        if (curGold < price || !isValid(target)) {
			PriceLabel.text = string.Format("{0:###,###,##0}",price);
			PriceLabel.color = Color.red;
			AddBtn.state = UIButtonColor.State.Disabled;
            AddBtn.enabled = false;
		} else {
			PriceLabel.text = string.Format("{0:###,###,##0}",price);
			PriceLabel.color = Color.black;
			AddBtn.state = UIButtonColor.State.Normal;
            AddBtn.enabled = true;
		}
	}

    /// <summary>
    /// True while the target can still take this option: added gold under 9999, added attack or
    /// defence under 999, an experience stat under 100 (any one of the three for EXP_ALL), an
    /// architecture not yet in the school's list, or capacity under 3500; any other type is never
    /// valid.
    /// </summary>
    private bool isValid(Component_Map target)
    {
        if (data == null) return false;
        bool ret = false;
        switch (data.Type)
        {
            case TableEnum.OptionType.ADD_GOLD:
                if (target.AddedGold < 9999) ret = true;
                break;
            case TableEnum.OptionType.EXP_ALL:
                if (target.AddedPowerExp < 100 || target.AddedWisdomExp < 100 || target.AddedCharmExp < 100) ret = true;
                break;
            case TableEnum.OptionType.EXP_CHARM:
                if (target.AddedCharmExp < 100) ret = true;
                break;
            case TableEnum.OptionType.EXP_POWER:
                if (target.AddedPowerExp < 100) ret = true;
                break;
            case TableEnum.OptionType.EXP_WISDOM:
                if (target.AddedWisdomExp < 100) ret = true;
                break;
            case TableEnum.OptionType.ADD_ATTACK_POINT:
                if (target.AddedAtk < 999) ret = true;
                break;
            case TableEnum.OptionType.ADD_DEFENCE_POINT:
                if (target.AddedDef < 999) ret = true;
                break;
            case TableEnum.OptionType.ARCHITECTURE:
                if (!target.School.OptionList.Contains(data)) ret = true;
                break;
            case TableEnum.OptionType.CAPACITY:
                if (target.MaxStudentNum < 3500) ret = true;
                break;
            default:
                break;
        }

        return ret;
    }
}
