/*
 * Displays one selectable region entry. Init stores the region and its original colors. OnClick
 * tints the entry green once, and OnRelease restores it.
 */
using UnityEngine;
using Pelsavan.Table;

public class Component_UI_Item_Gu : MonoBehaviour
{
    public UISprite BgSprite;
    public UILabel NameLabel;

	private LayoutManager_UI_Create manager;
	private bool isSelected;
    private Color defaultColor;

	public Data_Region Data
	{
		get;
		private set;
	}

	public string GuName
	{
		get
		{
            // Reads the name from the table by region Id rather than from Data.Name, so Init must
            // have set Data.
            TableData data = TableManager.GetGameData(this.Data.Id);
			return data.Name;
		}
	}

	public void Init(LayoutManager_UI_Create _manager, Data_Region _data)
	{
        manager = _manager;
		Data = _data;

        defaultColor = BgSprite.color;

        NameLabel.text = this.Data.Name;
	}

    public void OnClick()
    {
        if (isSelected)
            return;

        isSelected = true;
        BgSprite.color = Color.green;
        NameLabel.color = Color.green;
    }

    public void OnRelease()
    {
        isSelected = false;
        BgSprite.color = defaultColor;
        NameLabel.color = Color.white;
    }
}
