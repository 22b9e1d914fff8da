/*
 * Holds one student's state: identity, school, post, grade, and three stats that grow through
 * experience. Each stat reads as its base value plus one point per 100 experience, capped at 100,
 * while the experience properties expose only the remainder toward the next point. It is built
 * from a save dictionary, where grade is derived from the current week, or from a TableData_Member
 * row; GetHash writes raw base and raw experience so a reload gives the same figures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Data_Member
{ 
	public int Id;
	public string Name;
	/// <summary>
	/// Only this class can change Grade, through the constructors and AddGrade.
	/// </summary>
	public int Grade
    {
        get;
        private set;
    }
	public string SchoolName;
	public GameEnum.PositionType Position;

	public int Wisdom
	{
		get {
			// Example: base 40 with 250 experience reads as 42; 100 experience reads as base plus
			// 1.
			return Mathf.Min(100 , wisdom + wisdomExp / 100);
		}
		set {
			wisdom = value;
		}
	}

	public int Power
	{
		get {
			return Mathf.Min(100 , power + powerExp / 100);
		}
		set {
			power = value;
		}
	}

	public int Charm
	{
		get {
			return Mathf.Min(100 , charm + charmExp / 100);
		}
		set {
			charm = value;
		}
	}

	public int PowerExp
	{
		get {
			// Returns only the part below the next point: 250 experience gives 50.
			return powerExp % 100;
		}
	}

	public int WisdomExp
	{
		get {
			return wisdomExp % 100;
		}
	}

	public int CharmExp
	{
		get {
			return charmExp % 100;
		}
	}

	public readonly int Propensity;
	public TableEnum.SexType Sex;
	public TableEnum.MemberType Type;

	public readonly int CGrade;
	public readonly int DespawnWeek;
	public readonly string SpawnRegion;

	public List<TableData_Member.JoinCond> JoinCondList;


	private int wisdom;
	private int power;
	private int charm;

	private int powerExp;
	private int wisdomExp;
	private int charmExp;

	public Data_Member(IDictionary dict, Data_Play _playData)
	{
		Id = System.Convert.ToInt32(dict["ID"]);
		Name = System.Convert.ToString(dict["NAME"]);
		SchoolName = System.Convert.ToString(dict["SCHOOL"]);
		Position = (GameEnum.PositionType)System.Convert.ToInt32(dict["POSITION"]);

		// The setters store these as base values; the experience fields are set directly so no
		// conversion happens.
		Power = System.Convert.ToInt32(dict["POWER"]);
		Wisdom = System.Convert.ToInt32(dict["WISDOM"]);
		Charm = System.Convert.ToInt32(dict["CHARM"]);
		powerExp = System.Convert.ToInt32(dict["EXP_POWER"]);
		wisdomExp = System.Convert.ToInt32(dict["EXP_WISDOM"]);
		charmExp = System.Convert.ToInt32(dict["EXP_CHARM"]);
		
		if(dict.Contains("SEX"))
		{
			Sex = (TableEnum.SexType)System.Convert.ToInt32(dict["SEX"]);
		}
		else
		{
			Sex = TableEnum.SexType.Male;
		}

		if(dict.Contains("TYPE"))
		{
			Type = (TableEnum.MemberType)System.Convert.ToInt32(dict["TYPE"]);
		}
		else
		{
			Type = TableEnum.MemberType.Power;
		}

		// Grade is not saved; it is recomputed from the table row and the current week on each
		// load.
		TableData_Member tableMember = TableManager.GetGameData( Id ) as TableData_Member;

		if(tableMember != null)
		{
			Propensity = tableMember.Propensity;

			// Integer division steps grade every 48 weeks. Example: table grade 1, week 100, spawn
			// week 1 gives 1 + 2 - 0 = 3.
			Grade = tableMember.Grade + _playData.Week / 48 - (tableMember.SpawnWeek - 1) / 48;

			if(Grade < 1)
			{
				Debug.LogError( string.Format("[Error] 학년 설정 오류: {0} / 현재 {1}주 / 스폰 {2}주", Name, _playData.Week + 1, tableMember.SpawnWeek) );
				Grade = 1 ;
			}
			
			CGrade = tableMember.CGrade;
			DespawnWeek = tableMember.DespawnWeek;
			SpawnRegion = tableMember.SpawnRegion;
			
			JoinCondList = new List<TableData_Member.JoinCond>(tableMember.JoinCondList);
		}
		else
		{
			// With no table row the defaults are used and Grade keeps its default of 0, since the
			// clamp above is skipped.
			Propensity = 50;
			CGrade = 1;
			DespawnWeek = 0;
			SpawnRegion = string.Empty;
			
			JoinCondList = new List<TableData_Member.JoinCond>();
		}
	}

	/// <summary>
	/// Builds a fresh student from a table row with no experience and no school name; the argument
	/// must be a TableData_Member.
	/// </summary>
	public Data_Member(TableData data)
	{
		TableData_Member tableMember = data as TableData_Member;
		
		Id = tableMember.Id;
		Name = TableManager.GetString(tableMember.Str);
		SchoolName = string.Empty;
		Grade = tableMember.Grade;
		Wisdom = tableMember.Wisdom;
		Power = tableMember.Power;
		Charm = tableMember.Charm;
		Propensity = tableMember.Propensity;
		Type = tableMember.Type;

		CGrade = tableMember.CGrade;
		Sex = tableMember.Sex;
		
		DespawnWeek = tableMember.DespawnWeek;
		SpawnRegion = tableMember.SpawnRegion;
		
		JoinCondList = new List<TableData_Member.JoinCond>(tableMember.JoinCondList);
	}

	/// <summary>
	/// A null or non-member row leaves only Id 0 and an empty Name set.
	/// </summary>
	public Data_Member(TableData data, Data_Play _playData)
	{
		TableData_Member tableMember = data as TableData_Member;

        if (tableMember == null)
        {
            Id = 0;
            Name = string.Empty;
        }
        else
        {
            Id = tableMember.Id;
            Name = TableManager.GetString(tableMember.Str);
            SchoolName = string.Empty;
            Grade = tableMember.Grade;
            Wisdom = tableMember.Wisdom;
            Power = tableMember.Power;
            Charm = tableMember.Charm;
            Propensity = tableMember.Propensity;
            Type = tableMember.Type;

            CGrade = tableMember.CGrade;
            Sex = tableMember.Sex;
            
            DespawnWeek = tableMember.DespawnWeek;
            SpawnRegion = tableMember.SpawnRegion;
            
            JoinCondList = new List<TableData_Member.JoinCond>(tableMember.JoinCondList);
        }
	}

	public Dictionary<string, object> GetHash()
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		result.Add("ID", Id);
		result.Add("NAME", Name);
		result.Add("SCHOOL", SchoolName);
		result.Add("POSITION", (int)Position);
		
		// The raw base and full experience are written, not the capped stat getters, so the
		// dictionary constructor restores the same state.
		result.Add("POWER", power);
		result.Add("WISDOM", wisdom);
		result.Add("CHARM", charm);
		result.Add("EXP_POWER", powerExp);
		result.Add("EXP_WISDOM", wisdomExp);
		result.Add("EXP_CHARM", charmExp);

		result.Add("SEX", (int)Sex);
		result.Add("TYPE", (int)Type);	// 계열

		return result;
	}

	public void AddGrade()
    {
        Grade++;
	}

	public void AddPowerExp(int value)
	{
		// Experience has no upper limit here; the stat getter applies the cap of 100.
		powerExp += value;
	}
	
	public void AddWisdomExp(int value)
	{
		wisdomExp += value;
	}
	
	public void AddCharmExp(int value)
	{
		charmExp += value;
	}
}
