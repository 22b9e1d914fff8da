/*
 * Each test starts with NewRun, which deletes the prefs file and resets the frame loop with a
 * fixed seed. The test then drives the game only through Player.Execute command strings (clicking
 * an object's handler, setting a widget value, waiting, changing focus) and PlayerLoop.Step
 * frames. A scene requested with LoadScene appears only at the next Step, so the helpers step once
 * after loading one. Message and RunTurn poll the battle's message label frame by frame.
 * Assertions read UILabel texts found by hierarchy path, the PlayerPrefs save strings and fields
 * of the battle's LayoutManager_UI_Battle. Prefs, the scene and GameProcess are static and shared,
 * which is why every test here begins with NewRun.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Pelsavan.Table;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// New game, battle, turns, commands, alliance requests, the end, review prompts,
// each played through the example's scenes with the clicks a player sends.
public class BattleTests
{
	// a first run, nothing saved; Random seeded so the AI schools play the same each time
	static void NewRun()
	{
		// File.Delete does nothing when the file is missing but throws on a null path, so these
		// tests need PLAYERPREFS set.
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS"));
		// SEED holds its value only while Reset runs and is cleared right after, so nothing later
		// reads it.
		Environment.SetEnvironmentVariable("SEED", "7");
		PlayerLoop.Reset();
		Environment.SetEnvironmentVariable("SEED", null);
		// Builders are registered after Reset and before any LoadScene. The stub's LoadScene only
		// logs an error for a name with no builder.
		Scenes.RegisterAll();
	}

	static void Do(string line)
	{
		Player.Execute(line);
	}

	static string Text(string path)
	{
		GameObject go = Player.Find(path);
		// When the object is missing, the failure names the path instead of throwing on a null
		// object.
		Assert.True(go != null, "no object at " + path);
		return go.GetComponent<UILabel>().text;
	}

	static bool Active(string path)
	{
		GameObject go = Player.Find(path);
		// A missing object counts as inactive, so this check never throws.
		return go != null && go.activeInHierarchy;
	}

	static string Scene()
	{
		return SceneManager.GetActiveScene().name;
	}

	static LayoutManager_UI_Battle Battle()
	{
		return Player.Find("Battle").GetComponent<LayoutManager_UI_Battle>();
	}

	// the create screen's first school (Apgujeong Girls' High of Gangnam-gu), started in slot 1
	static LayoutManager_UI_Battle NewGame()
	{
		// LoadScene only records the pending scene. The Step runs the frame end, where the stub
		// clears the old objects and runs the CreateScene builder.
		SceneManager.LoadScene("CreateScene");
		PlayerLoop.Step();
		Do("click Create OnClick_GameStart");
		Do("wait 2");
		return Battle();
	}

	// the battle with the how-to closed
	static LayoutManager_UI_Battle Play()
	{
		LayoutManager_UI_Battle battle = NewGame();
		Do("click Battle/TutoPanel/PrefTuto(Clone) OnClick_Close");
		return battle;
	}

	// frames until the next message shows, and on until it is gone; the message
	static string Message()
	{
		string label = "Battle/SelectedMapStateUI/MsgLabel";
		// Steps up to 900 frames waiting for text. If none appears, both loops end and the empty
		// string is returned.
		for (int i = 0; i < 30 * 30 && Text(label) == string.Empty; i++)
		{
			PlayerLoop.Step();
		}
		string msg = Text(label);
		// Steps on until the label clears, so the next call waits for a new message instead of
		// reading this one again.
		for (int i = 0; i < 30 * 30 && Text(label) != string.Empty; i++)
		{
			PlayerLoop.Step();
		}
		Do("wait 0.2");
		return msg;
	}

	// frames until the player's turn comes back, or a popup or an alliance request waits for the
	// player, or the battle ends; the messages shown meanwhile
	static List<string> RunTurn(LayoutManager_UI_Battle battle)
	{
		List<string> messages = new List<string>();
		// Runs up to 18,000 frames and stops as soon as the battle scene is left, as happens when
		// the game moves to the ending.
		for (int i = 0; i < 30 * 600 && Scene() == "BattleScene"; i++)
		{
			PlayerLoop.Step();
			// This is checked again after the Step because a scene change inside it destroys the
			// label, and Text would then fail the test.
			if (Scene() != "BattleScene")
			{
				break;
			}
			string msg = Text("Battle/SelectedMapStateUI/MsgLabel");
			// A message is recorded only when the text changes. A message held over many frames is
			// added once, but the same text shown again after another message is added again.
			if (msg != string.Empty && (messages.Count == 0 || messages[messages.Count - 1] != msg))
			{
				messages.Add(msg);
			}
			// && binds tighter than ||, so a popup or the alliance window stops the loop on any
			// frame. The player's-turn test counts only after frame 30, when the frames right
			// after the click have passed.
			if (Active("Battle/CommonPopup") || Active("Battle/SelectedMapStateUI/AllyWnd") || i > 30 && !battle.IsClickLock && battle.CurMap == battle.MyMap)
			{
				break;
			}
		}
		return messages;
	}

	[Fact]
	public void NewGameCustomSchoolIsSavedToItsSlotAndTheBattleLoads()
	{
		NewRun();
		// Slot 3 is chosen before the create screen opens, so the start writes SaveSlot_3 and
		// leaves slot 1 empty.
		PlayerPrefs.SetInt("SaveSlot", 3);
		SceneManager.LoadScene("CreateScene");
		PlayerLoop.Step();
		// Picking a district on the create map sets the district label, and the wait gives the
		// screen time before it is read.
		Do("click Create/MapRoot/Level(Clone)/jongno OnClick");
		Do("wait 1");
		Assert.Equal("Jongno-gu", Text("Create/GuNameLabel"));
		Do("click Create/SchoolGrid/SchoolListItem_002 OnClick");
		Do("set Create/SchoolNameField Hanbit High");
		Do("click Create/SchoolNameField ChangeSchoolName");
		Do("click Create/SchoolMarkSprite ChangeSchoolIcon");
		// The icon toggle is switched on before its OnSelect handler runs.
		Do("set Create/PopupSchoolIcon/icon_school_03 true");
		Do("click Create/PopupSchoolIcon/icon_school_03 OnSelect @Create/PopupSchoolIcon/icon_school_03");
		Do("click Create/PopupSchoolIcon OnClick_Ok");
		Do("click Create/SexSelectBtn OnClick_SexSelect_Right");
		Do("click Create/TypeSelectBtn OnClick_TypeSelect_Right");
		Assert.Equal("Boys", Text("Create/SexLabel"));
		Assert.Equal("Type : Science", Text("Create/SchoolTypeLabel"));

		// the leader: every point must be spent
		Do("click Create/StudentGrid/StudentListItem_000 OnClick");
		Do("set Create/PopupStudentSetting/NameField Kim Minsu");
		Do("click Create/PopupStudentSetting/NameField OnChangeName");
		// At 0.45 the wisdom slider leaves points unspent, so Ok is refused with a popup that must
		// be dismissed first.
		Do("set Create/PopupStudentSetting/WisdomSlider 0.45");
		Do("click Create/PopupStudentSetting OnClick_Ok");
		Assert.Equal("Use all the points.", Text("Create/CommonPopup/MsgLabel"));
		Do("click Create/CommonPopup/OkRoot OnClick_Btn1");
		// A power slider of 0.7 reads back as 70 on the student item, and the next Ok is accepted.
		Do("set Create/PopupStudentSetting/PowerSlider 0.7");
		Do("click Create/PopupStudentSetting OnClick_Ok");
		Assert.Equal("Power: 70", Text("Create/StudentGrid/StudentListItem_000/PowerLabel"));

		Do("click Create OnClick_GameStart");
		Assert.Equal("BattleScene", Scene());
		string save = PlayerPrefs.GetString("SaveSlot_3");
		Assert.Contains("\"PLAYER_FORCE\":\"Hanbit High\"", save);
		Assert.Contains("\"PLAYER_NAME\":\"Kim Minsu\"", save);
		Assert.Contains("\"PLAYER_ICON\":\"icon_school_03\"", save);
		// The region is stored by its table Id, not by the key used in the clicks.
		Assert.Contains("\"PLAYER_REGION\":" + TableManager.GetGameData("jongno").Id, save);
		Assert.False(PlayerPrefs.HasKey("SaveSlot_1"));
	}

	[Fact]
	public void NewGameAsksBeforeOverwritingAndRefusesAMissingNameOrMark()
	{
		NewRun();
		// The save already in slot 1 makes the start ask before overwriting. Its text is compared
		// at the end to show that none of the refused starts wrote the slot.
		PlayerPrefs.SetString("SaveSlot_1", "{\"WEEK\":5}");
		SceneManager.LoadScene("CreateScene");
		PlayerLoop.Step();
		Do("click Create/SchoolGrid/SchoolListItem_002 OnClick");

		Do("click Create OnClick_GameStart");
		Assert.Equal("This slot already has a saved game. Overwrite it?", Text("Create/CommonPopup/MsgLabel"));
		// Agreeing to overwrite still runs the name check, which fails because no name was typed.
		Do("click Create/CommonPopup/YesRoot OnClick_Btn1");
		Assert.Equal("Enter the school name.", Text("Create/CommonPopup/MsgLabel"));
		Do("click Create/CommonPopup/OkRoot OnClick_Btn1");

		Do("set Create/SchoolNameField Hanbit High");
		Do("click Create OnClick_GameStart");
		Do("click Create/CommonPopup/YesRoot OnClick_Btn1");
		Assert.Equal("Choose a school mark.", Text("Create/CommonPopup/MsgLabel"));
		Do("click Create/CommonPopup/OkRoot OnClick_Btn1");
		Assert.True(Active("Create/PopupSchoolIcon"));

		Assert.Equal("CreateScene", Scene());
		Assert.Equal("{\"WEEK\":5}", PlayerPrefs.GetString("SaveSlot_1"));
	}

	[Fact]
	public void BattleStartFillsTheMapAppliesTheCheatAndShowsTheHowTo()
	{
		NewRun();
		// The cheat key is stored before the battle. After the start, the gold includes its amount
		// and GetCheet returns null.
		GameProcess.GetCheatManager().SaveCheatKey("show me the money");
		LayoutManager_UI_Battle battle = NewGame();

		// An alpha of 0 means the loading panel has faded out by the end of NewGame's wait.
		Assert.Equal(0f, battle.LoadingPanel.alpha);
		Assert.Equal("How to Play", Text("Battle/TutoPanel/PrefTuto(Clone)/TitleLabel"));
		Assert.Equal("Year 1, Month 1, Week 1", Text("Battle/DateLabel"));
		// Each district's name label must show that district's table string.
		foreach (string gu in new string[] { "gangnam", "jongno", "mapo", "songpa", "yongsan" })
		{
			Assert.Equal(TableManager.GetString(TableManager.GetGameData(gu).Str), Text("Battle/MapRoot/Level(Clone)/" + gu + "/Name"));
		}
		Assert.Equal("Apgujeong Girls' High", Text("Battle/PlayerStateUI/SchoolName"));
		// the school's 2,200,000 and the cheat's 10,000,000
		Assert.Equal("12,200,000", Text("Battle/PlayerStateUI/Gold"));
		Assert.Null(GameProcess.GetCheatManager().GetCheet());
		Assert.Equal("President: Han Yuna", Text("Battle/SelectedMapStateUI/BossName"));
		Assert.True(Active("Battle/CmdMenu/BtnFind") && Active("Battle/CmdMenu/BtnNextTurn"));
		Assert.NotEmpty(battle.MyMap.School.NotMemberList);
		// the save now holds every district
		Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(PlayerPrefs.GetString("SaveSlot_1"), "\"SCHOOL_ID\"").Count);
	}

	[Fact]
	public void NextTurnEverySchoolActsAndTheYearEndsWithGraduation()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		// Week 47 is the last week of year 1 (see WeekGivesTheDate), so one turn crosses into year
		// 2 and runs the year-end graduation.
		battle.Week = 47;
		// guards enough that no school takes the player's this turn
		TableData_Option guard = TableManager.GetGameData("security_guard") as TableData_Option;
		for (int i = 0; i < 20; i++)
		{
			battle.MyMap.School.OptionList.Add(guard);
		}
		// Gold and student count are taken before the turn so they can be compared after it.
		int gold = battle.MyMap.Gold;
		int students = battle.MyMap.CurStudentNum;
		List<string> ai = new List<string>();
		foreach (Component_Map map in battle.MapList)
		{
			if (map != battle.MyMap)
			{
				ai.Add(map.SchoolName);
			}
		}

		Do("click Battle/CmdMenu/BtnNextTurn OnClick_Next");
		List<string> messages = RunTurn(battle);
		foreach (string name in ai)
		{
			// Every AI school must have at least one message beginning with its name, which shows
			// that each of them acted.
			Assert.Contains(messages, m => m.StartsWith(name));
		}
		Assert.Equal("Year 2, Month 1, Week 1", Text("Battle/DateLabel"));
		Assert.Equal("Lee Sora graduated.", Text("Battle/CommonPopup/MsgLabel"));
		Assert.Equal("2/9", Text("Battle/PlayerStateUI/MemberNum"));
		// students added, then the salary for them
		Assert.True(battle.MyMap.CurStudentNum > students);
		// The salary is computed after the turn, on the grown student count, and it must account
		// for the whole gold change.
		int salary = GameCalculator.GetMonthlyGold(battle.MyMap.School);
		Assert.True(salary > 0);
		Assert.Equal(gold + salary, battle.MyMap.Gold);
		Assert.Equal(4, battle.MyMap.School.Leader.Grade);
	}

	[Fact]
	public void PlayerFindsAppointsBuildsAndSaves()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();

		Do("click Battle/CmdMenu/BtnFind OnClick_Find");
		// The first listed student's name is read before joining so that the join message can be
		// checked.
		string name = Text("Battle/CmdPopup/RootStudentList/GridStudent/0/NameLabel");
		Do("click Battle/CmdPopup/RootStudentList/GridStudent/0/btnGroup2/BtnJoin OnClick_Join");
		Assert.Equal(name + " joined Apgujeong Girls' High.", Message());
		Assert.Equal("4/9", Text("Battle/PlayerStateUI/MemberNum"));

		Do("click Battle/CmdMenu/BtnAppoint OnClick_Hr");
		// The Study Head toggle is set and its handler runs. The member who just joined is listed
		// fourth, at index 3.
		Do("set Battle/CmdPopup/RootPositionToggle/toggle_haksub true");
		Do("click Battle/CmdPopup/RootPositionToggle/toggle_haksub OnSelectPosition @Battle/CmdPopup/RootPositionToggle/toggle_haksub");
		Assert.Equal(name, Text("Battle/CmdPopup/RootStudentList/GridStudent/3/NameLabel"));
		Do("click Battle/CmdPopup/RootStudentList/GridStudent/3/btnGroup1 OnClick_Appoint");
		Assert.Equal(name + " became the Study Head.", Message());

		int gold = battle.MyMap.Gold;
		Do("click Battle/CmdMenu/BtnBuild OnClick_AddOption_Structure");
		// The option is found by its object name in the grid. Its shown price is what the confirm
		// popup and the gold drop are checked against.
		string price = Text("Battle/CmdPopup/RootOptionList/GridOption/50809/PriceLabel");
		Do("click Battle/CmdPopup/RootOptionList/GridOption/50809/AddBtn OnClick_Select");
		Assert.Equal("Pay " + price + " gold for New Classroom?", Text("Battle/CommonPopup/MsgLabel"));
		Do("click Battle/CommonPopup/YesRoot OnClick_Btn1");
		Assert.Equal("Apgujeong Girls' High built a New Classroom.", Message());
		// The price label has thousands commas, which are stripped to parse it, and the expected
		// gold is formatted back with commas the same way.
		Assert.Equal((gold - int.Parse(price.Replace(",", ""))).ToString("#,##0"), Text("Battle/PlayerStateUI/Gold"));
		Assert.Equal("280/550", Text("Battle/PlayerStateUI/StudentNum"));

		Do("click Battle/CmdMenu/BtnSave OnClick_Save");
		// [1] picks the second clone in the save grid, and the assertions below expect that to
		// write SaveSlot_2.
		Do("click Battle/CmdPopup/RootSaveSlotList/GridSave/PrefSaveSlot(Clone)[1] OnClick");
		Assert.Equal("Saved.", Text("Battle/CommonPopup/MsgLabel"));
		Assert.Contains("\"NAME\":\"" + name + "\"", PlayerPrefs.GetString("SaveSlot_2"));
		Assert.Contains("\"HAKSUB_ID\"", PlayerPrefs.GetString("SaveSlot_2"));
	}

	[Fact]
	public void JoiningWithAFullCouncilSaysItIsFull()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		Data_Force school = battle.MyMap.School;
		// Fills MemberList directly, up to the cap. It takes student rows by the current count, so
		// each added member comes from the next row.
		while (school.CurMemberNum < school.MaxMemberNum)
		{
			school.MemberList.Add(new Data_Member(TableManager.GetAllStudentData()[school.CurMemberNum]));
		}
		int members = school.CurMemberNum;

		Do("click Battle/CmdMenu/BtnFind OnClick_Find");
		Do("click Battle/CmdPopup/RootStudentList/GridStudent/0/btnGroup2/BtnJoin OnClick_Join");
		Assert.Equal("The council is full.", Text("Battle/CommonPopup/MsgLabel"));
		// The refused join leaves the member count unchanged.
		Assert.Equal(members, school.CurMemberNum);
	}

	[Fact]
	public void CollectingWorksOnlyFromTheSchoolsBranches()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();

		// a school that is not a branch: its gold is not the player's
		Do("click Battle/MapRoot/Level(Clone)/yongsan OnClick");
		// The collect button is hidden for a school that is not a branch. OnClick_Collect is still
		// clicked on the menu itself, so the handler's own refusal is what gets tested.
		Assert.False(Active("Battle/CmdMenu/BtnCollectTex"));
		Do("click Battle/CmdMenu OnClick_Collect");
		Do("click Battle/CmdPopup/RootYesNoButton OnClick_Yes");
		Assert.Equal(Player.Find("Battle/MapRoot/Level(Clone)/yongsan").GetComponent<Component_Map>().SchoolName + " is not your branch.", Text("Battle/CommonPopup/MsgLabel"));
		Do("click Battle/CommonPopup/OkRoot OnClick_Btn1");

		// a branch (as if taken in a battle): its gold is
		Component_Map jongno = Player.Find("Battle/MapRoot/Level(Clone)/jongno").GetComponent<Component_Map>();
		// Setting ParentSchoolId to the player's school is all it takes here to make the district
		// a branch.
		jongno.School.ParentSchoolId = battle.PlayerSchoolId;
		int gold = battle.MyMap.Gold;
		int branchGold = jongno.Gold;
		Do("click Battle/MapRoot/Level(Clone)/jongno OnClick");
		Do("click Battle/CmdMenu/BtnCollectTex OnClick_Collect");
		// A slider of 0.5 takes half of the branch's gold by integer division, so 1,000,001 gold
		// gives 500,000.
		Do("set Battle/CmdPopup/RootGold/SliderGold 0.5");
		Do("click Battle/CmdPopup/RootYesNoButton OnClick_Yes");
		Assert.Equal(string.Format("Apgujeong Girls' High collected {0:#,##0} gold from {1}.", branchGold / 2, jongno.SchoolName), Message());
		Assert.Equal(gold + branchGold / 2, battle.MyMap.Gold);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AiSchoolAsksForAnAllianceAndThePlayerAnswers(bool accept)
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		string player = battle.MyMap.SchoolName;
		// the strongest school is the one the AI schools want beside them
		TableData_Option gym = TableManager.GetGameData("boxing_gym") as TableData_Option;
		for (int i = 0; i < 20; i++)
		{
			battle.MyMap.School.OptionList.Add(gym);
		}
		Func<bool> asked = () => Active("Battle/SelectedMapStateUI/AllyWnd");
		// Runs at most 11 turns. When a popup is open, its Ok is clicked instead of Next, until
		// the alliance window shows.
		for (int turn = 0; turn < 11 && !asked(); turn++)
		{
			Do(Active("Battle/CommonPopup") ? "click Battle/CommonPopup/OkRoot OnClick_Btn1" : "click Battle/CmdMenu/BtnNextTurn OnClick_Next");
			RunTurn(battle);
		}
		// The asking school is the map the battle has current when the window opens.
		Component_Map asker = battle.CurMap;
		Assert.Equal(asker.SchoolName + " of " + asker.GuName + " asks for an alliance.", Text("Battle/SelectedMapStateUI/AllyWnd/AllyMsg"));

		Do("click Battle/SelectedMapStateUI/AllyWnd " + (accept ? "OnClick_Yes" : "OnClick_No"));
		Assert.Equal(accept ? asker.SchoolName + " and " + player + " formed an alliance." : player + " turned down an alliance with " + asker.SchoolName + ".", Message());
		// Accepting adds each school to the other's alliance list, and refusing adds neither.
		Assert.Equal(accept, battle.MyMap.School.AllianceIdList.Contains(asker.SchoolId));
		Assert.Equal(accept, asker.School.AllianceIdList.Contains(battle.PlayerSchoolId));
	}

	// the rank GameProcess records for the leaderboard
	static Data_Rank Rank()
	{
		// GetField gives null if the field is renamed, so this helper depends on the private field
		// being called rank.
		return (Data_Rank)typeof(GameProcess).GetField("rank", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameProcess.Instance);
	}

	[Fact]
	public void HoldingEveryDistrictWinsTypesTheEndingAndGoesToTheCredits()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		// every district but Jongno-gu already follows the player's school
		foreach (Component_Map map in battle.MapList)
		{
			// Every district except Jongno-gu gets the player's school as its parent, so one win
			// there leaves every district held.
			if (map.Gu.Id != TableManager.GetGameData("jongno").Id)
			{
				map.School.ParentSchoolId = battle.PlayerSchoolId;
			}
		}
		// the player's school sees each of them as its branch, and each sees the school as its main
		Component_Map branch = battle.MapList.Find(m => m != battle.MyMap && m.School.ParentSchoolId == battle.PlayerSchoolId);
		Assert.Equal(FriendlyType.MyChild, battle.MyMap.GetFriendly(branch));
		Assert.Equal(FriendlyType.Sub, branch.GetFriendly(battle.MyMap));
		// Set to week 30, the recorded Record after the win is 31.
		battle.Week = 30;
		Do("click Battle/MapRoot/Level(Clone)/jongno OnClick");
		string target = battle.MapList.Find(m => m.Gu.Id == TableManager.GetGameData("jongno").Id).SchoolName;
		Do("click Battle/CmdMenu/BtnAttack OnClick_Attack");
		// The capture must be among RunTurn's messages, and by the time it returns the scene is
		// EndingScene.
		Assert.Contains("Apgujeong Girls' High took " + target + "!", RunTurn(battle));

		Assert.Equal("EndingScene", Scene());
		Assert.True(Rank().IsClear);
		Assert.Equal(31, Rank().Record);
		Assert.Equal("Apgujeong Girls' High", Rank().ForceName);
		Assert.True(Active("Ending/WinRoot") && !Active("Ending/LoseRoot"));
		string full = TableManager.GetString("STR_CLEAR_MSG");
		Do("wait 1");
		// One second in, only the first 20 characters of the win text have been typed out.
		Assert.Equal(full.Substring(0, 20), Text("Ending/WinRoot/MsgLabel"));
		// the buttons come only when the text is typed
		Do("click Ending OnClick_Exit");
		// Exit is ignored while the text is still typing, so the scene stays the same.
		Assert.Equal("EndingScene", Scene());
		Do("wait 10");
		Assert.Equal(full, Text("Ending/WinRoot/MsgLabel"));
		Do("click Ending OnClick_Exit");
		Assert.Equal("CreditScene", Scene());
		// Leaving for the credits clears the recorded rank.
		Assert.Null(Rank());
	}

	[Fact]
	public void LosingTheOwnSchoolEndsInTheLobby()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		// From week 20, the next turn ends with another school taking the player's, and the Record
		// is 21.
		battle.Week = 20;
		Do("click Battle/CmdMenu/BtnNextTurn OnClick_Next");
		List<string> messages = RunTurn(battle);

		Assert.Equal("EndingScene", Scene());
		Assert.False(Rank().IsClear);
		Assert.Equal(21, Rank().Record);
		Assert.True(Active("Ending/LoseRoot") && !Active("Ending/WinRoot"));
		Assert.Equal("Game Over", Text("Ending/LoseRoot/TitleLabel"));
		Do("wait 10");
		// The taker is found through the ParentSchoolId the player's school holds after the loss.
		Component_Map taker = battle.MapList.Find(m => m.SchoolId == battle.MyMap.School.ParentSchoolId);
		Assert.Equal(taker.SchoolName + " took Apgujeong Girls' High!", messages[messages.Count - 1]);
		// The fail text is STR_FAIL_MSG with the taker's district name first and its school name
		// second.
		Assert.Equal(string.Format(TableManager.GetString("STR_FAIL_MSG"), taker.GuName, taker.SchoolName), Text("Ending/LoseRoot/MsgLabel"));
		Do("click Ending OnClick_Exit");
		Assert.Equal("LobbyScene", Scene());
	}

	[Fact]
	public void ReviewPromptOpensTheStoreAndRewardsOnReturn()
	{
		NewRun();
		LayoutManager_UI_Battle battle = Play();
		// The turn from week 10 ends with the review prompt.
		battle.Week = 10;
		Do("click Battle/CmdMenu/BtnNextTurn OnClick_Next");
		RunTurn(battle);
		Assert.Equal("Write a review and get 1,000,000 gold!", Text("Battle/CommonPopup/MsgLabel"));
		int gold = battle.MyMap.Gold;

		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured only for this click and restored in finally, so a failing
		// click cannot leave later tests writing into this StringWriter.
		Console.SetOut(output);
		try
		{
			Do("click Battle/CommonPopup/YesRoot OnClick_Btn1");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("[OpenURL] market://details?id=com.fennotra.kks", output.ToString());
		// REVIEW is 2 once the store is opened and 1 after the reward, and the gold does not
		// change until focus returns.
		Assert.Equal(2, PlayerPrefs.GetInt("REVIEW"));
		Assert.Equal(gold, battle.MyMap.Gold);

		// back in the game: the reward, once
		Do("focus false");
		Do("focus true");
		Assert.Equal(gold + 1000000, battle.MyMap.Gold);
		Assert.Equal((gold + 1000000).ToString("#,##0"), Text("Battle/PlayerStateUI/Gold"));
		Assert.Equal(1, PlayerPrefs.GetInt("REVIEW"));
		Do("focus true");
		Assert.Equal(gold + 1000000, battle.MyMap.Gold);
	}
}
