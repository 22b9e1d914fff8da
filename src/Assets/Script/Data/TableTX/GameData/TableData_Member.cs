/*
 * Turns one member row, given as a dictionary, into a read-only record; the base constructor
 * receives the same dictionary first. Each column is optional, and a missing key leaves the field
 * at its default: 0, the enum's zero value, a null string or an empty list. Enum columns are
 * parsed by name with case ignored, so a name that matches no member makes Enum.Parse throw.
 * JOIN_COND becomes a list of JoinCond entries, each built from its own nested dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID NAME STR DESC GRADE POWER WISDOM CHARM PROPENSITY TYPE CGRADE SEX SPAWN_WEEK DESPAWN_WEEK SPAWN_REGION SPAWN_FORCE JOIN_COND 형식의 데이터를 갖는다
/// </summary>
public class TableData_Member : TableData
{
	/// <summary>
	/// 입단 조건 (TYPE VALUE)
	/// </summary>
	public class JoinCond
	{
		public readonly TableEnum.JoinCondType Type;
		public readonly int Value;
		/// <summary>
		/// A missing TYPE leaves Type at 0, which is JoinCondType.None. A missing VALUE leaves
		/// Value at 0.
		/// </summary>
		public JoinCond(IDictionary dict)
		{
			if(dict.Contains("TYPE")) {
				Type = (TableEnum.JoinCondType)Enum.Parse(typeof(TableEnum.JoinCondType), Convert.ToString(dict["TYPE"]), true);
			}
			if(dict.Contains("VALUE")) {
				Value = Convert.ToInt32(dict["VALUE"]);
			}
		}
	}

	public readonly int Grade;		//학년
	public readonly int Power;		//힘
	public readonly int Wisdom;		//지력
	public readonly int Charm;		//매력
	public readonly int Propensity;	//성향
	public readonly TableEnum.MemberType Type;
	public readonly int CGrade;		//등급
	public readonly TableEnum.SexType Sex;
	public readonly int SpawnWeek;		//등장 주
	public readonly int DespawnWeek;	//퇴장 주
	public readonly string SpawnRegion;	//등장 구역 NAME
	public readonly string SpawnForce;	//등장 학교 NAME
	/// <summary>
	/// This is created at declaration, so it stays an empty list rather than null when JOIN_COND is
	/// absent. Only the reference is readonly; the list itself can still change.
	/// </summary>
	public readonly List<JoinCond> JoinCondList = new List<JoinCond>();
	public TableData_Member(IDictionary dict) : base(dict)
	{
		if(dict.Contains("GRADE")) {
			Grade = Convert.ToInt32(dict["GRADE"]);
		}
		if(dict.Contains("POWER")) {
			Power = Convert.ToInt32(dict["POWER"]);
		}
		if(dict.Contains("WISDOM")) {
			Wisdom = Convert.ToInt32(dict["WISDOM"]);
		}
		if(dict.Contains("CHARM")) {
			Charm = Convert.ToInt32(dict["CHARM"]);
		}
		if(dict.Contains("PROPENSITY")) {
			Propensity = Convert.ToInt32(dict["PROPENSITY"]);
		}
		// If TYPE is absent, Type stays MemberType.Power (0). If SEX is absent, Sex stays 0, which
		// is Both and also None.
		if(dict.Contains("TYPE")) {
			Type = (TableEnum.MemberType)Enum.Parse(typeof(TableEnum.MemberType), Convert.ToString(dict["TYPE"]), true);
		}
		if(dict.Contains("CGRADE")) {
			CGrade = Convert.ToInt32(dict["CGRADE"]);
		}
		if(dict.Contains("SEX")) {
			Sex = (TableEnum.SexType)Enum.Parse(typeof(TableEnum.SexType), Convert.ToString(dict["SEX"]), true);
		}
		if(dict.Contains("SPAWN_WEEK")) {
			SpawnWeek = Convert.ToInt32(dict["SPAWN_WEEK"]);
		}
		if(dict.Contains("DESPAWN_WEEK")) {
			DespawnWeek = Convert.ToInt32(dict["DESPAWN_WEEK"]);
		}
		if(dict.Contains("SPAWN_REGION")) {
			SpawnRegion = Convert.ToString(dict["SPAWN_REGION"]);
		}
		if(dict.Contains("SPAWN_FORCE")) {
			SpawnForce = Convert.ToString(dict["SPAWN_FORCE"]);
		}
		if(dict.Contains("JOIN_COND")) {
			// If JOIN_COND is not an IList, the as cast yields null and foreach throws. An element
			// that is not an IDictionary throws on the cast. Entries keep the row's order.
			foreach(IDictionary cond in dict["JOIN_COND"] as IList) {
				JoinCondList.Add(new JoinCond(cond));
			}
		}
	}
}
