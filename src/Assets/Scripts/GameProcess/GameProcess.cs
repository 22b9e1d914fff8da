/*
 * Lazily creates a single GameProcess on a GameObject that survives scene loads, and holds
 * settings, cheats, two audio sources and the last rank. The static helpers all go through
 * Instance, so whichever call comes first creates the object and runs Init. Sound clips are looked
 * up by name and cached. Each one is created on first request as a one-sample, single-channel clip
 * with no data loaded.
 */
using System;
using System.Collections.Generic;
using Pelsavan.Table;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임 전체 진행 관리자. 처음 사용할 때 만들어지고 씬이 바뀌어도 유지된다.
/// 사운드, 설정, 치트, 랭킹, 외부 링크, 공유, 기기 뒤로가기 버튼
/// </summary>
public class GameProcess : MonoBehaviour {
	// 설정 테이블 버전 (ver_1)
	private const int CONFIG_VERSION = 1;
	// 로딩 팁 (STR_TIP_01 ~)
	private const string TIP_NAME = "STR_TIP_{0:00}";
	private const int TIP_NUM = 5;
	private const string URL_REVIEW = "market://details?id=com.fennotra.kks";
	private const string URL_FACEBOOK = "URL_FACEBOOK";
	private const string STR_SHARE = "STR_MSG_SHARE";
	// 빈 사운드 클립 (음원 파일 없음)
	private const int CLIP_SAMPLES = 1;
	private const int CLIP_FREQUENCY = 44100;

	private static GameProcess instance = null;
	public static GameProcess Instance {
		get {
			// Creation happens on the first access. Init runs right after AddComponent so that
			// every later static call finds the managers and audio sources set up.
			if( instance == null ) {
				GameObject obj = new GameObject( "GameProcess" );
				DontDestroyOnLoad( obj );
				instance = obj.AddComponent<GameProcess>( );
				instance.Init( );
			}
			return instance;
		}
	}

	public int ConfigVersion {
		get { return CONFIG_VERSION; }
	}

	public string ShortVersion {
		get { return Application.version; }
	}

	private GameSettingManager settingManager;
	private CheetManager cheatManager;
	private AudioSource bgmSource;
	private AudioSource effectSource;
	private float effectVolume;
	private Dictionary<string, AudioClip> clipDic;
	private Data_Rank rank;

	private void Init( ) {
		settingManager = new GameSettingManager( );
		cheatManager = new CheetManager( );
		clipDic = new Dictionary<string, AudioClip>( );

		bgmSource = gameObject.AddComponent<AudioSource>( );
		bgmSource.loop = true;
		// BGM volume lives on its AudioSource. Effect volume is only stored, because it is passed
		// as the volume scale on each PlayOneShot call.
		bgmSource.volume = settingManager.BgmVolume;
		effectSource = gameObject.AddComponent<AudioSource>( );
		effectVolume = settingManager.EffectVolume;
	}

	// Android device Back_button event
	void Update( ) {
		// SendMessage reaches only the components on each root object, not on their children.
		// DontRequireReceiver lets roots without OnClick_Back pass silently.
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			foreach( GameObject obj in SceneManager.GetActiveScene( ).GetRootGameObjects( ) ) {
				obj.SendMessage( "OnClick_Back", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	public string GetTipName( ) {
		// The upper bound of the int Range is exclusive, so this picks 1 to 5 and formats names
		// from STR_TIP_01 to STR_TIP_05.
		return string.Format( TIP_NAME, UnityEngine.Random.Range( 1, TIP_NUM + 1 ) );
	}

	#region 사운드
	public static void PlaySound( SOUND_EFFECT effect, string name = "" ) {
		Instance.Play( effect, name );
	}

	public static void StopBGM( ) {
		Instance.bgmSource.Stop( );
	}

	public static float GetEffectLength( SOUND_EFFECT effect ) {
		// For a clip made by GetClip this is 1 sample at 44100 Hz, about 0.0000227 seconds.
		return Instance.GetClip( GetClipName( effect ) ).length;
	}

	public void SetVolumnBGM( float volume ) {
		bgmSource.volume = volume;
	}

	public void SetVolumnEffect( float volume ) {
		effectVolume = volume;
	}

	private void Play( SOUND_EFFECT effect, string name ) {
		// Only BGM uses the name argument. Other effects ignore it and use the lowercased enum
		// name instead.
		if( effect == SOUND_EFFECT.BGM ) {
			bgmSource.clip = GetClip( name );
			bgmSource.Play( );
		}
		else {
			effectSource.PlayOneShot( GetClip( GetClipName( effect ) ), effectVolume );
		}
	}

	private static string GetClipName( SOUND_EFFECT effect ) {
		return effect.ToString( ).ToLower( );
	}

	private AudioClip GetClip( string name ) {
		AudioClip clip;
		// Later requests for the same name return the same cached clip object.
		if( !clipDic.TryGetValue( name, out clip ) ) {
			clip = AudioClip.Create( name, CLIP_SAMPLES, 1, CLIP_FREQUENCY, false );
			clipDic.Add( name, clip );
		}
		return clip;
	}
	#endregion

	#region 설정
	public static GameSettingManager GetSettingManager( ) {
		return Instance.settingManager;
	}

	public static CheetManager GetCheatManager( ) {
		return Instance.cheatManager;
	}
	#endregion

	#region 외부 연결
	public static void OpenReview( ) {
		Application.OpenURL( URL_REVIEW );
	}

	public static void OpenFacebook( ) {
		Application.OpenURL( TableManager.GetString( URL_FACEBOOK ) );
	}

	/// <summary>
	/// 리더보드 (로그인 되어 있지 않으면 false)
	/// </summary>
	public static bool ShowLB( ) {
		if( Social.localUser.authenticated ) {
			Social.ShowLeaderboardUI( );
		}
		// This reports the authentication state, whether or not the UI was shown.
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// 업적 (로그인 되어 있지 않으면 false)
	/// </summary>
	public static bool ShowAchievement( ) {
		if( Social.localUser.authenticated ) {
			Social.ShowAchievementsUI( );
		}
		return Social.localUser.authenticated;
	}
	#endregion

	#region 랭킹
	/// <summary>
	/// 끝난 게임을 기록하고 걸린 주간을 점수로 보고
	/// </summary>
	public void SetRank( int regionId, string schoolName, string leaderName, int week, bool isClear ) {
		rank = new Data_Rank( regionId, schoolName, leaderName, week, isClear, true );
		// The callback is null, so a failed report goes unnoticed here.
		Social.ReportScore( rank.Record, Manager_AchievementAndScore.LEADERBOARD_WEEK, null );
	}

	public void ClearRank( ) {
		rank = null;
	}
	#endregion

	#region 공유
	public bool CanShare( ) {
		// 공유 창은 기기 대역 (문구를 출력)
		return true;
	}

	public void Share( string guName, string schoolName, int num, Action callback ) {
		// The table string receives guName, schoolName and num as format arguments 0, 1 and 2. The
		// message is only logged, and the callback then runs synchronously.
		string msg = string.Format( TableManager.GetString( STR_SHARE ), guName, schoolName, num );
		Debug.Log( "[Share] " + msg );
		if( callback != null ) {
			callback( );
		}
	}
	#endregion
}
