/*
 * Drives one reusable battle-screen popup whose content changes with a CommandType: student lists
 * for finding, appointing or dismissing members, option lists for adding, building or recruiting,
 * a gold slider for support or collection, a mission list, or save slots. Init builds all list
 * rows once and hides the popup. Each Show then clears every section, fills the ones the type
 * needs and keeps the caller's callback. Row components call back into OnJoin, OnAppoint,
 * OnDismiss, OnAddOption, OnReward or OnSelect, and the buttons call OnClick_Yes or OnClick_No.
 * These hand a type-specific payload to the stored callback and close the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;
using GameEnum;

public class Component_UI_CommandPopup : MonoBehaviour {
	/// <summary>
	/// Shown when Show gets a null or empty title.
	/// </summary>
	private const string DEFAULT_TITLE = "▶ N O T I C E";

	/// <summary>
	/// Upper bound on pooled student rows, so a school with more than 100 entries shows only its
	/// first 100.
	/// </summary>
	private const int MaxHrItemNum = 100;

    /// <summary>
    /// Set on every Show and called with a payload that depends on type: a Data_Member, an
    /// ArrayList of member and position, a TableData_Option, a save slot, the gold amount, or null.
    /// </summary>
    private CommandEvent callback;
    /// <summary>
    /// Called only by OnClick_No, after the popup is hidden.
    /// </summary>
    private System.Action noCallback;

	public GameObject RootOkButton;
	public GameObject RootYesNoButton;
	public GameObject RootGold;
	public GameObject RootStudentList;
	public GameObject RootPositionToggle;
	public GameObject RootOptionList;
	public GameObject RootMissionList;
	public GameObject RootSaveSlotList;

	public UILabel LabelTitle;
	public UILabel LabelMsg;

	public UILabel LabelValue;
	public UILabel LabelLoyaltyValue;
	public UILabel LabelLoyalty;
	public UILabel LabelYes;
	public UILabel LabelNo;
	public UILabel LabelOk;

	public UILabel LabelNoItem;
	public UILabel LabelPos2;
	public UILabel LabelPos3;
	public UILabel LabelPos4;
	public UILabel LabelPos5;

	public UILabel LabelMissionNum;

	public UIScrollView ScrollViewStudent;
	public UIScrollView ScrollViewOption;
	public UIScrollView ScrollViewMission;
	public UIScrollView ScrollViewSave;

	public UIGrid GridStudent;
	public UIGrid GridOption;
	public UIGrid GridMission;
	public UIGrid GridSave;

	public GameObject PrefHrItem;
	public GameObject PrefOptionItem;
	public GameObject PrefMissionItem;
	public GameObject PrefSaveSlot;

	public UISlider SliderGold;

	private LayoutManager_UI_Battle manager;
	private CommandType type;
	private int gold;
	/// <summary>
	/// Upper end of the gold slider, set from the relevant school's gold in SUPPORT and COLLECTE.
	/// </summary>
	private int max;
	/// <summary>
	/// Nothing in this class assigns min, so it keeps the int default of zero.
	/// </summary>
	private int min;
	private List<Component_UI_Item_HR> hrList;
	private List<Component_UI_Item_Option> optionList;
	private List<Component_UI_Item_Mission> missionList;
    private List<Component_UI_Item_SaveSlot> saveList;
	/// <summary>
	/// NGUI color markup with one placeholder for the protest change, chosen per gold command so
	/// SUPPORT shows a "+" value and COLLECTE a "-" value.
	/// </summary>
	private String goldFormat = string.Empty;

	/// <summary>
	/// Filled on each Show, because OnAddOption formats it later with the price and option name.
	/// </summary>
	private string MSG_COMFORM_ADD_OPTION;

	private TableData_Option selectedOption;
	private Component_UI_Item_SaveSlot selectedSlot;

	/// <summary>
	/// Set only by OnSelectPosition. Until a toggle is turned on, it holds the enum's default
	/// value.
	/// </summary>
	private PositionType selectedPosition;

	/// <summary>
	/// Must run before any Show. It creates every pooled row under its grid, so later Shows only
	/// refresh rows and never instantiate.
	/// </summary>
	public void Init(LayoutManager_UI_Battle _manager) {
		manager = _manager;

		hrList = new List<Component_UI_Item_HR>();
		optionList = new List<Component_UI_Item_Option> ();
		missionList = new List<Component_UI_Item_Mission> ();
        saveList = new List<Component_UI_Item_SaveSlot>();
		LabelNoItem.gameObject.SetActive(false);

		if (PrefHrItem != null) {
			// The HR pool has a fixed size whatever the school sizes are. Show fills it in order
			// and passes null to the rows it doesn't use.
			for(int i=0; i<MaxHrItemNum; i++) {
				GameObject go = NGUITools.AddChild(GridStudent.gameObject, PrefHrItem);
				go.name = i.ToString();
			
				Component_UI_Item_HR comp = go.GetComponent<Component_UI_Item_HR>();
				if (comp != null) {
					comp.Init(this);
					hrList.Add(comp);
				}
			}
		}

		List<TableData_Option> dataList = TableManager.GetOptionList();

		if (PrefOptionItem != null) {
			// One row per option in the table, named by its Id. RECRUIT and BUILD later filter
			// these same rows by category.
			foreach(TableData_Option data in dataList) {
				GameObject go = NGUITools.AddChild(GridOption.gameObject, PrefOptionItem);
				go.name = data.Id.ToString();
			
				Component_UI_Item_Option comp = go.GetComponent<Component_UI_Item_Option>();
				if (comp != null) {
					comp.Init(this, data);
					optionList.Add(comp);
				}
			}
		}

		// 임무 리스트의 경우는 생성 후에, 값을 넣어야 함.
		List<TableData_Mission> missionDataList = manager.GetMissionList (MissionSort.NONE);

		// Rows follow the MissionSort.NONE order, so the MISSION branch of Show, which asks for
		// the same order, can match missionList by index.
		if (PrefMissionItem != null) {
			for(int i=0; i<missionDataList.Count; i++) {
				GameObject go = NGUITools.AddChild(GridMission.gameObject, PrefMissionItem);
				go.name = string.Format("{0:0000}", i);
			
				Component_UI_Item_Mission comp = go.GetComponent<Component_UI_Item_Mission>();
				if (missionDataList[i] != null) {
					comp.Init(this);
					missionList.Add(comp);
				}
			}
		}

        // Makes six save slots numbered 1 to 6. Each one reports clicks to OnSelect.
        for (int i = 1; i < 7; i++ )
        {
            GameObject go = NGUITools.AddChild(GridSave.gameObject, PrefSaveSlot);

            Component_UI_Item_SaveSlot comp = go.GetComponent<Component_UI_Item_SaveSlot>();
            if (comp != null)
            {
                comp.Init(i, OnSelect, null, false);
                saveList.Add(comp);
            }
        }

		// The popup stays hidden after setup until Show is called.
		Hide();
	}

    /// <summary>
    /// Every section root is turned off first, so nothing from a previous command stays visible.
    /// Then only the roots for _type are enabled.
    /// </summary>
    public void Show(CommandType _type, string title, string msg, CommandEvent _callback, System.Action _noCallback = null)
	{
		type = _type;

		callback = _callback;
        noCallback = _noCallback;

		MSG_COMFORM_ADD_OPTION = TableManager.GetString("STR_MSG_COMFORM_ADD_OPTION");

		LabelOk.text = TableManager.GetString("UI_COMMON_BUTTON_2");
		LabelNo.text = TableManager.GetString("UI_COMMON_BUTTON_1");

	    LabelPos2.text = TableManager.GetString("UI_POS_2");
	    LabelPos3.text = TableManager.GetString("UI_POS_3");
	    LabelPos4.text = TableManager.GetString("UI_POS_4");
	    LabelPos5.text = TableManager.GetString("UI_POS_5");
		LabelNoItem.text = TableManager.GetString("STR_UI_NO_ITEM");

		// For example, Show(type, "", msg, cb) shows DEFAULT_TITLE, while a non-empty title is
		// used as given.
		LabelTitle.text = string.IsNullOrEmpty(title) ? DEFAULT_TITLE : title;
		LabelMsg.text = msg;
		
		RootGold.SetActive(false);
		RootYesNoButton.SetActive(false);
		RootOkButton.SetActive(false);
		RootPositionToggle.SetActive(false);
		RootStudentList.SetActive(false);
		RootOptionList.SetActive(false);
		RootMissionList.SetActive(false);
        RootSaveSlotList.SetActive(false);

		Data_Force school = null;
        List<Data_Member> memberList = null;

		switch(type) {
		// These types only show the title and message. No button root is enabled for them.
		case CommandType.ATTACK:
		case CommandType.ALLY:
			break;
		case CommandType.APPOINT:
		case CommandType.DISMISS:
			school = manager.targetMap.School;
                // The sort runs on a copy, so the school's own MemberList keeps its order. Rows
                // are ordered by ascending Position.
                memberList = new List<Data_Member>(school.MemberList);
                memberList.Sort(delegate(Data_Member x, Data_Member y)
                {
                    return x.Position.CompareTo(y.Position);
                });
			for(int i=0; i<hrList.Count; i++) {
                    if (memberList != null && i < memberList.Count)
				{
                        Data_Member mem = memberList[i];
				    // Rows past the member count get null, which clears any member left from an
				    // earlier Show.
				    hrList[i].UpdateInfo(_type, mem, false);
				} else {
					hrList[i].UpdateInfo(_type, null, false);
				}
			}

            if (memberList.Count == 0)
			{
				LabelNoItem.gameObject.SetActive(true);
			}
			else
			{
				LabelNoItem.gameObject.SetActive(false);
			}
			// Only APPOINT and DISMISS show the position toggles that OnAppoint reads.
			RootPositionToggle.SetActive(true);
			RootStudentList.SetActive(true);
			RootOkButton.SetActive(true);
			// The popup must be active before Reposition and ResetPosition so the grid lays out
			// its active children.
			gameObject.SetActive(true);
			GridStudent.Reposition();
			ScrollViewStudent.ResetPosition();
			break;
		case CommandType.FIND:
			// Counts only candidates whose Id is found in the table. A non-empty NotMemberList
			// whose Ids are all missing still shows the "no item" label.
			int memNum = 0;
			school = manager.targetMap.School;
			for(int i=0; i<hrList.Count; i++) {
				if (school.NotMemberList != null && i < school.NotMemberList.Count) {
					Data_Member mem = school.NotMemberList[i];
					TableData_Member _studentData = TableManager.GetGameData (mem.Id) as TableData_Member;
					if (_studentData != null) {
						// A candidate can join only if the current school takes both sexes or the
						// candidate's sex matches the school, and GameCalculator.CanAddMember also
						// allows it.
						bool canAdd = (manager.CurMap.School.Sex == TableEnum.SexType.Both || _studentData.Sex == manager.CurMap.School.Sex) && 
							GameCalculator.CanAddMember(mem, manager.CurMap.School);
						hrList[i].UpdateInfo(_type, mem, canAdd);
						memNum = memNum + 1;
					} else {
						Debug.LogError("학생 ID가 테이블에 없습니다. ID:" + mem.Id);
						hrList[i].UpdateInfo(_type, null, false);
					}
				} else {
					hrList[i].UpdateInfo(_type, null, false);
				}
			}

			if (memNum > 0) {
				LabelNoItem.gameObject.SetActive(false);
			} else {
				LabelNoItem.gameObject.SetActive(true);
			}
			RootStudentList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridStudent.Reposition();
			ScrollViewStudent.ResetPosition();
			break;
		case CommandType.MEMBER:
			school = manager.targetMap.School;
                memberList = new List<Data_Member>(school.MemberList);
                memberList.Sort(delegate(Data_Member x, Data_Member y)
                {
                    return x.Position.CompareTo(y.Position);
                });
			for(int i=0; i<hrList.Count; i++) {
                    if (memberList != null && i < memberList.Count)
				{
                        Data_Member mem = memberList[i];
				    hrList[i].UpdateInfo(_type, mem, false);
				} else {
					hrList[i].UpdateInfo(_type, null, false);
				}
			}

            if (memberList.Count == 0)
			{
				LabelNoItem.gameObject.SetActive(true);
			}
			else
			{
				LabelNoItem.gameObject.SetActive(false);
			}
			RootStudentList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridStudent.Reposition();
			ScrollViewStudent.ResetPosition();
			break;
		case CommandType.ADD_OPTION:
			for(int i=0; i<optionList.Count; i++) {
				optionList[i].UpdateInfo(manager.targetMap);
				optionList[i].gameObject.SetActive(true);
			}
			RootOptionList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridOption.Reposition();
			ScrollViewOption.ResetPosition();
			break;
		case CommandType.RECRUIT:
			for(int i=0; i<optionList.Count; i++) {
				// Rows that are not Human options are hidden, and the grid Reposition below closes
				// the gaps they leave.
				if (optionList[i].Data != null && optionList[i].Data.Category == TableEnum.OptionCategory.Human) {
					optionList[i].UpdateInfo(manager.targetMap);
					optionList[i].gameObject.SetActive(true);
				} else {
					optionList[i].gameObject.SetActive(false);
				}
			}
			RootOptionList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridOption.Reposition();
			ScrollViewOption.ResetPosition();
			break;
		case CommandType.BUILD:
			for(int i=0; i<optionList.Count; i++) {
				if (optionList[i].Data != null && optionList[i].Data.Category == TableEnum.OptionCategory.Structure) {
					optionList[i].UpdateInfo(manager.targetMap);
					optionList[i].gameObject.SetActive(true);
				} else {
					optionList[i].gameObject.SetActive(false);
				}
			}
			RootOptionList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridOption.Reposition();
			ScrollViewOption.ResetPosition();
			break;
		case CommandType.SUPPORT:
			LabelYes.text = TableManager.GetString("UI_MENU_BUTTON_8");

			// SUPPORT spends the player's own school gold, so the slider's maximum comes from
			// CurMap instead of targetMap.
			max = manager.CurMap.School.Gold;
			gold = min;
            SliderGold.value = 0;

			// The format adds group separators and always keeps at least one digit, so 1234567
			// shows as "1,234,567" and 0 as "0".
			LabelValue.text = string.Format("{0:###,###,##0}", gold);

			goldFormat = "[0055bb]+ {0}[-]";
			LabelLoyaltyValue.text = string.Format(goldFormat, GameCalculator.GetReducingProtest(manager.CurMap.School, gold));
			LabelLoyalty.text = TableManager.GetString("UI_SCHOOL_INFO_18");

			RootGold.SetActive(true);
			RootYesNoButton.SetActive(true);
			break;
		case CommandType.COLLECTE:
			LabelYes.text = TableManager.GetString("UI_MENU_BUTTON_9");

			// COLLECTE starts with the slider full, so the amount shown first is all of the target
			// school's gold.
			max = manager.targetMap.School.Gold;
			gold = max;
			SliderGold.value = 1;

			LabelValue.text = string.Format("{0:###,###,##0}", gold);
			
			goldFormat = "[ee2200]- {0}[-]";
			LabelLoyaltyValue.text = string.Format(goldFormat, GameCalculator.GetAddedProtest(manager.targetMap.School, manager.CurMap.School, gold));
			LabelLoyalty.text = TableManager.GetString("UI_SCHOOL_INFO_18");

			RootGold.SetActive(true);
			RootYesNoButton.SetActive(true);
			break;
		case CommandType.MISSION:
			List<TableData_Mission> list = manager.GetMissionList(MissionSort.NONE);

			// Indexes missionList with the same positions as list. This depends on Init having
			// made one row per mission in the same order.
			for(int i=0; i<list.Count; i++) {
				bool complete = manager.IsCompletedMission(list[i]);
				bool reward = manager.IsReceivedMission(list[i]);
				int count = manager.GetMissionCount(list[i]);
				missionList[i].UpdateInfo(list[i], complete, reward, count);
			}

			// The count adds missions whose reward was taken and missions completed but not yet
			// rewarded, and shows it against the total number of mission rows.
			int completeNum = manager.MyMap.School.RewardMissionList.Count + manager.MyMap.School.CompletedMissionList.Count;
			LabelMissionNum.text = string.Format("[i]{0}[/i] / [i][b]{1}[/b][/i]", completeNum, missionList.Count);

			RootMissionList.SetActive(true);
			RootOkButton.SetActive(true);
			gameObject.SetActive(true);
			GridMission.Reposition();
			ScrollViewMission.ResetPosition();
			break;
        case CommandType.SAVE:
            for (int i = 0; i < saveList.Count; i++)
            {
                saveList[i].UpdateInfo(false);
            }
            RootSaveSlotList.SetActive(true);
            RootOkButton.SetActive(true);
            gameObject.SetActive(true);
            GridSave.Reposition();
            ScrollViewSave.ResetPosition();
            break;
        default:
			break;
		}

		// SUPPORT, COLLECTE, ATTACK and ALLY never activate the popup inside the switch, so this
		// check is what makes them visible.
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive (true);
		}
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnJoin(Data_Member data) {
		// Only answers while a FIND popup is open. Clicks left over from other commands are
		// ignored.
		if (callback != null && type == CommandType.FIND) {
			callback(data);
			Hide();
		}
	}

	public void OnAppoint(Data_Member data) {
		// Picking the position the member already holds shows an error notice through the common
		// popup and keeps this popup open. No callback is sent.
		if (selectedPosition == data.Position) {
			string titleTxt = TableManager.GetString("STR_TITLE_NOTICE");
			string msgTxt = string.Format(TableManager.GetString("STR_MSG_ERROR_022"), TableManager.GetString("UI_POS_" + (int)selectedPosition));
			string okTxt = TableManager.GetString("UI_COMMON_BUTTON_2");
		
			manager.PopupCommon.Show(NoticeType.OK, titleTxt, msgTxt, okTxt, null, NGUIText.Alignment.Automatic);
		} else {
			if (callback != null && type == CommandType.APPOINT) {
				// The payload is an ArrayList of [Data_Member, PositionType], and the receiver
				// must unpack it in that order.
				ArrayList list = new ArrayList ();
				list.Add (data);
				list.Add (selectedPosition);
			
				callback (list);
				Hide ();
			}
		}
	}
	
	public void OnDismiss(Data_Member data) {
		// Dismissing uses the same two-item shape as appointing, with PositionType.None as the new
		// position, and also works from an APPOINT popup.
		if (callback != null && (type == CommandType.APPOINT || type == CommandType.DISMISS)) {
			ArrayList list = new ArrayList ();
			list.Add (data);
			list.Add (PositionType.None);

			callback (list);
			Hide ();
		}
	}

	public void OnAddOption(TableData_Option data, int price) {
		if (callback != null) {
			if (type == CommandType.ADD_OPTION || 
			    type == CommandType.BUILD || 
			    type == CommandType.RECRUIT) {
				// Kept so OnConform_Option can send it after the player confirms. The local
				// variable named callback below is the confirm handler, not the field.
				selectedOption = data;
			
				string titleTxt = TableManager.GetString("STR_TITLE_NOTICE");
				string msgTxt = string.Format(MSG_COMFORM_ADD_OPTION, price, TableManager.GetString(data.Str));
				string yesTxt = TableManager.GetString("STR_BUTTON_YES");
				string noTxt = TableManager.GetString("STR_BUTTON_NO");
				ClickButtonEvent callback = new ClickButtonEvent(OnConform_Option);

				manager.PopupCommon.Show(NoticeType.YES_NO, titleTxt, msgTxt, yesTxt, callback, noTxt,null,  NGUIText.Alignment.Automatic);
			}
		}
    }

    void OnConform_Option()
    {
        // Runs from the common popup's yes button and sends the option kept by OnAddOption to the
        // field callback.
        callback(selectedOption);
        Hide();
    }

    public void OnReward(TableData_Mission mission) {
		// Handled entirely by the manager. The popup stays open and no callback is sent.
		manager.RewardMission (mission);
	}

    void OnSelect(Component_UI_Item_SaveSlot slot)
    {
        selectedSlot = slot;
        // An occupied slot asks for confirmation through the common popup first. An empty slot
        // goes straight to SelectCallback.
        if (!slot.IsEmpty)
        {
            string title = TableManager.GetString("STR_TITLE_NOTICE");
            string msg = TableManager.GetString("UI_NOTICE_CONTENTS");
            string yes = TableManager.GetString("STR_BUTTON_YES");
            string no = TableManager.GetString("STR_BUTTON_NO");

            ClickButtonEvent callback = new ClickButtonEvent(SelectCallback);
            manager.PopupCommon.Show(NoticeType.YES_NO, title, msg, yes, callback, no, null, NGUIText.Alignment.Automatic);
        }
        else
        {
            SelectCallback();
        }
    }

    void SelectCallback()
    {
        // Only acts for SAVE. The slot is refreshed, passed to the callback, and then the
        // selection is cleared so a stale slot can't be reused.
        if (callback != null && type == CommandType.SAVE)
        {
            selectedSlot.UpdateInfo(false);
            callback(selectedSlot);
            Hide();
            selectedSlot = null;
        }
    }

	// 승인 버튼 클릭 시
	public void OnClick_Yes() {
		GameProcess.PlaySound (SOUND_EFFECT.CLICK, string.Empty);
        if (callback != null)
        {
            switch (type)
            {
                case CommandType.ATTACK:
                    break;
                case CommandType.ALLY:
                    break;

                case CommandType.APPOINT:
                case CommandType.DISMISS:
                case CommandType.FIND:
                    // List commands send null here because their real choice was already sent by
                    // the row handlers. For them this button only closes the popup.
                    callback(null);
                    break;
                case CommandType.ADD_OPTION:
                case CommandType.BUILD:
                case CommandType.RECRUIT:
                    callback(null);
                    break;
                case CommandType.SUPPORT:
                case CommandType.COLLECTE:
                    // Sends the amount last set by SetCurrentGold, or the starting amount from
                    // Show if the slider never moved.
                    callback(gold);
                    break;
                default:
                    break;
            }
        }

		Hide();
	}

	// 거절 버튼 클릭 시
	public void OnClick_No() {
		GameProcess.PlaySound (SOUND_EFFECT.CLICK, string.Empty);

		// Hiding before noCallback runs means a noCallback that calls Show again leaves the popup
		// visible.
		Hide();
        if (noCallback != null)
        {
            noCallback();
        }
	}
	
	public void OnSelectPosition(GameObject go) {
		UIToggle toggle = go.GetComponent<UIToggle>();
		
		// Calls for a toggle turning off are ignored, so only the newly chosen toggle changes the
		// selection. Unknown object names leave it unchanged.
		if (toggle.value) {
			switch(go.name) {
			case "toggle_chongmu":
				selectedPosition = PositionType.Chongmu;
				break;
			case "toggle_haksub":
				selectedPosition = PositionType.Haksub;
				break;
			case "toggle_sundo":
				selectedPosition = PositionType.Sundo;
				break;
			case "toggle_bongsa":
				selectedPosition = PositionType.Bongsa;
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Reads UIProgressBar.current, which NGUI sets only while a slider's change is being handled.
	/// Outside that, the method does nothing.
	/// </summary>
	public void SetCurrentGold() {
        if (UIProgressBar.current != null)
        {
            if (manager == null || manager.targetMap == null || manager.CurMap == null)
            {
                // 창을 닫는 과정에서 null이 넘어감.
                LabelLoyaltyValue.text = string.Empty;
                return;
            }

            switch (type)
            {
				case CommandType.SUPPORT:
                    // Maps the slider from 0 to 1 onto whole percent from 0 to 100, so a value of
                    // 0.374 becomes 37.
                    int progress = Mathf.RoundToInt(UIProgressBar.current.value * 100);

                    int loyaltyGold = GameCalculator.GetLoyaltyToGold(manager.CurMap.School, progress);
					// The gold asked for is capped by the player's available gold. If the cap
					// applies, the slider is moved back to the protest percentage that the capped
					// gold buys.
					gold = Mathf.Min(loyaltyGold, manager.CurMap.Gold);

                    progress = GameCalculator.GetReducingProtest(manager.CurMap.School, gold);
					LabelValue.text = string.Format("{0:###,###,##0}", gold);
					LabelLoyaltyValue.text = string.Format(goldFormat, progress);

                    if (gold < loyaltyGold)
                    {
                        UIProgressBar.current.value = progress / 100.0f;
                    }
                    break;
                case CommandType.COLLECTE:
                    // For example, a max of 80,000,000 and a slider at 0.75 give 60,000,000. That
                    // is clamped to 50,000,000, and the slider is set to 0.625 to match.
                    gold = Mathf.RoundToInt(UIProgressBar.current.value * max);

                    if (gold > 50000000)
                    {
                        gold = 50000000;
                        UIProgressBar.current.value = (float)gold/max;
                    }

					LabelValue.text = string.Format("{0:###,###,##0}", gold);
					LabelLoyaltyValue.text = string.Format(goldFormat, GameCalculator.GetAddedProtest(manager.targetMap.School, manager.CurMap.School, gold));
					break;
				default:
					break;
				
			}
		}
	}
}
