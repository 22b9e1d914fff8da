/*
 * Displays one save slot read from PlayerPrefs under "SaveSlot_" plus the slot id, parsing its
 * JSON into Data_Play for region, force, player name, date and icon. Init stores the id and both
 * callbacks and then runs UpdateInfo, which can be called again after the slot changes. An absent
 * key marks the slot empty with placeholder text and week -1. Click and delete pass this component
 * to the callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Component_UI_Item_SaveSlot : MonoBehaviour
{
    public int Id { get; private set; }

    public UILabel RegionLabel;
    public UILabel ForceLabel;
    public UILabel PlayerLabel;
    public UILabel DateLabel;
    public UILabel StartBtnLabel;

    public UISprite SchoolMarkSprite;

    public GameObject MarkObject;
    public GameObject DeleteBtn;
    public GameObject StartBtn;

    public bool IsEmpty { get; private set; }

    /// <summary>
    /// Derived from the stored week on each read; meaningful only when week is not -1.
    /// </summary>
    public int Day { get { return GameCalculator.GetDay(week); } }
    public int Month { get { return GameCalculator.GetMonth(week); } }
    public int Year { get { return GameCalculator.GetYear(week); } }

    private LayoutManager_UI_Loading manager;

    private string regionName;
    private string forceName;
    private string playerName;
    private int week;
    
    private Action<Component_UI_Item_SaveSlot> selectAction;
    private Action<Component_UI_Item_SaveSlot> deleteAction;

    private bool isLock;

    private const string STR_SLOT = "SaveSlot_";
    private const string DEFAULT_WEEK = "";

    public void Init(int slot, Action<Component_UI_Item_SaveSlot> select, Action<Component_UI_Item_SaveSlot> delete, bool hasDelBtn = false)
    {
        Id = slot;
        selectAction = select;
        deleteAction = delete;
        UpdateInfo(hasDelBtn);
    }

	public void OnClick ()
	{
        if (selectAction != null)
        {
            GameProcess.PlaySound(SOUND_EFFECT.CLICK);
            selectAction(this);
        }
	}

    public void OnDelete()
    {
        // Blocks a delete re-entered from inside deleteAction; the flag is cleared once the
        // callback returns, but stays set if the callback throws.
        if (isLock) return;

        isLock = true;

        GameProcess.PlaySound(SOUND_EFFECT.CLICK);

        if (deleteAction != null)
        {
            deleteAction(this);
        }

        isLock = false;
    }

    public void UpdateInfo(bool hasDelbtn = false)
    {
        string slot = STR_SLOT + Id;

        if (PlayerPrefs.HasKey(slot))
        {
            IsEmpty = false;
            string value = PlayerPrefs.GetString(slot);

            IDictionary dictionary = MiniJSON.Json.Deserialize(value) as IDictionary;
            Data_Play savedData = new Data_Play(Id, dictionary);

            // regionName keeps its previous value when the lookup yields no TableData_Region.
            TableData_Region tData = TableManager.GetGameData(savedData.PlayerRegionId) as TableData_Region;
            if (tData != null) regionName = TableManager.GetString(tData.Str);

            if (savedData != null)
            {
                forceName = savedData.PlayerForceName;
                playerName = string.Format("{0}: {1}", TableManager.GetString("UI_POS_1"), savedData.PlayerName);
                week = savedData.Week;
                SchoolMarkSprite.spriteName = savedData.PlayerForceIcon;
            }

            // The delete button appears only for an occupied slot, and only when requested.
            if (hasDelbtn)
            {
                DeleteBtn.SetActive(true);
            }
            else
            {
                DeleteBtn.SetActive(false);
            }
        }
        else
        {
            DeleteBtn.SetActive(false);
            SchoolMarkSprite.spriteName = "icon_school_edit";
            IsEmpty = true;
            regionName = string.Empty;
            forceName = TableManager.GetString("UI_LOBBY_BUTTON_1");
            playerName = "...";
            week = -1;
        }

        RegionLabel.text = regionName;
        ForceLabel.text = forceName;
        PlayerLabel.text = playerName;
        // A negative week marks an empty slot, so the date shows "..."; otherwise the localized
        // format receives year, month and day in that order.
        DateLabel.text = week < 0 ? "..." : string.Format(TableManager.GetString("UI_FORMAT_DATE"), Year, Month, Day);

        // hasDelbtn also chooses the start-button caption, for empty and occupied slots alike.
        if (hasDelbtn)
        {
            StartBtnLabel.text = TableManager.GetString("STR_UI_NEW_GAME");
        }
        else
        {
            StartBtnLabel.text = TableManager.GetString("UI_MENU_BUTTON_11");
        }
	}
}
