/*
 * Builds the save-slot selection screen. It attaches the shared popup, loads the string tables,
 * then creates SlotNum slot items in the grid, passing each a 1-based id and the select and delete
 * callbacks. Selecting a slot stores its id under the SaveSlot preference. After a short delay it
 * opens the creation scene for an empty slot or the battle scene for a filled one. Deleting asks
 * for confirmation in the popup and, on yes, removes that slot's preference key and refreshes the
 * slot.
 */
using UnityEngine;
using Pelsavan.Table;
using System.Collections;
using UnityEngine.SceneManagement;

public class LayoutManager_UI_Loading : MonoBehaviour
{
	const string STR_TITLE = "STR_TITLE_LOADING";
	const string STR_MSG = "STR_MSG_LOADING";
	const string STR_BACK = "UI_MENU_BUTTON_6";

	public UILabel TitleLabel;
	public UILabel MsgLabel;
	public UILabel BackLabel;
	public UIGrid SaveSlotGrid;
	public GameObject PrefSaveSlot;
	public int SlotNum;
	public GameObject PrefPopup;

	/// <summary> 공용 팝업 </summary>
	public Component_Popup_Common PopupCommon { get; private set; }
	
	void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		// The popup is created before the tables load, so it exists even when the load fails and
		// Exit runs.
		GameObject popup = Instantiate(PrefPopup) as GameObject;
		if (popup != null)
		{
			PopupCommon = popup.GetComponent<Component_Popup_Common>();
			Transform trans = popup.transform;
			trans.name = "CommonPopup";
			trans.parent = this.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
		else
		{
			Debug.LogError("공용 팝업 프리팹이 없습니다.");
			return;
		}
		
		if (TableManager.Load(GameProcess.Instance.ConfigVersion) == false)
		{
			Debug.LogError("테이블 데이터 로딩 실패로 이전 씬으로 이동합니다.");
			Exit();
			return;
		}

		TitleLabel.text = TableManager.GetString(STR_TITLE);
		MsgLabel.text = TableManager.GetString(STR_MSG);
		BackLabel.text = TableManager.GetString(STR_BACK);
		
		// 슬롯 세팅
		for(int i = 1; i < SlotNum + 1; i++)
		{
			// i runs from 1 to SlotNum, so a SlotNum of 3 gives Init the ids 1, 2 and 3.
			popup = NGUITools.AddChild(SaveSlotGrid.gameObject, PrefSaveSlot);
			Component_UI_Item_SaveSlot slot = popup.GetComponent<Component_UI_Item_SaveSlot>();
			
			if(slot != null)
				slot.Init(i, OnSelect, OnDelete, true);
		}
		
		SaveSlotGrid.Reposition();
	}
	
	/// <summary>
	/// OnSelect sets this and never clears it, because the scene changes after the delay. OnDelete
	/// clears it right after showing the prompt.
	/// </summary>
	private bool isLock = false;
	private Component_UI_Item_SaveSlot selectedSlot;
	
	private void OnSelect(Component_UI_Item_SaveSlot slot)
	{
		if (this.isLock) return;
		this.isLock = true;

		PlayerPrefs.SetInt("SaveSlot", slot.Id);
		// The 0.3-second wait runs before the scene load, and the lock stays set during it.
		StartCoroutine(WaitAndLoad(slot.IsEmpty));
	}

	private void OnDelete(Component_UI_Item_SaveSlot slot)
	{
		if (this.isLock) return;
		this.isLock = true;
		
		this.selectedSlot = slot;

		// An empty slot has nothing to delete, so no prompt opens.
		if (!slot.IsEmpty)
		{
			string title = TableManager.GetString("STR_TITLE_DELETE");
			string msg = TableManager.GetString("STR_MSG_DELETE");
			string btnStr1 = TableManager.GetString("STR_BUTTON_YES");
			string btnStr2 = TableManager.GetString("STR_BUTTON_NO");
			// DeleteData runs only from the popup's first button. selectedSlot holds the slot it
			// acts on.
			PopupCommon.Show(NoticeType.YES_NO, title, msg, btnStr1, DeleteData, btnStr2);
		}
		
		this.isLock = false;
	}
	
	private void DeleteData()
	{
		string key = ("SaveSlot_" + this.selectedSlot.Id);
		// Only the key made from SaveSlot_ and the id is removed; for example, slot 2 clears
		// SaveSlot_2.
		PlayerPrefs.DeleteKey(key);

		string title = TableManager.GetString("STR_TITLE_NOTICE");
		string msg = TableManager.GetString("STR_MSG_DELETED");
		string btnStr = TableManager.GetString("UI_COMMON_BUTTON_2");
		PopupCommon.Show(NoticeType.NONE, title, msg, btnStr, null);

		this.selectedSlot.UpdateInfo(true);
	}

	private IEnumerator WaitAndLoad(bool isEmpty)
	{
		yield return new WaitForSeconds(0.3f);

		Loading(isEmpty);
	}

	private void Loading(bool isEmpty)
	{
		if (isEmpty)
		{
			SceneManager.LoadScene("CreateScene");
		}
		else
		{
			SceneManager.LoadScene("BattleScene");
		}
	}

	public void OnClick_Exit()
	{
		if (this.isLock) return;
		this.isLock = true;
		
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

		this.Exit();
	}

	/// <summary>
	/// While the popup is open, back acts as its second button instead of leaving the screen.
	/// </summary>
	void OnClick_Back()
	{
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		if (this.PopupCommon.gameObject.activeSelf)
		{
			this.PopupCommon.OnClick_Btn2();
		}
		else
		{
			this.OnClick_Exit();
		}
	}

	private void Exit()
	{
		SceneManager.LoadScene("LobbyScene");
	}
}
