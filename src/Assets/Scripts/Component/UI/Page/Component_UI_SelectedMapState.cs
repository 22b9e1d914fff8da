/*
 * Shows the stats of one selected map and plays queued messages on it one at a time. Init must run
 * first: it creates the message queue and fetches the settings manager, and Show must supply a map
 * before any refresh. Each LateUpdate takes the next queued message only while none is on screen,
 * refreshes the stats, and shows the message. DeleteMsg clears it later and calls the manager's
 * popup-OK callback. The ally window is a separate yes/no prompt whose buttons forward the choice
 * to the same manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Component_UI_SelectedMapState : MonoBehaviour {
	private const float DEFAULT_DISPLAY_TIME = 3f;
	
	/// <summary>
	/// Wraps the friendly text in parentheses inside NGUI color markup, so "X" becomes
	/// "[5fcaf2](X)[-]" after the school name.
	/// </summary>
	private const string FRIENDLY_FORMAT = "[5fcaf2]({0})[-]";
	private const string MEMBER_NUM_FORMAT = "{0:#0}/{1:#0}";
	private const string STUDENT_NUM_FORMAT = "{0:#,##0}";
	private const string POWER_FORMAT = "{0:#,###,##0}";
	private const string GOLD_FORMAT = "{0}: {1:#,###,###,##0}";
	
	public UISprite Thumbnail;
	public UISprite ColorIcon;
	public UISprite SexIcon;
	public UILabel GuName;
	public UILabel SchoolName;
	public UILabel SchoolSex;
	public UILabel BossName;
	public UILabel SchoolType;
	public UILabel Power;
	public UILabel Defence;
	public UILabel MemberNum;
	public UILabel StudentNum;
	public UILabel AllyNum;
	public UILabel ChildNum;
	public UILabel PowerExp;
	public UILabel WisdomExp;
	public UILabel CharmExp;
	public UILabel Loyalty;
	public UILabel AddGold;
	public UILabel AddDef;
	public UILabel Gold;
	public UILabel MsgLabel;
	public GameObject AllyWnd;
	public UILabel AllyMsg;
	public UILabel LabelYes;
	public UILabel LabelNo;
	
	private LayoutManager_UI_Battle manager;
	/// <summary>
	/// Holds messages waiting to be shown in order; it is created in Init, so SetMsg depends on
	/// Init having run.
	/// </summary>
	private Queue<string> msgQueue;
	private Component_Map map;
	private GameSettingManager gsManager;
	
	//以下必要な情報
	private string INFO_01, INFO_02, INFO_04, INFO_06, INFO_09,
		           INFO_13, INFO_14, INFO_15, INFO_16, INFO_17, INFO_18, INFO_19;
	private string SexType_00, SexType_01, SexType_02;

	void LateUpdate () {
		// A non-empty MsgLabel means a message is still on screen, so the next one waits until
		// DeleteMsg empties the label.
		if(!MsgLabel.text.Equals(string.Empty)) return;
		if(msgQueue == null || msgQueue.Count == 0) return;
		
		
		string msg = msgQueue.Dequeue();
		// Refreshes the stats first, so the panel shows the map's current values next to the
		// message.
		UpdateUI();
		// With DisplayTimeRate 0.5 the message stays 1.5 seconds. A rate of 0 gives 0, which fails
		// the check below, so the message is dropped and the callback fires at once.
		float displayTime = gsManager.DisplayTimeRate * DEFAULT_DISPLAY_TIME;
		if(displayTime > 0.1f) {
			MsgLabel.text = msg;
			StartCoroutine(DeleteMsg(displayTime));
		} else {
			manager.CallbackCommonPopupOkClick();
			return;
		}
	}
	
		/// <summary>
		/// Emptying the label lets LateUpdate pick up the next queued message; the same popup-OK
		/// callback is then made as when display is skipped.
		/// </summary>
		IEnumerator DeleteMsg(float delay)
		{
			yield return new WaitForSeconds(delay);
			MsgLabel.text = string.Empty;
			manager.CallbackCommonPopupOkClick();
		}
	
	public void Init (LayoutManager_UI_Battle _manager)
	{
		manager = _manager;
		
		if(msgQueue == null)
			msgQueue = new Queue<string>();
		
		if(gsManager == null)
			gsManager = GameProcess.GetSettingManager();
		
		MsgLabel.text = string.Empty;
		AllyWnd.SetActive(false);
		
		// Starts hidden until Show is called.
		gameObject.SetActive(false);
	}
	
	public void Show(Component_Map _map)
	{
		if(_map == null) return;
		
		map = _map;
		
		UpdateUI();
		
		// Coroutines stop when the object is deactivated, so a message still on the label from
		// before Hide gets a fresh timer here and is cleared.
		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
			if(!MsgLabel.text.Equals(string.Empty))
				StartCoroutine(DeleteMsg(gsManager.DisplayTimeRate * DEFAULT_DISPLAY_TIME));
		}
	}
	
	public void UpdateUI()
	{
		INFO_01 = TableManager.GetString("UI_SCHOOL_INFO_1");
		INFO_02 = TableManager.GetString("UI_SCHOOL_INFO_2");
		INFO_04 = TableManager.GetString("UI_SCHOOL_INFO_4");
		INFO_06 = TableManager.GetString("UI_SCHOOL_INFO_6");
		INFO_09 = TableManager.GetString("UI_SCHOOL_INFO_9");
		INFO_13 = TableManager.GetString("UI_SCHOOL_INFO_13");
		INFO_14 = TableManager.GetString("UI_SCHOOL_INFO_14");
		INFO_15 = TableManager.GetString("UI_SCHOOL_INFO_15");
		INFO_16 = TableManager.GetString("UI_SCHOOL_INFO_16");
		INFO_17 = TableManager.GetString("UI_SCHOOL_INFO_17");
		INFO_18 = TableManager.GetString("UI_SCHOOL_INFO_18");
		INFO_19 = TableManager.GetString("UI_SCHOOL_INFO_19");
		
		// Relies on map having been set by Show.
		Thumbnail.spriteName = map.Icon;
		ColorIcon.color = map.MapColor;
		GuName.text = map.GuName;
		SchoolName.text = map.SchoolName + (map.FriendlyText.Equals(string.Empty) ? string.Empty : string.Format(FRIENDLY_FORMAT, map.FriendlyText));
		// Sex is taken modulo 3 to pick one of three keys; for example, a value of 4 gives the
		// suffix "01". The sprite name below uses the same index.
		SchoolSex.text = TableManager.GetString("STR_UI_SCHOOL_SEX_0" + ( (int)map.School.Sex % 3 ));
		
		SexIcon.spriteName = "icon_sex_0" + ( (int)map.School.Sex % 3 );
		
		BossName.text = string.Format("{0}: {1}", TableManager.GetString("UI_POS_1"), map.LeaderName);
		SchoolType.text = string.Format("{0}: {1}", INFO_01, TableManager.GetString("UI_SCHOOL_TYPE_" + (int)map.School.Type));
		// POWER_FORMAT groups thousands, so 1234567 shows as "1,234,567"; the "##0" formats below
		// still print 0 for a zero count.
		Power.text = string.Format(POWER_FORMAT, map.AttackPoint);
		Defence.text = string.Format(POWER_FORMAT, map.DefencePoint);
		MemberNum.text = string.Format("{0}: {1:##0}", INFO_09, map.CurMemberNum);
		StudentNum.text = string.Format("{0}: {1:#,##0}", INFO_02, map.CurStudentNum);
		AllyNum.text = string.Format("{0}: {1:##0}", INFO_13, map.AllianceCount);
		ChildNum.text = string.Format("{0}: {1:##0}", INFO_14, map.ChildCount);
		PowerExp.text = string.Format("{0}: {1:##0}", INFO_15, map.AddedPowerExp);
		WisdomExp.text = string.Format("{0}: {1:##0}", INFO_16, map.AddedWisdomExp);
		CharmExp.text = string.Format("{0}: {1:##0}", INFO_17, map.AddedCharmExp);
		Loyalty.text = string.Format("{0}: {1:##0}", INFO_18, map.Loyalty);
		AddGold.text = string.Format("{0}: {1:###,##0}", INFO_04, map.AddedGold);
		AddDef.text = string.Format("{0}: {1:#,##0}", INFO_06, map.AddedDef);
		Gold.text = string.Format(GOLD_FORMAT, INFO_19, map.Gold);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void SetMsg(string msg)
	{
		msgQueue.Enqueue(msg);
	}
	
	public void ShowAllyWnd(string msg)
	{
		AllyMsg.text = msg;
		LabelYes.text = TableManager.GetString("UI_MENU_BUTTON_21");
		LabelNo.text = TableManager.GetString("UI_MENU_BUTTON_22");
		AllyWnd.SetActive(true);
	}
	
	/// <summary>
	/// Hides the window before calling back, so the callback can open it again with ShowAllyWnd.
	/// </summary>
	public void OnClick_Yes()
	{
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		AllyWnd.SetActive(false);
		manager.CallbackAllowAlly();
	}
	
	public void OnClick_No()
	{
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		AllyWnd.SetActive(false);
		manager.CallbackNotAllowAlly();
	}
}
