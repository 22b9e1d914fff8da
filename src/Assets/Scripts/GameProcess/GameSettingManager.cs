/*
 * Keeps five user settings backed by PlayerPrefs. The constructor loads each one, falling back to
 * a default when nothing is saved. SetGameSetting replaces all five at once and writes each one
 * back under its own key.
 */
using UnityEngine;

/// <summary>
/// 게임 설정 (PlayerPrefs 에 저장)
/// </summary>
public class GameSettingManager {
	private const string KEY_BGM_VOLUME = "BGM_VOLUME";
	private const string KEY_EFFECT_VOLUME = "EFFECT_VOLUME";
	private const string KEY_DISPLAY_TIME = "DISPLAY_TIME";
	private const string KEY_ANIM_SPEED = "ANIM_SPEED";
	private const string KEY_VIBRATION = "VIBRATION";

	public float BgmVolume { get; private set; }
	public float EffectVolume { get; private set; }
	public float DisplayTimeRate { get; private set; }
	public float AnimSpeedRate { get; private set; }
	// 1: 진동 켜짐, 0: 꺼짐
	public int VibrationMode { get; private set; }

	public GameSettingManager( ) {
		// 저장된 값이 없으면 설정 팝업의 기본값
		BgmVolume = PlayerPrefs.GetFloat( KEY_BGM_VOLUME, 1f );
		EffectVolume = PlayerPrefs.GetFloat( KEY_EFFECT_VOLUME, 1f );
		DisplayTimeRate = PlayerPrefs.GetFloat( KEY_DISPLAY_TIME, 0.4f );
		AnimSpeedRate = PlayerPrefs.GetFloat( KEY_ANIM_SPEED, 0.4f );
		// With no saved value, both volumes start at 1, both rates at 0.4, and vibration on.
		VibrationMode = PlayerPrefs.GetInt( KEY_VIBRATION, 1 );
	}

	public void SetGameSetting( float bgmVolume, float effectVolume, float displayTime, float animTime, bool isVibration ) {
		BgmVolume = bgmVolume;
		EffectVolume = effectVolume;
		DisplayTimeRate = displayTime;
		AnimSpeedRate = animTime;
		// PlayerPrefs has no bool type, so vibration is stored as an int: 1 for on, 0 for off.
		VibrationMode = isVibration ? 1 : 0;

		// These calls update PlayerPrefs in memory. The values reach disk when PlayerPrefs is
		// saved or the application quits.
		PlayerPrefs.SetFloat( KEY_BGM_VOLUME, BgmVolume );
		PlayerPrefs.SetFloat( KEY_EFFECT_VOLUME, EffectVolume );
		PlayerPrefs.SetFloat( KEY_DISPLAY_TIME, DisplayTimeRate );
		PlayerPrefs.SetFloat( KEY_ANIM_SPEED, AnimSpeedRate );
		PlayerPrefs.SetInt( KEY_VIBRATION, VibrationMode );
	}
}
