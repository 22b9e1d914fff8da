using Pelsavan.Table;
using UnityEngine;

/// <summary>
/// 치트 코드 관리 (설정 팝업에서 입력한 코드와 사용 횟수를 PlayerPrefs 에 저장)
/// </summary>
public class CheetManager {
	private const string KEY_CHEAT = "CHEAT_KEY";
	private const string KEY_CHEAT_USE = "CHEAT_USE_{0}";

	public CheetManager( ) {
	}

	public void SaveCheatKey( string key ) {
		PlayerPrefs.SetString( KEY_CHEAT, key );
	}

	public string GetSavedCheatKey( ) {
		return PlayerPrefs.GetString( KEY_CHEAT, string.Empty );
	}

	/// <summary>
	/// 저장된 코드의 치트 (사용 횟수가 제한에 도달했으면 null)
	/// </summary>
	public TableData_Cheet GetCheet( ) {
		string key = GetSavedCheatKey( );
		if( string.IsNullOrEmpty( key ) ) {
			return null;
		}
		TableData_Cheet cheat = TableManager.GetGameData( key ) as TableData_Cheet;
		if( cheat == null ) {
			return null;
		}
		if( GetUseCount( cheat ) >= cheat.Limit ) {
			return null;
		}
		return cheat;
	}

	public void UseCheatKey( TableData_Cheet cheat ) {
		PlayerPrefs.SetInt( string.Format( KEY_CHEAT_USE, cheat.Id ), GetUseCount( cheat ) + 1 );
	}

	private int GetUseCount( TableData_Cheet cheat ) {
		return PlayerPrefs.GetInt( string.Format( KEY_CHEAT_USE, cheat.Id ), 0 );
	}
}
