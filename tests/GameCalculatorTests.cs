/*
 * Tests GameCalculator's rules against the shipped tables loaded by TableManager. Rules on a
 * single school use a Data_Force built from a table row by School. Rules that compare districts
 * need Component_Map objects, so Battle writes a new game to save slot 1 and builds the battle
 * scene on it. Balance, and School through it, load the tables on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsavan.Table;
using Xunit;

// The game's rules (GameCalculator) through the real TableManager and the shipped tables.
public class GameCalculatorTests
{
	static ConfigData_Balance Balance()
	{
		// The load is asserted so that missing or broken tables fail here, not inside a rule.
		Assert.True(TableManager.Load(1));
		return TableManager.GetConfigBalance();
	}

	// a school as the creation screen makes it: its leader and officers from the table
	static Data_Force School(int id)
	{
		Balance();
		return new Data_Force(TableManager.GetGameData(id) as TableData_Force);
	}

	static TableData_Option Option(TableEnum.OptionType type)
	{
		// Returns the first option of that type in list order, or null when no option has it.
		return TableManager.GetOptionList().Find(x => x.Type == type);
	}

	[Fact]
	public void ManaCostOfEachCommandComesFromTheBalanceRow()
	{
		ConfigData_Balance b = Balance();
		Assert.Equal("ver_1", b.Name);
		Assert.Equal(b.ManaAttack, GameCalculator.GetNeedMana(GameEnum.CommandType.ATTACK));
		Assert.Equal(b.ManaAlly, GameCalculator.GetNeedMana(GameEnum.CommandType.ALLY));
		Assert.Equal(b.ManaBreak, GameCalculator.GetNeedMana(GameEnum.CommandType.BREAK));
		Assert.Equal(b.ManaHr, GameCalculator.GetNeedMana(GameEnum.CommandType.APPOINT));
		// Appointing and dismissing share the ManaHr cost, and WIN costs nothing.
		Assert.Equal(b.ManaHr, GameCalculator.GetNeedMana(GameEnum.CommandType.DISMISS));
		Assert.Equal(b.ManaAdm, GameCalculator.GetNeedMana(GameEnum.CommandType.ADD_OPTION));
		Assert.Equal(b.ManaFind, GameCalculator.GetNeedMana(GameEnum.CommandType.FIND));
		Assert.Equal(b.ManaTrain, GameCalculator.GetNeedMana(GameEnum.CommandType.TRAIN));
		Assert.Equal(b.ManaGiveGold, GameCalculator.GetNeedMana(GameEnum.CommandType.SUPPORT));
		Assert.Equal(b.ManaCollectTexes, GameCalculator.GetNeedMana(GameEnum.CommandType.COLLECTE));
		Assert.Equal(b.ManaProtest, GameCalculator.GetNeedMana(GameEnum.CommandType.PROTEST));
		Assert.Equal(0, GameCalculator.GetNeedMana(GameEnum.CommandType.WIN));
	}

	[Theory]
	[InlineData(0, 1, 1, 1)]
	[InlineData(47, 1, 12, 4)]
	[InlineData(48, 2, 1, 1)]
	public void WeekGivesTheDate(int week, int year, int month, int day)
	{
		// The rows fit 4 weeks a month and 12 months a year. For example, 47 = 11×4 + 3 gives year
		// 1, month 12, week 4, and 48 starts year 2.
		Assert.Equal(year, GameCalculator.GetYear(week));
		Assert.Equal(month, GameCalculator.GetMonth(week));
		Assert.Equal(day, GameCalculator.GetDay(week));
	}

	[Fact]
	public void SupportSliderPairRoundTrips()
	{
		Data_Force school = School(20001);
		int withoutBongsa = GameCalculator.GetLoyaltyToGold(school, 1);
		// a bongsa changes the gold a point costs
		school.Sundo.Position = GameEnum.PositionType.Bongsa;
		Assert.NotEqual(withoutBongsa, GameCalculator.GetLoyaltyToGold(school, 1));
		for (int points = 1; points <= 100; points++)
		{
			int gold = GameCalculator.GetLoyaltyToGold(school, points);
			// For each point count, the gold converts back to the same points, and one gold less
			// gives one point less, so the gold is the least that buys them.
			Assert.Equal(points, GameCalculator.GetReducingProtest(school, gold));
			Assert.Equal(points - 1, GameCalculator.GetReducingProtest(school, gold - 1));
		}
	}

	[Fact]
	public void StudentJoinsOnItsConditionWhateverTheMemberCap()
	{
		Data_Force school = School(20001);
		TableData_Member wisdomStudent = TableManager.GetAllStudentData().Find(x => x.JoinCondList.Count > 0 && x.JoinCondList[0].Type == TableEnum.JoinCondType.Wisdom);
		Data_Member student = new Data_Member(wisdomStudent);
		// One below the condition's Value fails and the Value itself passes, so the bound is
		// inclusive.
		school.Leader.Wisdom = wisdomStudent.JoinCondList[0].Value - 1;
		Assert.False(GameCalculator.CanAddMember(student, school));
		school.Leader.Wisdom = wisdomStudent.JoinCondList[0].Value;
		Assert.True(GameCalculator.CanAddMember(student, school));

		TableData_Member cafeteriaStudent = TableManager.GetAllStudentData().Find(x => x.JoinCondList.Count > 0 && x.JoinCondList[0].Type == TableEnum.JoinCondType.Cafeteria);
		Assert.False(GameCalculator.CanAddMember(new Data_Member(cafeteriaStudent), school));
		// In the shipped tables, the first Structure-category option meets the cafeteria
		// condition.
		school.OptionList.Add(TableManager.GetOptionList().Find(x => x.Category == TableEnum.OptionCategory.Structure));
		Assert.True(GameCalculator.CanAddMember(new Data_Member(cafeteriaStudent), school));

		// the cap is the callers' own check: a full council still meets the conditions
		while (school.CurMemberNum < GameCalculator.GetMemCapacity(school))
		{
			// The council is filled up to GetMemCapacity with members made from the same student
			// row.
			school.MemberList.Add(new Data_Member(wisdomStudent));
		}
		Assert.True(GameCalculator.CanAddMember(student, school));
	}

	[Fact]
	public void SalaryAndStudentGrowthFollowTheSchoolsOptions()
	{
		Data_Force school = School(20001);
		int salary = GameCalculator.GetMonthlyGold(school);
		school.OptionList.Add(Option(TableEnum.OptionType.ADD_GOLD));
		Assert.True(GameCalculator.GetMonthlyGold(school) > salary);

		Assert.True(GameCalculator.GetAddedStudentNum(school) > 0);
		// At the maximum, no students are added. A CAPACITY option then allows growth of between 1
		// and its R1.
		school.CurStudentNum = school.MaxStudentNum;
		Assert.Equal(0, GameCalculator.GetAddedStudentNum(school));
		TableData_Option room = Option(TableEnum.OptionType.CAPACITY);
		school.OptionList.Add(room);
		int added = GameCalculator.GetAddedStudentNum(school);
		Assert.InRange(added, 1, room.R1);
	}

	// a new game in district 10001 as the creation screen saves it, and the battle scene on it
	static LayoutManager_UI_Battle Battle()
	{
		// The save and SaveSlot are written before BuildBattle, which builds the scene directly
		// without LoadScene.
		PlayerLoop.Reset();
		Data_Force school = School(20001);
		Data_Region region = new Data_Region(TableManager.GetGameData(10001));
		region.SchoolId = school.Id;
		// District 10001 gets the school's id before the play data is saved to slot 1.
		new Data_Play(1, region, school).Save(1);
		PlayerPrefs.SetInt("SaveSlot", 1);

		GameObject root = Scenes.BuildBattle();
		// The loop runs for 3f before the maps are read, and five maps must exist by then.
		PlayerLoop.Run(3f);
		LayoutManager_UI_Battle manager = root.GetComponent<LayoutManager_UI_Battle>();
		Assert.Equal(5, manager.MapList.Count);
		return manager;
	}

	[Fact]
	public void StrongerAttackerWinsAndSidesLinkedToTheTargetCount()
	{
		LayoutManager_UI_Battle manager = Battle();
		Component_Map a = manager.MyMap;
		// b is linked to a, and c is a map linked to b other than a.
		Component_Map b = a.LinkedMapList[0];
		Component_Map c = b.LinkedMapList.Find(x => x != a);

		// Forty attack options win. After they are cleared, forty defence options on b make the
		// same attack lose.
		for (int i = 0; i < 40; i++)
		{
			a.School.OptionList.Add(Option(TableEnum.OptionType.ADD_ATTACK_POINT));
		}
		Assert.True(GameCalculator.IsWin(a, b));
		a.School.OptionList.Clear();
		for (int i = 0; i < 40; i++)
		{
			b.School.OptionList.Add(Option(TableEnum.OptionType.ADD_DEFENCE_POINT));
		}
		Assert.False(GameCalculator.IsWin(a, b));

		// c, beside the target, stands with the attacker as its ally, then with the target
		Assert.Equal(GameCalculator.GetAp(a), GameCalculator.GetAtkPoint(a, b));
		a.School.AllianceIdList.Add(c.SchoolId);
		// As a's ally beside the target, c adds its AP to a's attack on b.
		Assert.Equal(GameCalculator.GetAp(a) + GameCalculator.GetAp(c), GameCalculator.GetAtkPoint(a, b));
		a.School.AllianceIdList.Clear();
		c.School.ParentSchoolId = b.SchoolId;
		// As b's child, c adds its DP to b's defence.
		Assert.Equal(GameCalculator.GetDp(b) + GameCalculator.GetDp(c), GameCalculator.GetDefPoint(a, b));
	}

	[Fact]
	public void ChargedOptionPriceEqualsTheShownOne()
	{
		LayoutManager_UI_Battle manager = Battle();
		Component_Map map = manager.MyMap;
		// The school must have a Chongmu, and with it the charged price comes out below the table
		// price.
		Assert.NotNull(map.School.Chongmu);
		// Gold is set far above any price so that AddOption is not refused for lack of gold.
		map.School.Gold = 100000000;
		TableData_Option option = Option(TableEnum.OptionType.ADD_GOLD);

		Component_UI_Item_Option item = new GameObject("option").AddComponent<Component_UI_Item_Option>();
		Inspector.Fill(item);
		item.Init(null, option);
		// The shown price is computed for the same map that AddOption then charges.
		item.UpdateInfo(map);

		int gold = map.Gold;
		Assert.True(map.AddOption(option));
		int charged = gold - map.Gold;
		Assert.True(charged < option.Price);
		// The charged amount is formatted the way the label is, so any difference between the
		// shown and charged price fails the test.
		Assert.Equal(item.PriceLabel.text, string.Format("{0:###,###,##0}", charged));
	}
}
