/// <summary>
/// 테이블 데이터에서 쓰는 열거형 (테이블에는 이름으로 적고, 저장 데이터에는 숫자로 적는다)
/// </summary>
public static class TableEnum
{
	public enum ConfigType {
		Balance,
		AI,
	}

	public enum SexType {
		/// <summary>
		/// None shares the value 0 with Both, so parsing either name gives the same value, which is
		/// also the default for a missing SEX column.
		/// </summary>
		Both = 0,	//남녀공학
		None = Both,
		Male = 1,
		Female = 2,
	}

	public enum SchoolType {
		None = 0,
		Agricultural = 1,
		Art = 2,
		Athlete = 3,
		Commercial = 4,
		International = 5,
		National = 6,
		Private = 7,
		Science = 8,
		Specialized = 9,
		Technical = 10,
		/// <summary>
		/// Members 1 to 11 are contiguous, so a loop over that range visits every school type
		/// except None.
		/// </summary>
		Public = 11,	//특성 없음 (생성 화면이 1~11 을 돈다)
	}

	public enum MemberType {
		Power = 0,
		Wisdom = 1,
		Charm = 2,
	}

	public enum OptionType {
		ADD_ATTACK_POINT,
		ADD_DEFENCE_POINT,
		ADD_GOLD,
		ARCHITECTURE,
		CAPACITY,
		EXP_ALL,
		EXP_CHARM,
		EXP_POWER,
		EXP_WISDOM,
	}

	public enum OptionCategory {
		Human,
		Structure,
	}

	public enum MissionType {
		Region,
		RegionNum,
		Member,
		MemberNum,
		People,
		Option,
		Ally,
		Appoint,
		Build,
		Hire,
		Collect,
		Support,
		Training,
	}

	public enum CheetType {
		ADD_GOLD,
		EDIT_PARAM,
	}

	public enum JoinCondType {
		/// <summary>
		/// This is the default when a JOIN_COND entry has no TYPE.
		/// </summary>
		None = 0,
		Power = 1,
		Wisdom = 2,
		Charm = 3,
		Cafeteria = 4,
	}
}
