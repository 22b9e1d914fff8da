/*
 * Runs a swipeable tutorial of pages with a row of page icons. Init puts the scroll view above its
 * parent panel, collects the pages and icons, fills each page's text, hooks centering events, and
 * then hides itself. Show resets the scroll position to the first page. OnCenter then converts
 * each newly centered page into an index and highlights the matching icon.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelsavan.Table;

public class Component_UI_Tuto : MonoBehaviour {
	public UIScrollView ScrollView;
	
	public UIGrid PageGrid;
	public UIGrid PageIconGrid;
	
	public UILabel TitleLabel, BtnLabel;
	
	private UISprite[] pageIcons;
	private List<Transform> pageObjects;
	private UICenterOnChild centerScript;
	private GameObject centerItem;
	
	//保持
	private int curPage = 0;
	
	// Use this for initialization
	public void Init()
	{
		UIPanel panel = transform.parent.GetComponent<UIPanel>();
		if(panel==null) {
			Debug.LogError("No Panel in parent");
			return;
		}
		
		UIPanel subPanel = ScrollView.GetComponent<UIPanel>();
		// One depth above the parent panel, so the scrolled pages draw over it.
		subPanel.depth = panel.depth + 1;
		
		pageIcons = PageIconGrid.GetComponentsInChildren<UISprite>();
		
		pageObjects = PageGrid.GetChildList();
		
		foreach(var pageObject in pageObjects)
		{
			Component_UI_TutoPage tuto = pageObject.GetComponent<Component_UI_TutoPage>();
			if(tuto != null) {
				tuto.SetText();
			}
		}
		
		centerScript = PageGrid.GetComponent<UICenterOnChild>();
		if(centerScript != null) {
			centerScript.onCenter += OnCenter;
		}
		
		Hide();
	}
	
	public void Show()
	{
		TitleLabel.text = TableManager.GetString("STR_TITLE_HOW_TO");
		BtnLabel.text = TableManager.GetString("UI_COMMON_BUTTON_2");
		
		gameObject.SetActive(true);
		
		PageGrid.Reposition();
		ScrollView.ResetPosition();
		
		SetPageIcon(0);
		// Matches the page just highlighted, so OnCenter ignores being centered on that same page
		// again.
		centerItem = pageObjects[curPage].gameObject;
	}
	
	void Hide()
	{
		gameObject.SetActive(false);
	}
	
	void OnCenter(GameObject item) {
		if(item == centerItem) {
			return;
		}
		
		centerItem = item;
		
		int index = pageObjects.IndexOf(centerItem.transform);
		SetPageIcon(index);
	}
	
	void SetPageIcon(int index)
	{
		// Clears the previous highlight and then lights the icon at index. An index at or past the
		// icon count leaves both unchanged.
		if(index < pageIcons.Length)
		{
			pageIcons[curPage].spriteName = "icon_page_00";
			curPage = index;
			pageIcons[curPage].spriteName = "icon_page_01";
		}
	}
	
	public void OnClick_Close()
	{
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		Hide();
	}
}
