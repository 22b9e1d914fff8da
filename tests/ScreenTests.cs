/*
 * Drives whole screens through scripted player lines ("click <path> <method>", "wait <seconds>",
 * "set <path> <value>", "back") and reads the results back from labels, active flags, the active
 * scene name, PlayerPrefs and console output. Every test starts from NewRun, which wipes saved
 * prefs. SaveGame writes a game into a slot for the slot, delete and battle screens to find.
 * Output and WithEnvironment swap a global, the console or an environment variable, and restore it
 * in a finally block, so one failing test does not leak that change into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelsavan.Table;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The screens: each built as the program builds it and touched as a player touches it.
public class ScreenTests
{
	// a first run: nothing saved yet
	static void NewRun()
	{
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS"));
		PlayerLoop.Reset();
	}

	/// <summary>
	/// Scenes are registered on every call, so a test can load any scene without prior setup. The
	/// single Step runs one frame so the scene's objects exist before the test looks them up.
	/// </summary>
	static void Load(string scene)
	{
		Scenes.RegisterAll();
		SceneManager.LoadScene(scene);
		PlayerLoop.Step();
	}

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			// Lines run strictly in order, so a "wait" between two clicks lets timed screen logic
			// advance before the next touch.
			Player.Execute(line);
		}
	}

	static string Scene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	static string Text(string path)
	{
		// A path whose object has no UILabel yields a null component, and reading its text throws,
		// failing the test.
		return Player.Find(path).GetComponent<UILabel>().text;
	}

	static bool Shown(string path)
	{
		// activeInHierarchy also counts parents, so a label under a hidden root reads as not
		// shown.
		return Player.Find(path).activeInHierarchy;
	}

	// what the lines print (the [OpenURL] and [Sound] lines)
	static string Output(params string[] lines)
	{
		// The old writer is put back in finally, so a throwing line cannot leave later output
		// going into this StringWriter.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Do(lines);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// the phone's language or network, for the action only
	static void WithEnvironment(string name, string value, Action action)
	{
		string before = Environment.GetEnvironmentVariable(name);
		Environment.SetEnvironmentVariable(name, value);
		try
		{
			action();
		}
		finally
		{
			// Restoring a previous null removes the variable again rather than leaving it set to
			// an empty value.
			Environment.SetEnvironmentVariable(name, before);
		}
	}

	// a game as the creation screen saves it: Gangnam High in Gangnam-gu, at that week
	static void SaveGame(int slot, int week)
	{
		// Tables must be loaded before any row is looked up by name or id.
		TableManager.Load(1);
		Data_Force school = new Data_Force(TableManager.GetGameData("gangnam_high") as TableData_Force);
		Data_Region gu = new Data_Region(TableManager.GetGameData(10001));
		// The district must record its school's id, matching what the creation screen saves.
		gu.SchoolId = school.Id;
		Data_Play play = new Data_Play(slot, gu, school);
		play.Week = week;
		play.Save(slot);
	}

	// the ending of a lost game; its buttons come once its text is typed
	static void LostGame()
	{
		NewRun();
		// These statics are set before the scene loads, so the ending is built as a loss with no
		// enemy school.
		LayoutManager_UI_Ending.IsGameClear = false;
		LayoutManager_UI_Ending.EnemySchool = null;
		Load("EndingScene");
	}

	[Fact]
	public void LogoWarnsThenTouchLoadsTheTablesAndTheLobby()
	{
		NewRun();
		Player.Start();
		Assert.Equal("Warning", Text("Logo/WarningRoot/LabelWarning"));
		// not ready yet: a touch does nothing
		Do("click Logo OnClick_Start", "wait 5");
		Assert.Equal("Attention!!", Text("Logo/WarningRoot/LabelWarning"));
		Do("wait 3");
		Assert.Equal("Sponsor Links", Text("Logo/WarningRoot/LabelWarning"));
		Assert.True(Shown("Logo/WarningRoot/SpriteSponsor"));
		Do("wait 5");
		Assert.False(Shown("Logo/WarningRoot"));
		Assert.Equal("LogoScene", Scene);

		// Only now does a touch start loading, and 3 s later the lobby is active.
		Do("click Logo OnClick_Start");
		Assert.Equal("T o u c h  t o  s t a r t .", Text("Logo/LabelStart"));
		Assert.Equal("Loading....", Text("Logo/LoadingPanel/LabelLoadingTitle"));
		Assert.StartsWith("Tip: ", Text("Logo/LoadingPanel/LabelTip"));
		Do("wait 3");
		Assert.Equal("LobbyScene", Scene);

		// the warnings follow the phone's language
		WithEnvironment("SYSTEM_LANGUAGE", "Korean", () =>
		{
			NewRun();
			Player.Start();
			Assert.Equal("경고", Text("Logo/WarningRoot/LabelWarning"));
			Do("wait 5.1");
			Assert.Equal("주의!!", Text("Logo/WarningRoot/LabelWarning"));
		});
	}

	[Fact]
	public void LobbyButtonsShowTheirTextsAndLeadOn()
	{
		NewRun();
		Load("LobbyScene");
		// The label order matches the expected texts one to one.
		string[] labels = { "NewGameLabel", "OptionLabel", "RankLabel", "AchiveLabel", "CommunityLabel", "CreditLabel", "ReviewLabel", "LikeLabel", "ExitLabel" };
		Assert.Equal(new[] { "Start", "Options", "Ranking", "Achievements", "Community", "Credits", "Review", "Like", "Exit" },
			Array.ConvertAll(labels, x => Text("Lobby/" + x)));

		Do("click Lobby OnClick_Option");
		Assert.Equal("Settings", Text("Lobby/SettingRoot/PrefSettingPopup(Clone)/SettingTitleLabel"));
		Do("click Lobby OnClick_NewGame");
		Assert.Equal("LoadingScene", Scene);

		Load("LobbyScene");
		Do("click Lobby OnClick_Credit");
		Assert.Equal("CreditScene", Scene);

		Load("LobbyScene");
		Do("click Lobby OnClick_Exit");
		Assert.True(PlayerLoop.QuitRequested);
	}

	[Fact]
	public void SettingsClosedUnsavedGiveBackTheSavedVolumes()
	{
		NewRun();
		// The prefs are written before the lobby loads, so its settings popup opens on these saved
		// values.
		PlayerPrefs.SetFloat("BGM_VOLUME", 0.5f);
		PlayerPrefs.SetFloat("EFFECT_VOLUME", 0.6f);
		Load("LobbyScene");
		AudioSource bgm = GameProcess.Instance.GetComponent<AudioSource>();
		string popup = "Lobby/SettingRoot/PrefSettingPopup(Clone)";
		Do("click Lobby OnClick_Option");
		Assert.Equal(0.5f, Player.Find(popup + "/BgmSlider").GetComponent<UISlider>().value);

		// the sliders are heard as they move
		Do("set " + popup + "/BgmSlider 0.1", "set " + popup + "/EffectSlider 0.2");
		// Moving the slider changes the music source's volume immediately, before any save.
		Assert.Equal(0.1f, bgm.volume);
		// The community button is clicked only to play a click sound, whose printed volume reveals
		// the current effect setting.
		Assert.Contains("[Sound] click vol 0.2", Output("click Lobby OnClick_Community"));

		// Closing without saving puts both volumes back to the saved 0.5 and 0.6.
		Do("click " + popup + " OnClick_Close");
		Assert.False(Shown(popup));
		Assert.Equal(0.5f, bgm.volume);
		Assert.Contains("[Sound] click vol 0.6", Output("click Lobby OnClick_Community"));
	}

	[Fact]
	public void RankingAndAchievementsShowTheSignInErrorInLobbyAndEnding()
	{
		NewRun();
		Load("LobbyScene");
		Do("click Lobby OnClick_Rank");
		Assert.Equal("Notice", Text("Lobby/CommonPopup/TitleLabel"));
		Assert.Equal("Sign in to see the ranking.", Text("Lobby/CommonPopup/MsgLabel"));
		// The popup is dismissed with a touch before the next button is pressed.
		Do("click Lobby/CommonPopup OnClick_Popup", "click Lobby OnClick_Achivement");
		Assert.Equal("Sign in to see the achievements.", Text("Lobby/CommonPopup/MsgLabel"));

		// the ending's buttons wait for its text to be typed
		LostGame();
		// The ending's buttons do nothing while its text is still typing; after 20 s they respond.
		Do("click Ending OnClick_Rank");
		Assert.False(Shown("Ending/CommonPopup"));
		Do("wait 20", "click Ending OnClick_Achivement");
		Assert.Equal("Sign in to see the achievements.", Text("Ending/CommonPopup/MsgLabel"));
		Do("click Ending/CommonPopup OnClick_Popup", "click Ending OnClick_Rank");
		Assert.Equal("Sign in to see the ranking.", Text("Ending/CommonPopup/MsgLabel"));
	}

	[Fact]
	public void ExternalPagesOpenTheirAddresses()
	{
		NewRun();
		Load("LobbyScene");
		// The three clicks are captured together, so each expected address is checked against one
		// combined output.
		string lobby = Output("click Lobby OnClick_Community", "click Lobby OnClick_Review", "click Lobby OnClick_Like");
		Assert.Contains("[OpenURL] http://community.example/game", lobby);
		Assert.Contains("[OpenURL] market://details?id=com.fennotra.kks", lobby);
		Assert.Contains("[OpenURL] https://facebook.example/fennotra", lobby);

		NewRun();
		Player.Start();
		Assert.Contains("[OpenURL] https://official.example/game", Output("click Logo/WarningRoot/LabelWarningDesc OnClick"));
		Assert.Contains("[OpenURL] http://pixelroom.example", Output("click Logo OnClick_Banner"));

		// NETWORK is set only inside this action. The test below leaves it unset, and the same
		// button then shows an error instead of opening a page.
		WithEnvironment("NETWORK", "on", () =>
		{
			LostGame();
			Do("wait 20");
			Assert.Contains("[OpenURL] market://details?id=com.fennotra.kks", Output("click Ending OnClick_Download"));
			Assert.Contains("[OpenURL] http://community.example/game", Output("click Ending OnClick_Community"));
		});
	}

	[Fact]
	public void DownloadWithoutNetworkShowsTheErrorPopup()
	{
		LostGame();
		Do("wait 20");
		Assert.DoesNotContain("[OpenURL]", Output("click Ending OnClick_Download"));
		Assert.Equal("Error", Text("Ending/CommonPopup/TitleLabel"));
		Assert.Equal("No network connection.", Text("Ending/CommonPopup/MsgLabel"));
	}

	[Fact]
	public void SaveSlotsShowTheirGamesAndStartNewOrSaved()
	{
		NewRun();
		// Only slot 2 holds a game, so clone [0] is slot 1 (empty) and clone [1] is slot 2, as the
		// SaveSlot values checked below confirm.
		SaveGame(2, 53);
		Load("LoadingScene");
		string empty = "Loading/SaveSlotGrid/PrefSaveSlot(Clone)[0]/";
		string saved = "Loading/SaveSlotGrid/PrefSaveSlot(Clone)[1]/";
		string[] labels = { "RegionLabel", "ForceLabel", "PlayerLabel", "DateLabel" };
		Assert.Equal(new[] { "", "Empty Slot", "...", "..." }, Array.ConvertAll(labels, x => Text(empty + x)));
		Assert.False(Shown(empty + "DeleteBtn"));
		// The leader's name is read back from the saved game rather than written in, since
		// SaveGame does not choose it.
		string leader = new Data_Play(2, 10001).DicSchool[20001].Leader.Name;
		// The saved week 53 is shown as "Year 2, Month 2, Week 2".
		Assert.Equal(new[] { "Gangnam-gu", "Gangnam High", "President: " + leader, "Year 2, Month 2, Week 2" }, Array.ConvertAll(labels, x => Text(saved + x)));
		Assert.True(Shown(saved + "DeleteBtn"));

		// The one-second wait lets the scene change finish before Scene is read.
		Do("click " + empty + "StartBtn OnClick", "wait 1");
		Assert.Equal("CreateScene", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("SaveSlot"));

		Load("LoadingScene");
		Do("click " + saved + "StartBtn OnClick", "wait 1");
		Assert.Equal("BattleScene", Scene);
		Assert.Equal(2, PlayerPrefs.GetInt("SaveSlot"));
	}

	[Fact]
	public void SaveIsDeletedOnlyOnceConfirmed()
	{
		NewRun();
		SaveGame(2, 5);
		Load("LoadingScene");
		string slot = "Loading/SaveSlotGrid/PrefSaveSlot(Clone)[1]";
		Do("click " + slot + "/DeleteBtn OnDelete");
		Assert.Equal("Delete this saved game?", Text("Loading/CommonPopup/MsgLabel"));
		// Answering No leaves the "SaveSlot_2" key in place.
		Do("click Loading/CommonPopup/NoRoot OnClick_Btn2");
		Assert.True(PlayerPrefs.HasKey("SaveSlot_2"));

		Do("click " + slot + "/DeleteBtn OnDelete", "click Loading/CommonPopup/YesRoot OnClick_Btn1");
		Assert.False(PlayerPrefs.HasKey("SaveSlot_2"));
		Assert.Equal("The saved game was deleted.", Text("Loading/CommonPopup/MsgLabel"));
		// After Yes, the same slot object is redrawn as empty: Start label, no delete button.
		Assert.Equal("Empty Slot", Text(slot + "/ForceLabel"));
		Assert.Equal("Start", Text(slot + "/StartBtn/StartBtnLabel"));
		Assert.False(Shown(slot + "/DeleteBtn"));

		Do("click Loading/CommonPopup OnClick_Popup", "click Loading OnClick_Exit");
		Assert.Equal("LobbyScene", Scene);
	}

	[Fact]
	public void CreditsScrollUpThenReturnToTheLobby()
	{
		NewRun();
		Load("CreditScene");
		string credit = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Text/credit_en.txt"));
		Assert.Equal(credit, Text("Credit/SubtitleLabel"));
		Transform label = Player.Find("Credit/SubtitleLabel").transform;
		float start = label.localPosition.y;
		Do("wait 5");
		// The label rises 120 units a second, so after 5 s it sits 600 above its start, compared
		// to whole units.
		Assert.Equal(start + 5 * 120, label.localPosition.y, 0);
		Assert.Equal("CreditScene", Scene);
		Do("wait 20");
		Assert.Equal("LobbyScene", Scene);
	}

	[Fact]
	public void BackKeyStepsBackOnEveryScreenThatHandlesIt()
	{
		// Each pair is a scene and the scene the back key should lead to from it.
		string[,] steps = { { "LoadingScene", "LobbyScene" }, { "CreateScene", "LoadingScene" }, { "CreditScene", "LobbyScene" } };
		for (int i = 0; i < steps.GetLength(0); i++)
		{
			NewRun();
			Load(steps[i, 0]);
			Do("back", "wait 1");
			Assert.Equal(steps[i, 1], Scene);
		}

		// the lobby closes its open settings first, then ends the game
		NewRun();
		Load("LobbyScene");
		// Back with settings open only closes them; a second back asks to quit.
		Do("click Lobby OnClick_Option", "back");
		Assert.False(Shown("Lobby/SettingRoot/PrefSettingPopup(Clone)"));
		Assert.False(PlayerLoop.QuitRequested);
		Do("back");
		Assert.True(PlayerLoop.QuitRequested);

		// the battle asks before leaving
		NewRun();
		SaveGame(1, 5);
		// The battle loads the slot named by "SaveSlot", so both the game and this key are needed.
		PlayerPrefs.SetInt("SaveSlot", 1);
		Load("BattleScene");
		// The battle is given 3 s to settle before back is pressed.
		Do("wait 3");
		Assert.False(Shown("Battle/ExitPopup"));
		Do("back");
		Assert.True(Shown("Battle/ExitPopup"));
		Assert.Equal("BattleScene", Scene);
	}

	[Fact]
	public void NoticePopupShowsOneCommandThenHidesAndCallsBack()
	{
		NewRun();
		Component_UI_GameNoticePopup popup = new GameObject("Notice").AddComponent<Component_UI_GameNoticePopup>();
		Inspector.Fill(popup);
		popup.Init();
		bool hidden = false;
		popup.Show(Component_UI_GameNoticePopup.CommandType.APPOINT, "icon_appoint", new[] { "Kim", "Chongmu" }, () => hidden = true);
		// While the first command is still shown, this second Show does not replace its texts or
		// icon.
		popup.Show(Component_UI_GameNoticePopup.CommandType.TRAIN, "icon_train", new[] { "Training" });
		Assert.Equal("인 사", popup.LabelCommand.text);
		Assert.Equal("Kim을/를 Chongmu에 임명하였습니다.", popup.LabelResult.text);
		Assert.Equal("icon_appoint", popup.SpriteCommand.spriteName);
		// The notice stays up at 1.9 s and is gone by 2.1 s, when the hide callback has also run.
		PlayerLoop.Run(1.9f);
		Assert.True(popup.Frame.activeSelf);
		PlayerLoop.Run(0.2f);
		Assert.False(popup.Frame.activeSelf);
		Assert.True(hidden);
	}

	[Fact]
	public void GuItemHighlightsWhenSelectedAndRestoresOnRelease()
	{
		NewRun();
		TableManager.Load(1);
		Component_UI_Item_Gu item = new GameObject("gu").AddComponent<Component_UI_Item_Gu>();
		Inspector.Fill(item);
		// The black set before Init is the color OnRelease brings back, while the name label
		// returns to white.
		item.BgSprite.color = Color.black;
		item.Init(null, new Data_Region(TableManager.GetGameData(10001)));
		Assert.Equal("Gangnam-gu", item.NameLabel.text);
		Assert.Equal(TableManager.GetGameData(10001).Name, item.GuName);

		item.OnClick();
		Assert.Equal(Color.green, item.BgSprite.color);
		Assert.Equal(Color.green, item.NameLabel.color);
		item.OnRelease();
		Assert.Equal(Color.black, item.BgSprite.color);
		Assert.Equal(Color.white, item.NameLabel.color);
	}

	[Fact]
	public void SimpleButtonNotifiesItsTargetAndAutoDisableHidesItsObject()
	{
		NewRun();
		Load("LobbyScene");
		GameObject lobby = Player.Find("Lobby");
		SimpleButton button = Inspector.Child(lobby.transform, "RankButton").AddComponent<SimpleButton>();
		button.NotifyTo = lobby;
		// The button calls this method by name on NotifyTo, so it behaves like the lobby's own
		// rank button.
		button.CallbackMethodName = "OnClick_Rank";
		GameObject hint = Inspector.Child(lobby.transform, "Hint");
		hint.AddComponent<AutoDisable>();

		Do("click Lobby/RankButton OnClick");
		Assert.Equal("Sign in to see the ranking.", Text("Lobby/CommonPopup/MsgLabel"));
		// The object carrying AutoDisable is already inactive by the time the click is checked.
		Assert.False(hint.activeSelf);
	}

	[Fact]
	public void RankItemResourcePathAndCreditDataFillFromTheirInputs()
	{
		NewRun();
		Component_UI_Item_Rank rank = new GameObject("rank").AddComponent<Component_UI_Item_Rank>();
		Inspector.Fill(rank);
		rank.Init(Color.red, 3, "Gangnam-gu", "Gangnam High", "Kim", 12, false);
		// Rank 3 names the object "rank_03", with the number padded to two digits.
		Assert.Equal("rank_03", rank.gameObject.name);
		Assert.Equal(new[] { "3", "Gangnam-gu", "Gangnam High", "Kim", "12" }, new[] { rank.Rank.text, rank.Region.text, rank.Force.text, rank.Leader.text, rank.Record.text });
		// The last Init argument is false, so the new icon stays hidden.
		Assert.False(rank.NewIcon.activeSelf);

		Assert.Equal("Character/leader_01", ResourcePath.GetPath(ResourcePath.ResourceType.Character, "leader_01"));

		CreditData credit = new CreditData();
		// Parse succeeds when both TITLE and STAFF are present and copies them into Title and
		// Staff.
		Assert.True(credit.Parse(new Dictionary<string, object> { { "TITLE", "Art" }, { "STAFF", "Pixelroom" } }));
		Assert.Equal("Art", credit.Title);
		Assert.Equal("Pixelroom", credit.Staff);
	}
}
