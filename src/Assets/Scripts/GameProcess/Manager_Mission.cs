/*
 * Tracks which table missions apply to the player's school, how far each has progressed, and
 * whether its reward is pending or already collected. Init must run first. It filters the mission
 * table by the school's sex and builds a per-id Info record from the school's reward and completed
 * lists. GetCompletedMission scans the remaining missions through one checker per mission type and
 * queues newly met ones. ReceiveReward then moves a mission from the school's pending-reward list
 * to its completed list and pays out gold. The school lists stay the saved state, and
 * missionInfoDic mirrors them for the UI.
 */
using System.Collections.Generic;
using Pelsavan.Table;
using UnityEngine;

public class Manager_Mission {
	/// <summary>
	/// Source of the player's map (MyMap) and of every map (MapList), which the region check
	/// searches.
	/// </summary>
	private LayoutManager_UI_Battle manager;
	private List<TableData_Mission> MissionList;
	/// <summary>
	/// Missions found met by the last scan but not yet handed out by GetCompletedMission.
	/// </summary>
	private Queue<TableData_Mission> missionQueue;
	/// <summary>
	/// Per-mission UI state: IsCompleted means the goal was met, IsReceived means the reward was
	/// collected, and Count is the last progress value a checker measured.
	/// </summary>
	public class Info {
		public bool IsCompleted;
		public bool IsReceived;
		public int Count;
		public Info( bool isCompleted, bool isReceived ) {
			IsCompleted = isCompleted;
			IsReceived = isReceived;
			Count = 0;
		}
	}
	/// <summary>
	/// Keyed by mission Id and filled once in Init, so ids missing here are treated as not
	/// completed, not received and with zero progress.
	/// </summary>
	private Dictionary<int, Info> missionInfoDic;
	
	public Manager_Mission() {
		
	}
	
	/// <summary>
	/// Every collection is recreated before the map check, so with no MyMap the manager is left
	/// empty but usable: lookups return defaults and scans find nothing.
	/// </summary>
	public void Init( LayoutManager_UI_Battle _manager ) {
		manager = _manager;
		missionQueue = new Queue<TableData_Mission>();
		MissionList = new List<TableData_Mission>();
		missionInfoDic = new Dictionary<int, Info>();
		List<TableData_Mission> tempList = TableManager.GetMissionList();
		Component_Map map = manager.MyMap;
		if( map == null ) {
			return;
		}
		// 본인 성별에 맞는 임무 판별
		foreach( TableData_Mission mission in tempList ) {
			// A mission with no sex always applies. A Male or Female mission applies to a school
			// of that sex or of no sex, and any other sex value applies only to a school with no
			// sex.
			if( mission.Sex == TableEnum.SexType.None ) {
				MissionList.Add( mission );
			}
			else if( mission.Sex == TableEnum.SexType.Male ) {
				if( map.School.Sex == TableEnum.SexType.Male || map.School.Sex == TableEnum.SexType.None ) {
					MissionList.Add( mission );
				}
			}
			else if( mission.Sex == TableEnum.SexType.Female ) {
				if( map.School.Sex == TableEnum.SexType.Female || map.School.Sex == TableEnum.SexType.None ) {
					MissionList.Add( mission );
				}
			}
			else {
				if( map.School.Sex == TableEnum.SexType.None ) {
					MissionList.Add( mission );
				}
			}
		}

		bool isCompleted = false;
		bool isReceived = false;
		// A mission in both school lists ends up received, because the completed-list check runs
		// second and sets both flags. Add throws if two applicable missions share an Id.
		foreach( TableData_Mission mission in MissionList ) {
			isCompleted = false;
			isReceived = false;
			if( map.School.RewardMissionList.Contains( mission ) ) {
				isCompleted = true;
			}
			if( map.School.CompletedMissionList.Contains( mission ) ) {
				isReceived = isCompleted = true;
			}
			missionInfoDic.Add( mission.Id, new Info( isCompleted, isReceived ) );
		}
	}
	
	/// <summary>
	/// Returns a sorted copy, so callers cannot reorder or alter MissionList.
	/// </summary>
	public List<TableData_Mission> GetMissionList( GameEnum.MissionSort sort ) {
		List<TableData_Mission> dataList = new List<TableData_Mission>( MissionList );
		switch( sort ) {
		case GameEnum.MissionSort.GRADE:
			break;
		case GameEnum.MissionSort.TYPE:
			break;
		}
		// 데이터 순서
		dataList.Sort( ( TableData_Mission x, TableData_Mission y ) => {
			// The indexer cannot miss here because Init adds every MissionList entry to the
			// dictionary.
			Info iX = missionInfoDic[ x.Id ];
			Info iY = missionInfoDic[ y.Id ];
			if( iX.IsReceived.CompareTo( iY.IsReceived ) == 0 ) {
				// IsCompleted : T - F, IsReceived : T - F -> F - T
				if( iY.IsCompleted.CompareTo( iX.IsCompleted ) == 0 ) {
					// IsCompleted,IsReceived : T -> T, F -> F
					return x.Id.CompareTo( y.Id );
				}
				return iY.IsCompleted.CompareTo( iX.IsCompleted );
			}
			return iX.IsReceived.CompareTo( iY.IsReceived );
		} );
		return dataList;
	}
	
	/// <summary>
	/// Hands out one newly met mission per call. The costly scan only runs once the queue is
	/// drained, and null means nothing new was met.
	/// </summary>
	public TableData_Mission GetCompletedMission( Component_Map map ) {
		if( map == null ) {
			return null;
		}
		
		TableData_Mission mission = null;
		if( missionQueue.Count == 0 ) {
			// The scan also marks each met mission completed and adds it to the school's reward
			// list, so a later scan skips it.
			EnQueueClearedMission( map );
		}

		if( missionQueue.Count > 0 ) {
			mission = missionQueue.Dequeue( );
		}
		
		return mission;
	}
	
	// 미션 보상받음
	// map : 클리어 맵, mission : 클리어 임무
	public void ReceiveReward( Component_Map map, TableData_Mission mission ) {
		
		// 리스트에서 삭제
		map.School.RewardMissionList.Remove( mission );
		// Removal from the reward list happens before these guards, so a mission already received,
		// or one this manager does not track, is still dropped from pending without paying gold
		// twice.
		if( map.School.CompletedMissionList.Contains( mission ) ) {
			return;
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return; // ERROR
		}
		missionInfoDic[ mission.Id ].IsReceived = true;
		map.School.CompletedMissionList.Add( mission );
		// Gold is paid only after the mission is recorded as completed, so a repeated call hits
		// the guard above.
		map.School.Gold += mission.Reward;
	}

	public bool IsCompleted( int id ) {
		if( missionInfoDic.ContainsKey( id ) ) {
			return missionInfoDic[ id ].IsCompleted;
		}
		return false;
	}
		
	public bool IsReceived( int id ) {
		if( missionInfoDic.ContainsKey( id ) ) {
			return missionInfoDic[ id ].IsReceived;
		}
		return false;
	}
	
	public int GetCount( int id ) {
		if( missionInfoDic.ContainsKey( id ) ) {
			return missionInfoDic[ id ].Count;
		}
		return 0;
	}

	/// <summary>
	/// The reward-list check stops duplicate entries if the same mission is found met again before
	/// its reward is taken.
	/// </summary>
	private void CompleteMission( Component_Map map, TableData_Mission mission ) {
		if( map.School.RewardMissionList.Contains( mission ) ) {
			return;
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return;
		}
		missionInfoDic[ mission.Id ].IsCompleted = true;
		map.School.RewardMissionList.Add( mission );
	}
	
	// 임무 완료 체크
	private void EnQueueClearedMission( Component_Map map ) {
		// 완료된 임무와 보상 안 받은 임무는 체크 안함
		bool done = false;
		foreach( TableData_Mission mission in MissionList ) {
			// 0. 보상 받을 임무, 이미 보상 받은 임무 : done
			if( map.School.RewardMissionList.Contains( mission ) ||
				map.School.CompletedMissionList.Contains( mission ) ) {
				continue;
			}
			
			// 1. 임무 조건 확인
			switch( mission.Type ) {
			case TableEnum.MissionType.Region:
				if( CheckMission_Region( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.RegionNum:
				if( CheckMission_RegionNum( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Member:
				if( CheckMission_Member( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.MemberNum:
				if( CheckMission_MemberNum( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.People:
				if( CheckMission_People( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Option:
				if( CheckMission_Option( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Ally:
				if( CheckMission_Ally( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Appoint:
				if( CheckMission_Appoint( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Build:
				if( CheckMission_Build( map, mission ) ) {
					done = true;
				}
				break;				
			case TableEnum.MissionType.Hire:
				if( CheckMission_Hire( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Collect:
				if( CheckMission_Collect( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Support:
				if( CheckMission_Support( map, mission ) ) {
					done = true;
				}
				break;
			case TableEnum.MissionType.Training:
				if( CheckMission_Training( map, mission ) ) {
					done = true;
				}
				break;
			}
			// 2-2. 임무 성공시 큐잉
			if( done ) {
				done = false;
				CompleteMission( map, mission );
				missionQueue.Enqueue( mission );
			}
		}
	}
	
	/// <summary>
	/// Counts listed regions whose school's ParentSchoolId is this map's SchoolId. An unknown
	/// region id or a missing map logs an error and stops the loop, so only entries before it are
	/// counted.
	/// </summary>
	private bool CheckMission_Region( Component_Map _map, TableData_Mission mission ) {
		// 조건 : 지역 점령
		int ownedCount = 0;
		foreach( string region in mission.CondList ) {
			if( string.IsNullOrEmpty( region ) ) {
				continue;
			}
			TableData_Region tData = TableManager.GetGameData( region ) as TableData_Region;
			if( tData == null ) {
				Debug.LogError( string.Format( "구 데이터 오류 : {0}", region ) );
				break;
			}
			Component_Map map = manager.MapList.Find( (Component_Map x) => {
				return x.MapId == tData.Id;
			} );
			if( map == null ) {
				Debug.LogError( string.Format( "구 아이디 오류 : {0} / {1}", tData.Id, tData.Name ) );
				break;
			}
			// The region's own map is compared through its school's parent id, not through its own
			// school id.
			if( map.School.ParentSchoolId == _map.SchoolId ) {
				ownedCount++;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = ownedCount;
		// A required count of zero or less is met even when nothing is owned.
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}

	private bool CheckMission_RegionNum( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		// Progress is the map's ChildCount as it stands now, not a sum over past scans.
		missionInfoDic[ mission.Id ].Count = _map.ChildCount;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Member( Component_Map _map, TableData_Mission mission ) {
		// 조건 : 문하생 중 계보 여부
		int haveCount = 0;
		// Each listed member id found in the school's MemberList adds one. A bad table id stops
		// the loop, keeping the count so far.
		foreach( string dataId in mission.CondList ) {
			if( string.IsNullOrEmpty( dataId ) ) {
				continue;
			}
			
			TableData_Member tData = TableManager.GetGameData( dataId ) as TableData_Member;
			if( tData == null ) {
				Debug.LogError( string.Format( "학생 데이터 오류 : {0}", dataId ) );
				break;
			}
			Data_Member member = _map.School.MemberList.Find( ( Data_Member x ) => {
				return x.Id == tData.Id;
			} );
			if( member != null ) {
				haveCount++;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = haveCount;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_MemberNum( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		// One less than the member list size is used, so a school with three entries reports 2.
		missionInfoDic[ mission.Id ].Count = _map.School.MemberList.Count - 1;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_People( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = _map.School.CurStudentNum;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}

	private bool CheckMission_Option( Component_Map _map, TableData_Mission mission ) {
		// 조건 : 옵션
		int haveCount = 0;
		foreach( string id in mission.CondList ) {
			if( string.IsNullOrEmpty( id ) ) {
				continue;
			}
			// An option counts only when that same table object is in the school's OptionList.
			TableData_Option option = TableManager.GetGameData( id ) as TableData_Option;
			if( option == null ) {
				Debug.LogError( string.Format( "옵션 데이터 오류 : {0}", id ) );
				break;
			}
			if( _map.School.OptionList.Contains( option ) ) {
				haveCount++;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id].Count = haveCount;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Ally( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = _map.School.AllianceIdList.Count;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Appoint( Component_Map _map, TableData_Mission mission ) {
		// 조건 : 직책
		int haveCount = 0;
		foreach( string type in mission.CondList ) {
			if( string.IsNullOrEmpty( type ) ) {
				continue;
			}
			// Enum.Parse ignores case and throws on a string that names no PositionType. Only the
			// four posts below add to the count, each when its slot is filled.
			GameEnum.PositionType pos = ( GameEnum.PositionType )System.Enum.Parse( typeof( GameEnum.PositionType ), type, true );
			switch( pos ) {
			case GameEnum.PositionType.Chongmu:
				if( _map.School.Chongmu != null ) {
					haveCount++;
				}
				break;
			case GameEnum.PositionType.Sundo:
				if( _map.School.Sundo != null ) {
					haveCount++;
				}
				break;
			case GameEnum.PositionType.Haksub:
				if( _map.School.Haksub != null ) {
					haveCount++;
				}
				break;
			case GameEnum.PositionType.Bongsa:
				if( _map.School.Bongsa != null ) {
					haveCount++;
				}
				break;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id].Count = haveCount;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Build( Component_Map _map, TableData_Mission mission ) {
		// 조건 : 기관 소유
		int haveCount = 0;
		// The CondList is not read. Every owned option in the Structure category adds one, so any
		// structures meet the goal.
		foreach( TableData_Option data in _map.School.OptionList ) {
			if( data.Category == TableEnum.OptionCategory.Structure ) {
				haveCount++;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id].Count = haveCount;
		return missionInfoDic[ mission.Id ].Count >= mission.Count;
	}
	
	private bool CheckMission_Hire( Component_Map _map, TableData_Mission mission ) {
		// 인력 채용
		int haveCount = 0;
		// Same as the build check, but counts options in the Human category.
		foreach( TableData_Option option in _map.School.OptionList ) {
			if( option.Category == TableEnum.OptionCategory.Human ) {
				haveCount++;
			}
		}
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id].Count = haveCount;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Training( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		// Training, support and collect checks copy a running school counter straight into
		// progress.
		missionInfoDic[ mission.Id ].Count = _map.School.TrainingNum;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
	
	private bool CheckMission_Support( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = _map.School.SupportNum;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}

	private bool CheckMission_Collect( Component_Map _map, TableData_Mission mission ) {
		if( !missionInfoDic.ContainsKey( mission.Id ) ) {
			return false;
		}
		missionInfoDic[ mission.Id ].Count = _map.School.CollectNum;
		return missionInfoDic[ mission.Id].Count >= mission.Count;
	}
}
