namespace GameEnum {

	/// <summary>
	/// 명령 종류
	/// </summary>
	public enum CommandType {
		ATTACK,
		ALLY,
		ALLY_SUCCESS,
		ALLY_FAIL,
		BREAK,
		BREAK_SUCCESS,
		APPOINT,
		DISMISS,
		FIND,
		JOIN_SUCCESS,
		JOIN_FAIL,
		TRAIN,
		SUPPORT,
		COLLECTE,
		PROTEST,
		PROTEST_SUCCESS,
		PROTEST_FAIL,
		ADD_OPTION,
		BUILD,
		RECRUIT,
		MEMBER,
		MISSION,
		SAVE,
		WIN,
		LOSE,
	}

	/// <summary>
	/// 직책 (UI_POS_ + 번호)
	/// </summary>
	public enum PositionType {
		None = 0,
		Leader = 1,		//학생회장
		Chongmu = 2,	//총무
		Haksub = 3,		//학습
		Sundo = 4,		//선도
		Bongsa = 5,		//봉사
		Member = 6,		//일반 부원
	}

	/// <summary>
	/// AI 성향
	/// </summary>
	public enum Strategy {
		None,
		Attack,			//공격형
		Neutral,		//중립
		Development,	//원조개발형
		Dependent,		//분교
	}

	public enum ExpType {
		POWER,
		WISDOM,
		CHARM,
	}

	public enum MissionSort {
		NONE,
		GRADE,
		TYPE,
	}
}
