/*
 * Holds the state of one save slot: the player's region, force name, name and icon, plus three
 * id-keyed dictionaries of regions, forces and members, and turns it to and from JSON stored in
 * PlayerPrefs under "SaveSlot_" plus the slot number. Four constructors cover an empty state,
 * loading a slot with a fallback to defaults, starting a new game from one region and force, and
 * reading only the header fields of a slot. Load fills all three dictionaries first and then
 * relinks forces to members and regions to forces by id, so that order must hold. Missing entries
 * are created lazily from TableManager by the Get*Data lookups.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Data_Play {
	public int SlotId;
	public int Week;

	//플레이어 조직
	public int PlayerRegionId;
	public string PlayerForceName;
	public string PlayerName;
	public string PlayerForceIcon;

	//로컬 데이터
	public Dictionary<int, Data_Region> DicGu;
	public Dictionary<int, Data_Force> DicSchool;
	public Dictionary<int, Data_Member> DicStudent;


	//최초 로딩시 플레이어 지역 아이디
	public readonly	int DEFAULT_PLAYER_GU_ID;
	/// <summary>
	/// Builds an empty state in slot 0 at week 0; Init only prints the empty dictionaries as JSON.
	/// </summary>
	public Data_Play() {
		SlotId = 0;
		Week = 0;
		DicGu = new Dictionary<int, Data_Region>();
		DicSchool = new Dictionary<int, Data_Force>();
		DicStudent = new Dictionary<int, Data_Member>();

		Init();
	}
	//슬롯 데이터 로드, 없으면 기본 지역으로 초기화
	public Data_Play(int slotId, int defaultMyGuId) {
		SlotId = slotId;
		DicGu = new Dictionary<int, Data_Region>();
		DicSchool = new Dictionary<int, Data_Force>();
		DicStudent = new Dictionary<int, Data_Member>();

		// The key must match the one Save writes.
		string jsonString = UnityEngine.PlayerPrefs.GetString("SaveSlot_" + SlotId);
		// A missing or empty entry falls back to defaults, leaving the player fields at null or 0.
		if (string.IsNullOrEmpty(jsonString)) {
			UnityEngine.Debug.LogError("[Data_Play] 데이터 없음. Save Slot = " + SlotId);

			// Stays 0 whenever a save was found, since only this branch assigns it.
			DEFAULT_PLAYER_GU_ID	= defaultMyGuId;
			Week = 0;
			Init();
		}
		else
			Load(jsonString);
	}

	//신규 게임 시작시 생성
	public Data_Play(int slotId, Data_Region gu, Data_Force school) {
		SlotId = slotId;
		Week = 0;

		PlayerRegionId			= gu.Id;
		PlayerForceName			= school.Name;
		PlayerForceIcon			= school.IconName;
		// PlayerName is an empty string when the force has no leader.
		PlayerName				= school.Leader != null ? school.Leader.Name : string.Empty;
		
		DicGu = new Dictionary<int, Data_Region>();
		DicSchool = new Dictionary<int, Data_Force>();
		DicStudent = new Dictionary<int, Data_Member>();

		// A new game holds only this region, this force and up to three of its members; everything
		// else is added later by the Get*Data lookups.
		DicGu.Add(gu.Id, gu);
		DicSchool.Add(school.Id, school);
		// Leader, Chongmu and Sundo must have distinct ids, because Dictionary.Add throws on a
		// duplicate key.
		if (school.Leader != null)
			DicStudent.Add(school.Leader.Id, school.Leader);
		if (school.Chongmu != null)
			DicStudent.Add(school.Chongmu.Id, school.Chongmu);
		if (school.Sundo != null)
			DicStudent.Add(school.Sundo.Id, school.Sundo);

	}


	//로드 슬롯 선택시 생성
	public Data_Play(int slot, IDictionary dict) {
		// The three dictionaries stay null here, so only the header fields of this instance are
		// usable.
		SlotId = slot;
		LoadInfo(dict);
	}




	void Init() {
		Print();
	}
	void Load(string jsonString) {
		IDictionary dict  = MiniJSON.Json.Deserialize(jsonString) as IDictionary;
		// WEEK and the three list keys are required here; each player key is optional and leaves
		// its field unchanged when absent.
		Week = System.Convert.ToInt32(dict["WEEK"]);
		if (dict.Contains("PLAYER_REGION")) PlayerRegionId = System.Convert.ToInt32(dict["PLAYER_REGION"]);
		if (dict.Contains("PLAYER_FORCE")) PlayerForceName = System.Convert.ToString(dict["PLAYER_FORCE"]);
		if (dict.Contains("PLAYER_NAME")) PlayerName = System.Convert.ToString(dict["PLAYER_NAME"]);
		if (dict.Contains("PLAYER_ICON")) PlayerForceIcon = System.Convert.ToString(dict["PLAYER_ICON"]);
		
		IList list;
		
		//구 정보 로드
		list = dict["GU_LIST"] as IList;
		foreach(IDictionary data in list) {
			Data_Region region = new Data_Region(data, this);
			DicGu.Add(region.Id, region);
		}
		//학교 정보 로드
		list = dict["SCHOOL_LIST"] as IList;
		foreach(IDictionary data in list) {
			Data_Force school = new Data_Force(data, this);
			DicSchool.Add(school.Id, school);
		}
		//학생 정보 로드
		list = dict["STUDENT_LIST"] as IList;
		foreach(IDictionary data in list) {
			Data_Member student = new Data_Member(data, this);
			DicStudent.Add(student.Id, student);
		}

		//멤버 포인터 리프래시
		foreach (KeyValuePair<int, Data_Force> pair in DicSchool) {
			foreach (int memberId in pair.Value.MemberIdList) {
				if (DicStudent.ContainsKey(memberId))
					pair.Value.MemberList.Add(DicStudent[memberId]);
			}
			pair.Value.Leader = pair.Value.MemberList.Find(x=>x.Id == pair.Value.LeaderId);
			foreach (int memberId in pair.Value.NotMemberIdList) {
				if (DicStudent.ContainsKey(memberId))
					pair.Value.NotMemberList.Add(DicStudent[memberId]);
			}

		}
		//구 학교 포인터 리프래시
		foreach (KeyValuePair<int, Data_Region> pair in DicGu)
			pair.Value.SchoolData = GetSchoolData(pair.Value.SchoolId);
	}

	void LoadInfo(IDictionary dict) {
		// Every key is optional, so a partial header still loads.
		if (dict.Contains("WEEK")) Week = System.Convert.ToInt32(dict["WEEK"]);
		if (dict.Contains("PLAYER_REGION")) PlayerRegionId = System.Convert.ToInt32(dict["PLAYER_REGION"]);
		if (dict.Contains("PLAYER_FORCE")) PlayerForceName = System.Convert.ToString(dict["PLAYER_FORCE"]);
		if (dict.Contains("PLAYER_NAME")) PlayerName = System.Convert.ToString(dict["PLAYER_NAME"]);
		if (dict.Contains("PLAYER_ICON")) PlayerForceIcon = System.Convert.ToString(dict["PLAYER_ICON"]);
	}
	/// <summary>
	/// Uses the same keys that Load reads; SLOT is written but not read back.
	/// </summary>
	public string GetSaveData() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		//기본 정보 저장
		dict.Add("SLOT", SlotId);
		dict.Add("WEEK", Week);
		dict.Add("PLAYER_REGION",	PlayerRegionId);
		dict.Add("PLAYER_FORCE",	PlayerForceName);
		dict.Add("PLAYER_NAME",		PlayerName);
		dict.Add("PLAYER_ICON",		PlayerForceIcon);
		
		ArrayList listGu = new ArrayList();
		foreach(KeyValuePair<int, Data_Region> pair in DicGu) {
			listGu.Add(pair.Value.GetHash());
		}
		dict.Add("GU_LIST", listGu);

		ArrayList listSchool = new ArrayList();
		foreach(KeyValuePair<int, Data_Force> pair in DicSchool) {
			listSchool.Add(pair.Value.GetHash());
		}
		dict.Add("SCHOOL_LIST", listSchool);

		ArrayList listStudent = new ArrayList();
		foreach(KeyValuePair<int, Data_Member> pair in DicStudent) {
			listStudent.Add(pair.Value.GetHash());
		}
		dict.Add("STUDENT_LIST", listStudent);
		
		return MiniJSON.Json.Serialize(dict);
	}
	public void Save(int slotId) {
		// SlotId is updated before the key is built, so saving into another slot moves this state
		// there.
		this.SlotId = slotId;

		string json = GetSaveData();
		string key = "SaveSlot_" + this.SlotId;
		UnityEngine.PlayerPrefs.SetString(key, json);

	}

	/// <summary>
	/// Same layout as GetSaveData without the player fields, written to the console.
	/// </summary>
	void Print() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		//기본 정보
		dict.Add("SLOT", SlotId);
		dict.Add("WEEK", Week);
		
		ArrayList listGu = new ArrayList();
		foreach(KeyValuePair<int, Data_Region> pair in DicGu) {
			listGu.Add(pair.Value.GetHash());
		}
		dict.Add("GU_LIST", listGu);

		ArrayList listSchool = new ArrayList();
		foreach(KeyValuePair<int, Data_Force> pair in DicSchool) {
			listSchool.Add(pair.Value.GetHash());
		}
		dict.Add("SCHOOL_LIST", listSchool);

		ArrayList listStudent = new ArrayList();
		foreach(KeyValuePair<int, Data_Member> pair in DicStudent) {
			listStudent.Add(pair.Value.GetHash());
		}
		dict.Add("STUDENT_LIST", listStudent);
		
		string jsonString = MiniJSON.Json.Serialize(dict);
		UnityEngine.MonoBehaviour.print(jsonString);
	}

	/// <summary>
	/// On a miss, the region is built from TableManager data and cached; null is returned when the
	/// id has no TableData_Region.
	/// </summary>
	public Data_Region GetGuData(int id) {
		if (DicGu.ContainsKey(id) == false) {
			TableData_Region data =  TableManager.GetGameData(id)  as TableData_Region;
			if (data == null)
				return null;
		
			// The entry is keyed by data.Id while the return uses id, so the two must match.
			DicGu.Add(data.Id, new Data_Region(data, this));
		}

		return DicGu[id];
	}
	/// <summary>
	/// Same lazy pattern for forces, using TableData_Force.
	/// </summary>
	public Data_Force GetSchoolData(int id) {
		if (DicSchool.ContainsKey(id) == false) {
			
			TableData_Force data = TableManager.GetGameData(id) as TableData_Force;
			if (data == null)
				return null;
			DicSchool.Add(data.Id, new Data_Force(data, this));
		}

		return DicSchool[id];
	} 

	/// <summary>
	/// Same lazy pattern for members, using TableData_Member.
	/// </summary>
	public Data_Member GetStudentData(int id) {
		if (DicStudent.ContainsKey(id) == false) {
			
			TableData_Member data = TableManager.GetGameData(id) as TableData_Member;
			if (data == null)
				return null; 
			DicStudent.Add(data.Id, new Data_Member(data, this));
		}
		return DicStudent[id];
	}
}
