using UnityEngine;

/// <summary>
/// 업적과 점수를 게임 서비스에 보고
/// </summary>
public class Manager_AchievementAndScore {
	// 리더보드
	public const string LEADERBOARD_WEEK = "leaderboard_weeks";
	public const string LEADERBOARD_WIN_WEEK = "leaderboard_win_weeks_{0}";
	public const string LEADERBOARD_ATK = "leaderboard_attack_point";
	public const string LEADERBOARD_DEF = "leaderboard_defence_point";
	public const string LEADERBOARD_GOLD = "leaderboard_gold";
	// 업적
	public const string ACHIEVEMENT_WIN = "achievement_win";
	public const string ACHIEVEMENT_WIN_GU = "achievement_win_{0}";
	public const string ACHIEVEMENT_CMD = "achievement_cmd_{0}";
	public const string ACHIEVEMENT_OPTION = "achievement_option_{0}";
	public const string ACHIEVEMENT_ALL_OPTION = "achievement_all_option_{0}";
	// 분류별 업적 대상 옵션 수 (인력: 해커, 관객, 응원단 / 건물: 경주장, 서점, 만화방)
	private const int OPTION_NUM = 3;

	public Manager_AchievementAndScore( ) {
	}

	/// <summary>
	/// 완전 정복: 걸린 주간을 구별 리더보드에, 정복 업적 달성
	/// </summary>
	public void PostWinAchievement( int week, int guId ) {
		Social.ReportScore( week, string.Format( LEADERBOARD_WIN_WEEK, guId ), null );
		Social.ReportProgress( ACHIEVEMENT_WIN, 100.0, null );
		Social.ReportProgress( string.Format( ACHIEVEMENT_WIN_GU, guId ), 100.0, null );
	}

	public void PostATKAchievement( int point ) {
		Social.ReportScore( point, LEADERBOARD_ATK, null );
	}

	public void PostDEFAchievement( int point ) {
		Social.ReportScore( point, LEADERBOARD_DEF, null );
	}

	public void PostGoldAchievement( int gold ) {
		Social.ReportScore( gold, LEADERBOARD_GOLD, null );
	}

	/// <summary>
	/// 명령 처음 실행
	/// </summary>
	public void PostCmdAchievement( GameEnum.CommandType type ) {
		Social.ReportProgress( string.Format( ACHIEVEMENT_CMD, type.ToString( ).ToLower( ) ), 100.0, null );
	}

	/// <summary>
	/// 옵션 획득, num: 같은 분류의 업적 대상 옵션 보유 수
	/// </summary>
	public void PostAddOptionAchievement( TableEnum.OptionCategory category, int id, int num ) {
		Social.ReportProgress( string.Format( ACHIEVEMENT_OPTION, id ), 100.0, null );
		Social.ReportProgress( string.Format( ACHIEVEMENT_ALL_OPTION, category.ToString( ).ToLower( ) ), num * 100.0 / OPTION_NUM, null );
	}
}
