// The scene files of the Unity project, made by code: one builder a scene, registered with the
// stand-in's SceneManager. A builder makes the scene's root with its layout manager, fills the
// manager's public fields as the inspector would (Inspector.Fill), adds only what the code reaches
// for beyond that, and activates the root, as a scene load reads every object before it wakes them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static void RegisterAll()
	{
		SceneManager.Register("LogoScene", () => Build<LayoutManager_UI_Logo>("Logo"));
		SceneManager.Register("LobbyScene", () => Build<LayoutManager_UI_Lobby>("Lobby"));
		SceneManager.Register("LoadingScene", () => Build<LayoutManager_UI_Loading>("Loading"));
		SceneManager.Register("CreateScene", () => BuildCreate());
		SceneManager.Register("BattleScene", () => BuildBattle());
		SceneManager.Register("EndingScene", () => BuildEnding());
		SceneManager.Register("CreditScene", () => Build<LayoutManager_UI_Credit>("Credit"));
	}

	// a scene that needs nothing beyond its layout manager's fields
	public static GameObject Build<T>(string name) where T : MonoBehaviour
	{
		return Activate(NewScene<T>(name).gameObject);
	}

	public static GameObject BuildCreate()
	{
		LayoutManager_UI_Create manager = NewScene<LayoutManager_UI_Create>("Create");

		// only the custom school's mark is touched: CurSchool switches its collider
		manager.SchoolMarkSprite.gameObject.AddComponent<BoxCollider>();

		// the marks of the icon popup: toggles carrying their sprite (OnSelect reads it)
		for (int i = 1; i <= 6; i++)
		{
			string mark = string.Format("icon_school_{0:00}", i);
			GameObject toggle = Inspector.Child(manager.PopupSchoolIcon.transform, mark);
			toggle.AddComponent<UIToggle>();
			toggle.AddComponent<UISprite>().spriteName = mark;
		}

		Component_Popup_StudentSetting student = manager.PopupStudentSetting;
		student.PowerSlider.onChange.Add(new EventDelegate(student.OnChangePower));
		student.WisdomSlider.onChange.Add(new EventDelegate(student.OnChangeWisdom));
		student.CharmSlider.onChange.Add(new EventDelegate(student.OnChangeCharm));
		return Activate(manager.gameObject);
	}

	public static GameObject BuildBattle()
	{
		LayoutManager_UI_Battle manager = NewScene<LayoutManager_UI_Battle>("Battle");

		// the figures that stand on the districts in a battle (Component_Effect.ShowAlly)
		for (int i = 0; i < 8; i++)
		{
			Inspector.Child(manager.ActionEffect.AllySpriteRoot.transform, "ally_" + i).AddComponent<UISprite>();
		}

		// the posts of the appoint popup, found by name (OnSelectPosition); as in a toggle group, the
		// first post starts checked and tells the popup (else Appoint would send no post: a dismissal)
		Component_UI_CommandPopup popup = manager.CmdPopup;
		foreach (string post in new string[] { "toggle_chongmu", "toggle_haksub", "toggle_sundo", "toggle_bongsa" })
		{
			GameObject toggle = Inspector.Child(popup.RootPositionToggle.transform, post);
			toggle.AddComponent<UIToggle>().value = post == "toggle_chongmu";
			popup.OnSelectPosition(toggle);
		}
		popup.SliderGold.onChange.Add(new EventDelegate(popup.SetCurrentGold));
		return Activate(manager.gameObject);
	}

	public static GameObject BuildEnding()
	{
		LayoutManager_UI_Ending manager = NewScene<LayoutManager_UI_Ending>("Ending");

		// the win and lose animations with the typewriter on their message
		manager.WinRoot.AddComponent<Animation>();
		Component_UI_WinAnim win = manager.WinRoot.AddComponent<Component_UI_WinAnim>();
		Inspector.Fill(win);
		win.MsgLabel.gameObject.AddComponent<TypewriterEffect>();

		manager.LoseRoot.AddComponent<Animation>();
		Component_UI_LoseAnim lose = manager.LoseRoot.AddComponent<Component_UI_LoseAnim>();
		Inspector.Fill(lose);
		lose.MsgLabel.gameObject.AddComponent<TypewriterEffect>();

		manager.ButtonRoot.gameObject.AddComponent<Animation>();
		return Activate(manager.gameObject);
	}

	// the scene's root, inactive, with its layout manager filled as the inspector would
	static T NewScene<T>(string name) where T : MonoBehaviour
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		T manager = root.AddComponent<T>();
		Inspector.Fill(manager);
		return manager;
	}

	static GameObject Activate(GameObject root)
	{
		root.SetActive(true);
		return root;
	}
}

/// <summary>
/// The inspector of the Unity editor: what the scene and prefab files would have set.
/// </summary>
public static class Inspector
{
	const int MaxDepth = 4;

	static readonly Assembly Game = typeof(LayoutManager_UI_Logo).Assembly;

	// the inspector numbers
	static readonly Dictionary<string, int> Numbers = new Dictionary<string, int>
	{
		{ "SlotNum", 6 },
		{ "GameTipNum", 5 },
		{ "speed", 120 },
	};

	// prefab fields: a template kept out of the scene, with the component its users look for
	static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>
	{
		{ "PrefPopup", () => Template("PrefPopup", typeof(Component_Popup_Common)) },
		{ "PrefSettingPopup", () => SettingPopup() },
		{ "PrefSaveSlot", () => Template("PrefSaveSlot", typeof(Component_UI_Item_SaveSlot)) },
		{ "PrefTuto", () => Tuto() },
		{ "PrefHrItem", () => Template("PrefHrItem", typeof(Component_UI_Item_HR)) },
		{ "PrefOptionItem", () => Template("PrefOptionItem", typeof(Component_UI_Item_Option)) },
		{ "PrefMissionItem", () => Template("PrefMissionItem", typeof(Component_UI_Item_Mission)) },
		{ "SchoolListItem", () => Template("SchoolListItem", typeof(Component_UI_Item_School)) },
		{ "StudentListItem", () => Template("StudentListItem", typeof(Component_UI_Item_Student)) },
		{ "PrefLevel", () => Level.Build() },
	};

	// a prefab asset is made once and kept over scene loads
	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	// where the scene file puts a field's object: under another field's object of the same component
	static readonly Dictionary<string, string> Under = new Dictionary<string, string>();
	// a field's component put on another field's object (a button on its button object)
	static readonly Dictionary<string, string> On = new Dictionary<string, string>();

	static Inspector()
	{
		Put("LayoutManager_UI_Logo", "WarningRoot", "LabelWarning", "LabelWarningDesc", "SpriteSponsor");
		Put("LayoutManager_UI_Logo", "LoadingPanel", "LabelLoadingTitle", "LabelTip");
		Put("LayoutManager_UI_Battle", "LoadingPanel", "LabelLoadingTitle", "LabelTip");
		Put("LayoutManager_UI_Battle", "ExitPopup", "ShareTitleLabel", "ShareMsgLabel", "ExitLabel", "CancelLabel", "ShareBtn");
		Put("LayoutManager_UI_Battle", "ShareBtn", "ShareLabel");
		Put("LayoutManager_UI_Battle", "GameTipBg", "LabelGameTip");
		Put("LayoutManager_UI_Create", "GuideRoot", "GuideLabel");
		Put("LayoutManager_UI_Ending", "ButtonRoot", "RankLabel", "AchieveLabel", "CommunityLabel", "DownloadLabel", "ExitLabel");
		Put("Component_Popup_Common", "OkRoot", "OkLabel");
		Put("Component_Popup_Common", "YesRoot", "YesLabel");
		Put("Component_Popup_Common", "NoRoot", "NoLabel");
		Put("Component_UI_SelectedMapState", "AllyWnd", "AllyMsg", "LabelYes", "LabelNo");
		Put("Component_UI_CommandPopup", "RootOkButton", "LabelOk");
		Put("Component_UI_CommandPopup", "RootYesNoButton", "LabelYes", "LabelNo");
		Put("Component_UI_CommandPopup", "RootGold", "LabelValue", "LabelLoyaltyValue", "LabelLoyalty", "SliderGold");
		Put("Component_UI_CommandPopup", "RootStudentList", "ScrollViewStudent", "GridStudent");
		Put("Component_UI_CommandPopup", "RootPositionToggle", "LabelPos2", "LabelPos3", "LabelPos4", "LabelPos5");
		Put("Component_UI_CommandPopup", "RootOptionList", "ScrollViewOption", "GridOption");
		Put("Component_UI_CommandPopup", "RootMissionList", "ScrollViewMission", "GridMission", "LabelMissionNum");
		Put("Component_UI_CommandPopup", "RootSaveSlotList", "ScrollViewSave", "GridSave");
		Put("Component_UI_Item_HR", "btnGroup1", "AppointBtnLabel", "KickBtnLabel");
		Put("Component_UI_Item_HR", "btnGroup2", "BtnJoin");
		Put("Component_UI_Item_HR", "BtnJoin", "JoinBtnLabel");
		Put("Component_UI_Item_Option", "AddBtn", "BtnLabel");
		Put("Component_UI_Item_Mission", "AddBtn", "BtnLabel");
		Put("Component_UI_Item_SaveSlot", "StartBtn", "StartBtnLabel");
		Put("Component_UI_Item_SaveSlot", "MarkObject", "SchoolMarkSprite");

		// the command menu: each button object carries its button, its name and its mana cost
		string[][] buttons =
		{
			new string[] { "BtnAppoint", "AppointBtn", "LabelAppoint", "LabelAppointMana" },
			new string[] { "BtnBuild", "BuildBtn", "LabelBuild", "LabelBuildMana" },
			new string[] { "BtnRecruit", "RecruitBtn", "LabelRecruit", "LabelRecruitMana" },
			new string[] { "BtnFind", "FindBtn", "LabelFind", "LabelFindMana" },
			new string[] { "BtnTraining", "TrainingBtn", "LabelTraining", "LabelTrainingMana" },
			new string[] { "BtnDiplomacy", "DiplomacyBtn", "LabelDiplomacy", "LabelDiplomacyMana" },
			new string[] { "BtnBreak", "BreakBtn", "LabelBreak", "LabelBreakMana" },
			new string[] { "BtnAttack", "AttackBtn", "LabelAttack", "LabelAttackMana" },
			new string[] { "BtnSupport", "SupportBtn", "LabelSupport", "LabelSupportMana" },
			new string[] { "BtnCollectTex", "CollectBtn", "LabelCollect", "LabelCollectMana" },
		};
		foreach (string[] b in buttons)
		{
			On["Component_UI_Command." + b[1]] = b[0];
			Put("Component_UI_Command", b[0], b[2], b[3]);
		}
		Put("Component_UI_Command", "BtnNextTurn", "LabelNextTurn");
		Put("Component_UI_Command", "BtnMemberInfo", "LabelMemberInfo");
		Put("Component_UI_Command", "BtnMission", "LabelMission", "NewIcon");
		Put("Component_UI_Command", "NewIcon", "NewIconSprite");
		Put("Component_UI_Command", "BtnSave", "LabelSave");
		Put("Component_UI_Command", "BtnHelp", "LabelHelp");
		Put("Component_UI_Command", "SkipTipRoot", "SkipTipLabel");
		Put("Component_UI_Command", "SetupTipRoot", "SetupTipLabel");
		Put("Component_UI_Command", "PlayerMenuRoot", "ToggleAllianceMode", "ToggleBattleMode", "ToggleSkip");
	}

	static void Put(string type, string parent, params string[] fields)
	{
		foreach (string field in fields)
		{
			Under[type + "." + field] = parent;
		}
	}

	/// <summary>
	/// Fills the public fields of a game component: a null Component field gets a child of the
	/// field's name with that component (filled the same way), a GameObject field a child object.
	/// </summary>
	public static void Fill(Component component)
	{
		Fill(component, 0);
	}

	static void Fill(Component component, int depth)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.DeclaringType.Assembly != Game || field.GetValue(component) != null && !field.FieldType.IsValueType)
			{
				continue;
			}

			Type type = field.FieldType;
			if (type == typeof(GameObject))
			{
				Func<GameObject> prefab;
				if (Prefabs.TryGetValue(field.Name, out prefab))
				{
					GameObject asset;
					if (!made.TryGetValue(field.Name, out asset) || !asset)
					{
						asset = prefab();
						made[field.Name] = asset;
					}
					field.SetValue(component, asset);
				}
				else
				{
					field.SetValue(component, Child(component.transform, field.Name));
				}
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				string host;
				GameObject child = On.TryGetValue(Key(field), out host) && ObjectOf(component, host) != null ? ObjectOf(component, host) : Child(component.transform, field.Name);
				Component added = type == typeof(Transform) ? child.transform : child.AddComponent(type);
				field.SetValue(component, added);
				if (type.Assembly == Game && depth < MaxDepth)
				{
					Fill(added, depth + 1);
				}
			}
			else if (type == typeof(int) && Numbers.ContainsKey(field.Name) && (int)field.GetValue(component) == 0)
			{
				field.SetValue(component, Numbers[field.Name]);
			}
		}

		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string parent;
			if (Under.TryGetValue(Key(field), out parent) && ObjectOf(component, field.Name) != null)
			{
				ObjectOf(component, field.Name).transform.SetParent(ObjectOf(component, parent).transform, false);
			}
		}
	}

	static string Key(FieldInfo field)
	{
		return field.DeclaringType.Name + "." + field.Name;
	}

	// the object a field holds: the GameObject itself or the component's object
	static GameObject ObjectOf(Component component, string fieldName)
	{
		object value = component.GetType().GetField(fieldName).GetValue(component);
		Component held = value as Component;
		return held != null ? held.gameObject : value as GameObject;
	}

	public static GameObject Child(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	/// <summary>
	/// A prefab asset: out of the scene, never woken, carrying the component and its fields.
	/// </summary>
	public static GameObject Template(string name, Type component)
	{
		GameObject asset = new GameObject(name);
		PlayerLoop.MakeAsset(asset);
		Fill(asset.AddComponent(component), 1);
		return asset;
	}

	// the settings popup with its sliders calling back as they move
	static GameObject SettingPopup()
	{
		GameObject asset = Template("PrefSettingPopup", typeof(Component_Popup_GameSetting));
		Component_Popup_GameSetting popup = asset.GetComponent<Component_Popup_GameSetting>();
		popup.BgmSlider.onChange.Add(new EventDelegate(popup.SetVolumnBgm));
		popup.EffectSlider.onChange.Add(new EventDelegate(popup.SetVolumnEffect));
		popup.DisplaySlider.onChange.Add(new EventDelegate(popup.SetDisplayTime));
		popup.AnimSlider.onChange.Add(new EventDelegate(popup.SetAnimTime));
		return asset;
	}

	// the how-to pages: each page's text keys with a label for each, and a page icon for each page
	static readonly string[][] TutoPages =
	{
		new string[] { "STR_TUTO_01" },
		new string[] { "STR_TUTO_02" },
		new string[] { "STR_TUTO_03" },
	};

	static GameObject Tuto()
	{
		GameObject asset = Template("PrefTuto", typeof(Component_UI_Tuto));
		Component_UI_Tuto tuto = asset.GetComponent<Component_UI_Tuto>();
		tuto.ScrollView.gameObject.AddComponent<UIPanel>();
		tuto.PageGrid.gameObject.AddComponent<UICenterOnChild>();
		for (int i = 0; i < TutoPages.Length; i++)
		{
			Component_UI_TutoPage page = Child(tuto.PageGrid.transform, string.Format("page_{0:00}", i + 1)).AddComponent<Component_UI_TutoPage>();
			page.TextKeyList = new List<string>(TutoPages[i]);
			page.LabelList = new List<UILabel>();
			for (int j = 0; j < TutoPages[i].Length; j++)
			{
				page.LabelList.Add(Child(page.transform, "Label_" + j).AddComponent<UILabel>());
			}
			Child(tuto.PageIconGrid.transform, string.Format("icon_{0:00}", i + 1)).AddComponent<UISprite>().spriteName = "icon_page_00";
		}
		return asset;
	}
}
