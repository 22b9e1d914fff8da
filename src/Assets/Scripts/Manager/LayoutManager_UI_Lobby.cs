/*
 * Runs the main menu. Awake loads the string tables, labels the buttons, builds the settings popup
 * under SettingRoot and the shared popup under this object, picks a title sprite by system
 * language and starts the menu music. Button handlers share an isLock flag. Handlers that stay on
 * this screen release it when done, while NewGame and Credit keep it set and load their scene
 * after the click sound's length. Saving in the settings popup raises OnSave, which this screen
 * answers with a notice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Pelsavan.Table;
using System.Collections;

public class LayoutManager_UI_Lobby : MonoBehaviour
{
	public UILabel NewGameLabel;
	public UILabel OptionLabel;
	public UILabel RankLabel;
	public UILabel AchiveLabel;
	public UILabel CommunityLabel;
	public UILabel CreditLabel;
	public UILabel ReviewLabel;
	public UILabel LikeLabel;
	public UILabel ExitLabel;
	public UISprite TitleSprite;
	public GameObject PrefPopup;
	public GameObject SettingRoot;
	public GameObject PrefSettingPopup;

	/// <summary> 공용 팝업 </summary>
	public Component_Popup_Common PopupCommon { get; private set; }
	/// <summary> 설정 팝업 </summary>
	public Component_Popup_GameSetting SettingPopup { get; private set; }

	private bool isLock = false;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		if (TableManager.Load(GameProcess.Instance.ConfigVersion) == false)
		{
			// No label can be filled without the tables, so the app quits instead.
			Debug.LogError("테이블 데이터 로딩 실패로 게임을 종료합니다.");
			Application.Quit();
			return;
		}

		NewGameLabel.text = TableManager.GetString("STR_UI_NEW_GAME");
		CreditLabel.text = TableManager.GetString("STR_UI_CREDIT");
		OptionLabel.text = TableManager.GetString("STR_UI_OPTION");
		CommunityLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_5");
		ExitLabel.text = TableManager.GetString("STR_UI_EXIT");
		RankLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_6");
		AchiveLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_7");
		ReviewLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_8");
		LikeLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_9");

		// 세팅팝업 로딩
		GameObject setting = NGUITools.AddChild(this.SettingRoot, PrefSettingPopup) as GameObject;
		// If the prefab has no Component_Popup_GameSetting, SettingPopup stays null and OnSave is
		// not hooked.
		SettingPopup = setting.GetComponent<Component_Popup_GameSetting>();
		if(SettingPopup != null)
		{
			SettingPopup.Init();
			// Each OnSave raised by the settings popup shows a saved notice through the shared
			// popup.
			SettingPopup.OnSave += OnSaveSetting;
			
		}

		// 공용 팝업 로딩
		if (PrefPopup == null)
		{
			Debug.LogError("공용 팝업 프리팹이 없습니다.");
			// isLock is still false at this point, so OnClick_Exit plays the click and quits.
			OnClick_Exit();
			return;
		}

		GameObject popup = Instantiate(PrefPopup) as GameObject;
		PopupCommon = popup.GetComponent<Component_Popup_Common>();
		if (PopupCommon != null)
		{
			Transform trans = this.PopupCommon.transform;
			trans.name = "CommonPopup";
			trans.parent = this.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
		else
		{
			Debug.LogError("공용 팝업 프리팹이 없습니다.");
			OnClick_Exit();
			return;
		}

		//타이틀 로고 세팅
		SystemLanguage lang = Application.systemLanguage;
		// Korean and Japanese get their own title sprite; every other language uses the English
		// one.
		switch (lang)
		{
			case SystemLanguage.Korean:
				TitleSprite.spriteName = "title_ko";
				break;

			case SystemLanguage.Japanese:
				TitleSprite.spriteName = "title_ja";
				break;

			default:
				TitleSprite.spriteName = "title_en";
				break;
		}
		GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_06");
	}
	

	public void OnClick_NewGame()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		// isLock stays set, so no other button runs while the scene load waits.
		StartCoroutine(LoadScene("LoadingScene"));
	}
	
	private IEnumerator LoadScene(string scene)
	{
		// Waits for the click sound's length, so the sound plays out before the scene changes.
		yield return new WaitForSeconds(GameProcess.GetEffectLength(SOUND_EFFECT.CLICK));

		SceneManager.LoadScene(scene);
	}

	public void OnClick_Community()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

		string url = TableManager.GetString("URL_COMMUNITY");
		if (string.IsNullOrEmpty(url))
		{
			Debug.LogWarning("커뮤니티 url이 없습니다.");
		}
		else
		{
			Application.OpenURL(url);
		}

		this.isLock = false;
	}

	public void OnClick_Option()
	{
		if(this.isLock)return;
		this.isLock = true;
		
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		SettingPopup.Show();

		this.isLock = false;
	}

	public void OnClick_Credit()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		StartCoroutine(LoadScene("CreditScene"));
	}

	public void OnClick_Exit()
	{
		// isLock is not set here, because the app quits right after.
		if (this.isLock) return;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		Application.Quit();
	}

	public void OnClick_Rank()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		if(GameProcess.ShowLB() == false)
		{
			string title = TableManager.GetString("STR_TITLE_NOTICE");
			string msg = TableManager.GetString("STR_MSG_ERROR_024");

			PopupCommon.Show(NoticeType.NONE, title, msg);
		}
		
		this.isLock = false;
	}
	
	public void OnClick_Achivement()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		if(GameProcess.ShowAchievement() == false)
		{
			string title = TableManager.GetString("STR_TITLE_NOTICE");
			string msg = TableManager.GetString("STR_MSG_ERROR_025");

			PopupCommon.Show(NoticeType.NONE, title, msg);
		}
		
		this.isLock = false;
	}

	public void OnClick_Review()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		GameProcess.OpenReview();
		
		this.isLock = false;
	}

	public void OnClick_Like()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		GameProcess.OpenFacebook();
		this.isLock = false;
	}

	/// <summary>
	/// Same steps as OnClick_Review.
	/// </summary>
	public void OnClick_Test()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		GameProcess.OpenReview();

		this.isLock = false;
	}


	void OnSaveSetting()
	{
		string title = TableManager.GetString("STR_TITLE_NOTICE");
		string msg = TableManager.GetString("STR_MSG_SAVE");

		PopupCommon.Show(NoticeType.NONE, title, msg);
	}
	
	void OnClick_Back()
	{
		// Back closes an open settings popup first. Otherwise it goes through OnClick_Exit and
		// quits.
		if (this.SettingPopup != null && this.SettingPopup.gameObject.activeSelf)
		{
			this.SettingPopup.OnClick_Close();
		}
		else
		{
			this.OnClick_Exit();
		}
	}
}
