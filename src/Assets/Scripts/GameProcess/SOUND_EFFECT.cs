/// <summary>
/// 효과음 종류 (BGM 은 이름으로 곡을 지정한다)
/// </summary>
public enum SOUND_EFFECT {
	CLICK,
	/// <summary>
	/// Played with a track name, for example "bgm_02". All other entries are played with an empty
	/// string.
	/// </summary>
	BGM,
	GAMEOVER,
	SUCCESS,
	FAIL,
	LOSE,
	WIN,
	APPOINT,
	CRAFT,
	CLEAR,
	MOVE,
	SPAWN,
	GET,
	NOTICE,
}
