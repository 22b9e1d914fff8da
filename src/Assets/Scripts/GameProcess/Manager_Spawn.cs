/*
 * Builds each battle map's spawn list from the student table: a student joins the map whose MapId
 * equals its spawn region's id, unless it is already in play data or its region, map or force
 * fails to resolve.
 */
using System.Collections.Generic;
using Pelsavan.Table;

/// <summary>
/// 배틀 게임의 스폰 시스템
/// </summary>
public class Manager_Spawn {

	public Manager_Spawn( ) {
	}

	public void Init( LayoutManager_UI_Battle manager ) {
		List<TableData_Member> tempList = TableManager.GetAllStudentData( );
		foreach( TableData_Member member in tempList ) {
			if( string.IsNullOrEmpty( member.SpawnRegion ) ) {
				continue;
			}
			if( manager.Manager_PlayData.DicStudent.ContainsKey( member.Id ) ) {
				continue;
			}
			TableData_Region region = TableManager.GetGameData( member.SpawnRegion ) as TableData_Region;
			if( region == null ) {
				continue;
			}
			Component_Map map = manager.MapList.Find( (Component_Map x) => {
				return x.MapId == region.Id;
			} );
			if( map == null ) {
				continue;
			}
			// 문둥이의 경우 스폰 세력 필요 없음
			if( string.IsNullOrEmpty( member.SpawnForce ) ) {
				map.AddSpawnList( member );
			}
			else {
				TableData_Force force = TableManager.GetGameData( member.SpawnForce ) as TableData_Force;
				if( force == null ) {
					continue;
				}
				// A student with a spawn force joins only a map whose SchoolId equals that force's
				// id, and is otherwise skipped.
				if( force.Id != map.SchoolId ) {
					continue;
				}
				map.AddSpawnList( member );
			}
		}
	}
}
