/*
 * Drives the end-of-game screen. On Awake it loads the string tables, attaches a shared popup
 * under this object and fills the button labels. It then shows either the win or the lose
 * presentation, based on the static IsGameClear flag and the two static school records set before
 * this scene loads. When the shown message label's typewriter effect finishes, OnFinish picks the
 * closing music, plays the button animation and releases the click lock. Until then every button
 * handler returns early, because isLock starts true. Exit loads the credits or lobby scene and
 * then resets the static results.
 */
using UnityEngine;
using Pelsavan.Table;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LayoutManager_UI_Ending : MonoBehaviour
{
	/// <summary>
	/// Set from outside before this scene loads, read once in Init and cleared in OnExit. A null
	/// value falls back to the male win animation.
	/// </summary>
	public static Data_Force PlayerSchoolData;
	/// <summary>
	/// When null, the lose message uses the generic failure text with no region or school name.
	/// </summary>
	public static Data_Force EnemySchool;
	public static bool IsGameClear = false;

	/// <summary> 공용 팝업 </summary>
	public Component_Popup_Common PopupCommon { get; private set; }

	public GameObject LoseRoot;
	public GameObject WinRoot;
	
	public UILabel RankLabel;
	public UILabel AchieveLabel;
	public UILabel CommunityLabel;
	public UILabel DownloadLabel;
	public UILabel ExitLabel;
	TypewriterEffect Typewriter;

	public Transform ButtonRoot;
	Animation buttonAnim;

	public GameObject PrefPopup;

	private EventDelegate finishEvent;
	private List<Data_Rank> rankList;

	void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		// Every label below needs the tables, so a failed load leaves for the lobby before
		// anything else is set up.
		if (TableManager.Load(GameProcess.Instance.ConfigVersion) == false)
		{
			Debug.LogError("테이블 데이터 로딩 실패로 이전 씬으로 이동합니다.");
			SceneManager.LoadScene("LobbyScene");
			return;
		}

		// 공용 팝업 로딩
		if (PrefPopup == null)
		{
			Debug.LogError("공용 팝업 프리팹이 없습니다.");
			// OnExit picks a scene from IsGameClear and clears the static results, so this early
			// exit still resets them.
			OnExit();
			return;
		}

		GameObject popup = Instantiate(PrefPopup) as GameObject;
		PopupCommon = popup.GetComponent<Component_Popup_Common>();
		if (PopupCommon != null)
		{
			Transform trans = PopupCommon.transform;
			trans.name = "CommonPopup";
			// Reparented under this object with an identity local transform, so the popup sits at
			// this object's origin and scale.
			trans.parent = this.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
		else
		{
			Debug.LogError("공용 팝업 프리팹이 없습니다.");
			OnExit();
			return;
		}

		buttonAnim = ButtonRoot.GetComponent<Animation>();
		// The buttons stay 1500 units off to the side until OnFinish plays the animation on
		// ButtonRoot.
		ButtonRoot.localPosition = new Vector3(1500, 0, 0);

		CommunityLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_5");
		ExitLabel.text = TableManager.GetString("STR_UI_EXIT");
		RankLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_6");
		AchieveLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_7");
		DownloadLabel.text = TableManager.GetString("UI_LOBBY_BUTTON_10");

		//결과 보여줌
		if (IsGameClear)
		{
			LoseRoot.SetActive(false);

			GameProcess.StopBGM();
			// Missing player data defaults to the male variant; for example, a null
			// PlayerSchoolData gives isMale true.
			bool isMale = PlayerSchoolData != null ? PlayerSchoolData.Leader.Sex == TableEnum.SexType.Male : true;
			Component_UI_WinAnim anim = WinRoot.GetComponent<Component_UI_WinAnim>();
			anim.TitleLabel.text = TableManager.GetString("STR_CLEAR_TITLE");
			anim.MsgLabel.text = TableManager.GetString("STR_CLEAR_MSG");
			this.Typewriter = anim.MsgLabel.gameObject.GetComponent<TypewriterEffect>();
			WinRoot.SetActive(true);
			anim.Init(isMale);
		}
		else
		{
			WinRoot.SetActive(false);

			// The lose screen starts its music at once, while the win screen stops the current
			// music instead.
			GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_dog");

			string enemyName = string.Empty;
			string enemyRegion = string.Empty;
			string str = string.Empty;
			if (EnemySchool != null)
			{
				enemyName = EnemySchool.Name;
				TableData_Force data = TableManager.GetGameData(EnemySchool.Id) as TableData_Force;
				if (data != null)
				{
					// 해당 학교의 지역
					TableData_Region region = TableManager.GetGameData(data.Position) as TableData_Region;
					if (region != null)
					{
						enemyRegion = TableManager.GetString(region.Str);
					}
				}

				// The region goes in as the first format argument and the school name as the
				// second. A failed force or region lookup leaves the region an empty string, but
				// the name is still filled.
				str = string.Format(TableManager.GetString("STR_FAIL_MSG"), enemyRegion, enemyName);
			}
			else
			{
				str = TableManager.GetString("STR_FAIL_MSG_02");
			}

			Component_UI_LoseAnim anim = LoseRoot.GetComponent<Component_UI_LoseAnim>();
			anim.TitleLabel.text = TableManager.GetString("STR_FAIL_TITLE");
			anim.MsgLabel.text = str;
			this.Typewriter = anim.MsgLabel.gameObject.GetComponent<TypewriterEffect>();
			LoseRoot.SetActive(true);
			anim.Init();
		}

		// OnFinish is the first place isLock is cleared, so registering this delegate on the shown
		// label's TypewriterEffect is what unlocks the buttons. With no effect on the label,
		// nothing is registered.
		this.finishEvent = new EventDelegate(this.OnFinish);
		if (this.Typewriter != null)
		{
			this.Typewriter.onFinished.Add(this.finishEvent);
		}
	}
		
	/// <summary>
	/// Starts true so that no button responds before the result message finishes typing. Each
	/// handler sets it while it works and clears it afterward.
	/// </summary>
	bool isLock = true;
	public void OnClick_Rank()
	{
		if (this.isLock) return;
		this.isLock = true;
		
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);
		
		// A false result from ShowLB shows a notice popup in place of the leaderboard.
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

	public void OnClick_Download()
	{
		if (this.isLock) return;
		this.isLock = true;

		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

		string url = "market://details?id=com.fennotra.kks";
		// Offline devices get an error popup instead of the store link. Any other reachability
		// value opens the link.
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:
			{
				string title = TableManager.GetString("STR_TITLE_ERROR");
				string msg = TableManager.GetString("STR_MSG_ERROR_026");
				PopupCommon.Show(NoticeType.NONE, title, msg);
				break;
			}
			default:
				Application.OpenURL(url);
				break;
		}

		this.isLock = false;
	}
	
	public void OnClick_Exit()
	{
		if (this.isLock) return;
		this.isLock = true;
		
		GameProcess.PlaySound(SOUND_EFFECT.CLICK, string.Empty);

		// isLock is left set here because OnExit leaves the scene.
		this.OnExit();
	}

	private void OnExit()
	{
		// The flag is checked before it is reset below, so a cleared game goes to credits and a
		// loss goes to the lobby.
		if (IsGameClear)
		{
			SceneManager.LoadScene("CreditScene");
		}
		else
		{
			SceneManager.LoadScene("LobbyScene");
		}
		IsGameClear = false;
		PlayerSchoolData = null;
		EnemySchool = null;
		GameProcess.Instance.ClearRank();
	}

	public void OnFinish()
	{
		if (IsGameClear)
		{
			GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_07");
		}
		else
		{
			// Asks components on LoseRoot to run StopSound before the lose ending music starts.
			this.LoseRoot.SendMessage("StopSound");
			GameProcess.PlaySound(SOUND_EFFECT.BGM, "bgm_05");
		}
		this.buttonAnim.Play();
		isLock = false;
	}
}
