/*
 * Fills each label with the localized string for the key at the same position; any extra keys or
 * labels are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelsavan.Table;

public class Component_UI_TutoPage : MonoBehaviour {
	public List<string> TextKeyList;
	public List<UILabel> LabelList;
	
	public void SetText()
	{
		int MaxCount = Mathf.Min(TextKeyList.Count, LabelList.Count);
		for(int i=0; i<MaxCount; i++)
		{
			LabelList[i].text = TableManager.GetString(TextKeyList[i]);
		}
	}
}
