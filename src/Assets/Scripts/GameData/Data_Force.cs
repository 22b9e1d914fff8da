/*
 * Holds the live state of one school faction: identity, gold, mana, protest, option and mission
 * records, and the members holding posts. It is built from a saved dictionary, whose keys GetHash
 * writes back out, or from a TableData_Force row, in which case members are new Data_Member
 * objects or students fetched from the play data. Post holders are not stored in fields; they are
 * found on demand in MemberList by their Position, so bonus properties always read whoever holds
 * each post now. Gold and Protest pass through clamping properties, and the Added* properties
 * merge option rows, the school type row and member effects into capped bonuses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Data_Force
{ 
	/// <summary>
	/// Readonly, so the id is fixed by whichever constructor runs and cannot change afterwards.
	/// </summary>
	public readonly int Id;
	public string Name;
	public string IconName;
	public TableEnum.SchoolType Type;
	public TableEnum.SexType Sex;
	public string Region;

	/// <summary>
	/// LeaderId is the saved or table id, while Leader is the resolved object; the dictionary
	/// constructor fills only LeaderId and leaves Leader null.
	/// </summary>
	public int LeaderId;
	/// <summary>
	/// Id lists read from save data. GetHash rebuilds MemberIdList and NotMemberIdList from
	/// MemberList and NotMemberList, so they match the object lists only right after a load or a
	/// save.
	/// </summary>
	public List<int> MemberIdList;
	public List<int> NotMemberIdList;

	public Data_Member Leader;
    public List<Data_Member> MemberList;
	public List<Data_Member> NotMemberList;

	public bool IsPlayer;
	/// <summary>
	/// Equal to Id when the school is its own parent; Loyalty treats that case as fully loyal.
	/// </summary>
	public int ParentSchoolId;
	public List<int> AllianceIdList;

	public List<TableData_Option> OptionList;
	public List<TableData_Mission> CompletedMissionList;
	public List<TableData_Mission> RewardMissionList;

	/// <summary>
	/// Every constructor creates this list empty and nothing in this class adds to it.
	/// </summary>
	public List<Data_Force> LinkedSchoolList;

	public int CurStudentNum;
	
	/// <summary>
	/// Backing field for Gold; assign through Gold so the upper cap is applied.
	/// </summary>
	private int gold;
	public int Mana;

	public int AttackPower;
	public int DefencePower;

	/// <summary>
	/// Backing field for Protest; assign through Protest so the value stays within 0 to 100.
	/// </summary>
	private int protest;

	public int SupportNum;
	public int CollectNum;
	public int TrainingNum;

	private Data_Play playData;

	/// <summary>
	/// Restores a school from a save dictionary. Only the id lists are filled here; Leader,
	/// MemberList and NotMemberList stay empty.
	/// </summary>
	public Data_Force(IDictionary dict, Data_Play _playData)
	{
		playData = _playData;

		MemberIdList = new List<int>();
		MemberList = new List<Data_Member>();
		NotMemberIdList = new List<int>();
		NotMemberList = new List<Data_Member>();
		OptionList = new List<TableData_Option>();
		CompletedMissionList = new List<TableData_Mission>();
		RewardMissionList = new List<TableData_Mission>();
		AllianceIdList = new List<int>();

		LinkedSchoolList = new List<Data_Force>();

		// These six keys are read without a Contains check, so the dictionary must hold all of
		// them.
		Id          = System.Convert.ToInt32(dict["ID"]);
		Name        = System.Convert.ToString(dict["NAME"]);
		Type        = (TableEnum.SchoolType)System.Convert.ToInt32(dict["TYPE"]);
		Sex         = (TableEnum.SexType)System.Convert.ToInt32(dict["SEX"]);
		IconName    = System.Convert.ToString( dict["ICON"] );
		Region      = System.Convert.ToString(dict["REGION"]);

		TableData_Force tableForce = TableManager.GetGameData(Id) as TableData_Force;
		
		if(dict.Contains("IS_PLAYER"))
		{
			IsPlayer = System.Convert.ToBoolean(dict["IS_PLAYER"]);
		}
		else
		{
			IsPlayer = false;
		}
		
		// A missing PARENT_SCHOOL_ID and a stored 0 both end as Id, which makes the school its own
		// parent.
		if(dict.Contains("PARENT_SCHOOL_ID"))
		{
			ParentSchoolId = System.Convert.ToInt32(dict["PARENT_SCHOOL_ID"]);
		}
		else
		{
			ParentSchoolId = Id;
		}
		
		if(ParentSchoolId == 0)
		{
			ParentSchoolId = Id;
		}
		
		if(dict.Contains("GOLD"))
		{
			// Set through the property so a stored value above 1899999999 is cut down to that cap.
			Gold = System.Convert.ToInt32(dict["GOLD"]);
		}

		if(dict.Contains("MANA"))
		{
			Mana = System.Convert.ToInt32(dict["MANA"]);
		}
		else
		{
			// With no saved MANA the school starts at the value GameCalculator.GetMaxMana returns
			// for a null argument.
			Mana = GameCalculator.GetMaxMana(null);
		}
		
		if(dict.Contains("STUDENT_NUM"))
		{
			CurStudentNum = System.Convert.ToInt32(dict["STUDENT_NUM"]);
		}

		if(dict.Contains("SUPPORT_NUM"))
		{
			SupportNum = System.Convert.ToInt32(dict["SUPPORT_NUM"]);
		}

		if(dict.Contains("COLLECT_NUM"))
		{
			CollectNum = System.Convert.ToInt32(dict["COLLECT_NUM"]);
		}

		if(dict.Contains("TRAINING_NUM"))
		{
			TrainingNum = System.Convert.ToInt32(dict["TRAINING_NUM"]);
		}
			
		LeaderId = System.Convert.ToInt32(dict["LEADER_ID"]);

		// The cast yields null for a missing or non-list entry, so the loop is skipped and the
		// list stays empty; ids of 0 or less are dropped.
		IList li = dict["MEMBER_ID_LIST"] as IList;

		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);

				if (n > 0)
				{
					MemberIdList.Add(n);
				}
			}
		}

		li = dict["NOT_MEMBER_ID_LIST"] as IList;
		
		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);
				
				if (n > 0)
				{
					NotMemberIdList.Add(n);
				}
			}
		}

		li = dict["ALLIANCE_ID_LIST"] as IList;

		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);

				if (n > 0)
				{
					AllianceIdList.Add(n);
				}
			}
		}

		li = dict["OPTION_ID_LIST"] as IList;

		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);

                // Ids that resolve to no table row, or to a row of another type, are skipped
                // through the as cast.
                TableData_Option option = TableManager.GetGameData(n) as TableData_Option;

				if (option != null)
				{
					OptionList.Add(option);
				}
			}
		}

		li = dict["MISSION_ID_LIST"] as IList;
		
		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);
				
                TableData_Mission mission = TableManager.GetGameData(n) as TableData_Mission;
				
				if (mission != null)
				{
					CompletedMissionList.Add(mission);
				}
			}
		}
		
		// This block must run after the completed missions are read, because a mission already in
		// CompletedMissionList is kept out of RewardMissionList.
		li = dict["REWARD_MISSION_ID_LIST"] as IList;
		
		if (li != null)
		{
			foreach (object obj in li)
			{
				int n = System.Convert.ToInt32(obj);
				
                TableData_Mission mission = TableManager.GetGameData(n) as TableData_Mission;
				
				if (mission != null && !CompletedMissionList.Contains(mission))
				{
					RewardMissionList.Add(mission);
				}
			}
		}

		// Default of 50 applied first, then replaced by the saved value when present, clamped to 0
		// to 100 by the setter.
		Protest = 50;

		if(dict.Contains("PROTEST"))
		{
			Protest = System.Convert.ToInt32(dict["PROTEST"]);
		}
	}
	
	/// <summary>
	/// Builds a school straight from its table row without play data, marked as the player's
	/// school. It fills only the Leader, Chongmu and Sundo posts, each as a fresh Data_Member; a
	/// post with no name or no matching table row stays vacant.
	/// </summary>
	public Data_Force(TableData_Force _data)
	{
		IsPlayer = true;
		MemberList = new List<Data_Member>();
		NotMemberList = new List<Data_Member>();
		OptionList = new List<TableData_Option>();
		CompletedMissionList = new List<TableData_Mission>();
		RewardMissionList = new List<TableData_Mission>();
		AllianceIdList = new List<int>();
		
		LinkedSchoolList = new List<Data_Force>();
		
		Id          = _data.Id;
		ParentSchoolId = Id;
		Name        = TableManager.GetString(_data.Str);
		IconName    = _data.IconName;
		Type        = _data.Type;
		Sex         = _data.Sex;
		Gold        = _data.Gold;
		Mana        = GameCalculator.GetMaxMana(null);
		Region      = _data.Position;
		CurStudentNum = _data.StudentNum;

		if (string.IsNullOrEmpty(_data.LeaderName))
		{
			Debug.LogWarning("[Data_School] 지정된 학생회장이 없음. ID:" + Id);
		}
		else
		{
			// The leader is looked up by name; if no row matches, LeaderId stays 0 and Leader
			// stays null without a warning.
			TableData_Member member = TableManager.GetGameData(_data.LeaderName) as TableData_Member;
			
			if( member != null)
			{
				LeaderId    = member.Id;
				Leader = new Data_Member(member);
				Leader.Position = GameEnum.PositionType.Leader;
                MemberList.Add(Leader);
			}
		}

		if (string.IsNullOrEmpty(_data.ChonmuName))
		{
			// 공석
		}
		else
		{
            TableData_Member member = TableManager.GetGameData(_data.ChonmuName) as TableData_Member;

			if( member != null)
			{
				Data_Member dataMember = new Data_Member(member);
				dataMember.Position = GameEnum.PositionType.Chongmu;

                MemberList.Add(dataMember);
			}
		}

		if (string.IsNullOrEmpty(_data.SundoName))
		{
			// 공석
		}
		else
		{
            TableData_Member member = TableManager.GetGameData(_data.SundoName) as TableData_Member;

			if( member != null)
			{
				Data_Member dataMember = new Data_Member(member);
				dataMember.Position = GameEnum.PositionType.Sundo;
				
                MemberList.Add(dataMember);
			}
		}

		Protest = 50;
	}

	/// <summary>
	/// Builds a school from its table row but takes each post holder from the play data's students,
	/// so Position is written onto the object GetStudentData returns. It fills five posts: Leader,
	/// Chongmu, Haksub, Sundo and Bongsa.
	/// </summary>
	public Data_Force(TableData_Force _data, Data_Play _playData)
	{
		playData = _playData;

		MemberList = new List<Data_Member>();
		NotMemberList = new List<Data_Member>();
		OptionList = new List<TableData_Option>();
		CompletedMissionList = new List<TableData_Mission>();
		RewardMissionList = new List<TableData_Mission>();
		AllianceIdList = new List<int>();
		
		LinkedSchoolList = new List<Data_Force>();

        // With a null row only Id and Name are set; the other fields keep their defaults, Protest
        // included, which is then 0 rather than 50.
        if (_data == null)
        {
            Id = 0;
            Name = string.Empty;
        }
        else
        {
            Id = _data.Id;
            ParentSchoolId = Id;
            Name = TableManager.GetString(_data.Str);
            IconName = _data.IconName;
            Type = _data.Type;
            Sex = _data.Sex;
            Gold = _data.Gold;
            Mana = GameCalculator.GetMaxMana(null);
            Region = _data.Position;
            CurStudentNum = _data.StudentNum;

            if (string.IsNullOrEmpty(_data.LeaderName))
            {
                Debug.LogWarning("[Data_School] 지정된 학생회장이 없음. ID:" + Id);
            }
            else
            {
                TableData_Member member = TableManager.GetGameData(_data.LeaderName) as TableData_Member;

                if (member != null)
                {
                    LeaderId = member.Id;
                    // A post stays empty when the table row exists but the play data returns no
                    // student for that id.
                    Leader = playData.GetStudentData(LeaderId);
                    
                    if(Leader != null)
                    {
                        Leader.Position = GameEnum.PositionType.Leader;
                        MemberList.Add(Leader);
                    }
                }
            }

            if (string.IsNullOrEmpty(_data.ChonmuName))
            {
                // 공석
            }
            else
            {
                TableData_Member member = TableManager.GetGameData(_data.ChonmuName) as TableData_Member;

                if (member != null)
                {
                    Data_Member dataMember = playData.GetStudentData(member.Id);
                    
                    if(dataMember != null)
                    {
                        dataMember.Position = GameEnum.PositionType.Chongmu;
                        MemberList.Add(dataMember);
                    }
                }
            }

            if (string.IsNullOrEmpty(_data.HaksubName))
            {
                // 공석
            }
            else
            {
                TableData_Member member = TableManager.GetGameData(_data.HaksubName) as TableData_Member;
                
                if (member != null)
                {
                    Data_Member dataMember = playData.GetStudentData(member.Id);
                    
                    if(dataMember != null)
                    {
                        dataMember.Position = GameEnum.PositionType.Haksub;
                        MemberList.Add(dataMember);
                    }
                }
            }

            if (string.IsNullOrEmpty(_data.SundoName))
            {
                // 공석
            }
            else
            {
                TableData_Member member = TableManager.GetGameData(_data.SundoName) as TableData_Member;

                if (member != null)
                {
                    Data_Member dataMember = playData.GetStudentData(member.Id);
                    
                    if(dataMember != null)
                    {
                        dataMember.Position = GameEnum.PositionType.Sundo;
                        MemberList.Add(dataMember);
                    }
                }
            }

            if (string.IsNullOrEmpty(_data.BongsaName))
            {
                // 공석
            }
            else
            {
                TableData_Member member = TableManager.GetGameData(_data.BongsaName) as TableData_Member;

                if (member != null)
                {
                    Data_Member dataMember = playData.GetStudentData(member.Id);
                    
                    if(dataMember != null)
                    {
                        dataMember.Position = GameEnum.PositionType.Bongsa;
                        MemberList.Add(dataMember);
                    }
                }
            }

            Protest = 50;
        }
	}

	/// <summary>
	/// Each of these four returns 0 when the post is vacant, as the matching property below gives
	/// null.
	/// </summary>
	public int ChongmuId
	{
		get {
			return Chongmu == null ? 0 : Chongmu.Id;
		}
	}

	public int HaksubId
	{
		get {
			return Haksub == null ? 0 : Haksub.Id;
		}
	}

	public int SundoId
	{
		get {
			return Sundo == null ? 0 : Sundo.Id;
		}
	}

	public int BongsaId
	{
		get {
			return Bongsa == null ? 0 : Bongsa.Id;
		}
	}

	/// <summary>
	/// List.Find returns the first member with this Position, or null; it scans MemberList on every
	/// read, so changing a member's Position moves the post at once.
	/// </summary>
	public Data_Member Chongmu
	{
		get {
            return MemberList.Find(x => x.Position == GameEnum.PositionType.Chongmu);
		}
	}

	public Data_Member Haksub
	{
		get {
            return MemberList.Find(x => x.Position == GameEnum.PositionType.Haksub);
		}
	}

	public Data_Member Sundo
	{
		get {
            return MemberList.Find(x => x.Position == GameEnum.PositionType.Sundo);
		}
	}

	public Data_Member Bongsa
	{
		get {
            return MemberList.Find(x => x.Position == GameEnum.PositionType.Bongsa);
		}
	}

    // 수용인원
	public int MaxStudentNum
	{
		// Delegates to GameCalculator.GetCapacity with this school; nothing here caches the
		// result.
		get {
			return GameCalculator.GetCapacity(this);
		}
	}

    // 모집인원
	public int MaxMemberNum
	{
		// Delegates to GameCalculator.GetMemCapacity with this school.
		get {
			return GameCalculator.GetMemCapacity(this);
		}
	}

    public int CurMemberNum
    {
        get {
            // Counts every entry in MemberList, the leader included when present.
            return MemberList.Count;
        }
    }

	public int Gold
	{
		get
		{
			return gold;
		}

		set
		{
			// Only an upper bound is applied; negative values pass through unchanged.
			gold = Mathf.Min(1899999999, value);
		}
	}

	public int Protest
	{
		get {
			return protest;
		}

		set
		{
			protest = Mathf.Clamp(value, 0, 100);
		}
	}

	public int Loyalty
	{
		get {
			// A school that is its own parent always reads 100; otherwise loyalty is 100 minus
			// protest, so Protest 30 gives 70.
			if(Id == ParentSchoolId)
				return 100;

			return Mathf.Clamp(100 - Protest, 0, 100);
		}
	}
	
	/// <summary>
	/// Sums R1 of every CAPACITY option, with no cap and no school type or member bonus.
	/// </summary>
	public int AddedCapacity
	{
		get {
			int result = 0;

			for(int i = 0; i < OptionList.Count; i++)
			{
				TableData_Option data = OptionList[i];

				if(data.Type == TableEnum.OptionType.CAPACITY)
				{
					result += data.R1;
				}
			}
			
			return result;
		}
	}

	public int AddedGold
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.ADD_GOLD)
				{
					result += data.R1;
				}
			}

			// The school type row is looked up by the enum name, so a type with no row adds
			// nothing.
			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;

			switch (Type)
			{
			case TableEnum.SchoolType.Commercial :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			// A Chongmu of Wisdom type adds 30 percent, floored, of the total so far. Example:
			// options giving 100 plus a Commercial type row R1 of 50 make 150, then 150 + 45 =
			// 195, clamped to 0 to 9999.
			if( Chongmu != null && Chongmu.Type == TableEnum.MemberType.Wisdom )
			{
				result += Mathf.FloorToInt(result * 0.3f);
			}

			return Mathf.Clamp(result, 0, 9999);
		}
	}

	public int AddedAtk
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.ADD_ATTACK_POINT)
				{
					result += data.R1;
				}
			}

			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;
			
			switch (Type)
			{
			case TableEnum.SchoolType.Agricultural :
			case TableEnum.SchoolType.Athlete :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			// Leader and Sundo member type effects both add to attack, while defence below uses
			// only the Leader's effect; the total is clamped to 0 to 999.
			result += GameCalculator.GetMemTypeEffect_AddedAtk(Leader);
			result += GameCalculator.GetMemTypeEffect_AddedAtk(Sundo);

			return Mathf.Clamp(result, 0, 999);
		}
	}

	public int AddedDef
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.ADD_DEFENCE_POINT)
				{
					result += data.R1;
				}
			}

			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;
			
			switch (Type)
			{
			case TableEnum.SchoolType.Agricultural :
			case TableEnum.SchoolType.International :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			result += GameCalculator.GetMemTypeEffect_AddedDef(Leader);

			return Mathf.Clamp(result, 0, 999);
		}
	}

	public int AddedPowerExp
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.EXP_POWER)
				{
					result += data.R1;
				}

				// An EXP_ALL option counts toward each of the three experience bonuses, so one
				// such option with R1 10 raises power, charm and wisdom bonuses by 10 each.
				if(data.Type == TableEnum.OptionType.EXP_ALL)
				{
					result += data.R1;
				}
			}
			
			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;
			
			switch (Type)
			{
			case TableEnum.SchoolType.Technical :
			case TableEnum.SchoolType.Specialized :
			case TableEnum.SchoolType.Private :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			// The Haksub effect is added to all three experience bonuses; each result is clamped
			// to 0 to 100.
			result += GameCalculator.GetMemTypeEffect_Exp(Haksub);

			return Mathf.Clamp(result, 0, 100);
		}
	}

	public int AddedCharmExp
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.EXP_CHARM)
				{
					result += data.R1;
				}
				
				if(data.Type == TableEnum.OptionType.EXP_ALL)
				{
					result += data.R1;
				}
			}

			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;
			
			switch (Type)
			{
			case TableEnum.SchoolType.Private :
			case TableEnum.SchoolType.National :
			case TableEnum.SchoolType.Art :
			case TableEnum.SchoolType.Specialized :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			result += GameCalculator.GetMemTypeEffect_Exp(Haksub);

			return Mathf.Clamp(result, 0, 100);
		}
	}

	public int AddedWisdomExp
	{
		get {
			int result = 0;
			
			for(int i = 0; i < OptionList.Count; i++)
			{
                TableData_Option data = OptionList[i];
				
				if(data.Type == TableEnum.OptionType.EXP_WISDOM)
				{
					result += data.R1;
				}
				
				if(data.Type == TableEnum.OptionType.EXP_ALL)
				{
					result += data.R1;
				}
			}
			
			TableData_ForceType forceType = TableManager.GetGameData( Type.ToString() ) as TableData_ForceType;
			
			switch (Type)
			{
			case TableEnum.SchoolType.Private :
			case TableEnum.SchoolType.National :
			case TableEnum.SchoolType.Science :
				if(forceType != null)
					result += forceType.R1;
				break;
			}

			result += GameCalculator.GetMemTypeEffect_Exp(Haksub);

			return Mathf.Clamp(result, 0, 100);
		}
	}
	
	/// <summary>
	/// Writes the keys the dictionary constructor reads back, and stores enums as their int values.
	/// </summary>
	public Dictionary<string, object> GetHash()
	{
		Dictionary<string, object> hash = new Dictionary<string, object>();
		hash.Add("ID"        , Id);
		hash.Add("NAME"      , Name);
		hash.Add("TYPE"      , (int)Type);
		hash.Add("SEX"       , (int)Sex);
		hash.Add("ICON"      , IconName);
		hash.Add("REGION"    , Region);
		hash.Add("IS_PLAYER" , IsPlayer);
		hash.Add("PARENT_SCHOOL_ID" , ParentSchoolId);
		hash.Add("GOLD"      , Gold);
		hash.Add("MANA"      , Mana);
		hash.Add("STUDENT_NUM",CurStudentNum);
		hash.Add("SUPPORT_NUM",SupportNum);
		hash.Add("COLLECT_NUM",CollectNum);
		hash.Add("TRAINING_NUM",TrainingNum);
		hash.Add("PROTEST"   , Protest);

		// Post ids are written only for filled posts; the dictionary constructor reads LEADER_ID
		// but none of the other four post keys.
		if(Leader  != null) hash.Add("LEADER_ID"  , Leader.Id);
		if(Chongmu != null) hash.Add("CHONGMU_ID" , Chongmu.Id);
		if(Sundo   != null) hash.Add("SUNDO_ID"   , Sundo.Id);
		if(Haksub  != null) hash.Add("HAKSUB_ID"  , Haksub.Id);
		if(Bongsa  != null) hash.Add("BONGSA_ID"  , Bongsa.Id);
		
		// Replaces the field itself with a list built from MemberList, skipping ids of 0 or less
		// and duplicate ids.
		MemberIdList = new List<int>();
		
		foreach (Data_Member member in MemberList)
		{
			if (member.Id > 0 && !MemberIdList.Contains(member.Id))
			{
				MemberIdList.Add(member.Id);
			}
		}
		
		hash.Add("MEMBER_ID_LIST", MemberIdList);

		NotMemberIdList = new List<int>();
		
		foreach (Data_Member member in NotMemberList)
		{
			if (member.Id > 0 && !NotMemberIdList.Contains(member.Id))
			{
				NotMemberIdList.Add(member.Id);
			}
		}
		
		hash.Add("NOT_MEMBER_ID_LIST", NotMemberIdList);

		// The alliance list object itself goes into the hash, not a copy.
		hash.Add("ALLIANCE_ID_LIST", AllianceIdList);

		// Option and mission ids are written as plain ints with ids of 0 or less skipped, matching
		// the constructor's lookups by id.
		List<int> list = new List<int>();
			
		foreach (TableData_Option data in OptionList)
		{
			if (data.Id > 0)
			{
				list.Add(data.Id);
			}
		}
			
		hash.Add("OPTION_ID_LIST", list);

		list = new List<int>();
		
		foreach (TableData_Mission mission in CompletedMissionList)
		{
			if (mission.Id > 0)
			{
				list.Add(mission.Id);
			}
		}
		
		hash.Add("MISSION_ID_LIST", list);
		
		list = new List<int>();
		
		foreach (TableData_Mission mission in RewardMissionList)
		{
			if (mission.Id > 0)
			{
				list.Add(mission.Id);
			}
		}
		
		hash.Add("REWARD_MISSION_ID_LIST", list);

		return hash;
	}

	public void ResetProtest()
	{
		// Same default protest value the constructors give.
		Protest = 50;
	}

	/// <summary> 한 해를 지나면 학생들의 학년 표시를 올린다.
    /// </summary>
	public List<Data_Member> UpgradeStudent()
    {
        // checkedList keeps a member that sits in both MemberList and NotMemberList from being
        // promoted twice in one call.
        List<Data_Member> checkedList = new List<Data_Member>();
        List<Data_Member> overList = new List<Data_Member>();

        foreach (Data_Member member in MemberList)
        {
            if (checkedList.Contains(member))
                continue;

            checkedList.Add(member);
            member.AddGrade();
        }

        foreach (Data_Member member in NotMemberList)
        {
            if (checkedList.Contains(member))
                continue;

            checkedList.Add(member);
            member.AddGrade();

        }

        // 4학년부터는 다 강제 하차.
        foreach (Data_Member member in checkedList)
        {
            // The Leader is never removed, however high the grade.
            if (member.Grade > 3 && member.Position != GameEnum.PositionType.Leader)
            {
                // A member found in both lists is removed from each and so appears in the returned
                // list once for each list.
                if (MemberList.Contains(member))
                {
                    MemberList.Remove(member);
                    overList.Add(member);
                }


                if (NotMemberList.Contains(member))
                {
                    NotMemberList.Remove(member);
                    overList.Add(member);
                }
            }
        }

        // The removed members are returned to the caller; this class keeps no other reference to
        // them.
        return overList;
	}
}
