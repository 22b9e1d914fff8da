/*
 * One selectable school entry: Init fills the name (or a placeholder when empty), the type and the
 * mark, and records the background's starting color. OnClick highlights the entry green once and
 * reports it to the manager through OnChangeSchool. OnRelease restores the colors so a later click
 * works again.
 */
using UnityEngine;
using System;
using Pelsavan.Table;

public class Component_UI_Item_School : MonoBehaviour
{
	public UISprite BgSprite;
    public UISprite MarkSprite;
    public UILabel NameLabel;
    public UILabel TypeLabel;

    public bool IsCustom;

    public Data_Force Data { get; private set; }

    private LayoutManager_UI_Create manager;
    private bool isSelected;
    private Color defaultColor;

    public void Init(LayoutManager_UI_Create _manager, Data_Force _data, bool isCustom = false)
    {
        manager = _manager;
        Data = _data;

        // Captured here so OnRelease can restore it; Init must run before OnRelease.
        defaultColor = BgSprite.color;

        NameLabel.text = string.IsNullOrEmpty(Data.Name) ? TableManager.GetString("STR_SET_SCHOOL_NAME") : Data.Name;
        TypeLabel.text = string.Format("{0} : {1}", TableManager.GetString("UI_SCHOOL_INFO_1"), TableManager.GetString("UI_SCHOOL_TYPE_" + (int)Data.Type));
        
		MarkSprite.spriteName = isCustom ? "icon_school_edit" : Data.IconName;
        IsCustom = isCustom;
    }

    public void OnClick()
    {
        if (isSelected) return;

        isSelected = true;

        BgSprite.color = Color.green;
        NameLabel.color = Color.green;

        manager.OnChangeSchool(this);
    }

    public void OnRelease()
    {
        isSelected = false;

        BgSprite.color = defaultColor;
        NameLabel.color = Color.white;
	}    
}
