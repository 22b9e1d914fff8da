/*
 * Holds a region's state: its id, its name from the table, its assigned school and its
 * friendliness. Three constructors cover restoring from saved data, creating the player's region
 * and creating an enemy region with a randomly chosen school. GetHash writes the same three keys
 * that the save constructor reads.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsavan.Table;

public class Data_Region {
	public readonly int Id;
	public readonly string Name;
	public int SchoolId;

	public Data_Force SchoolData;
	public FriendlyType Friendly;

	Data_Play playData;

	//저장 데이터 로드시
	public Data_Region(IDictionary dict, Data_Play _playData) {
		playData = _playData;
		Id = System.Convert.ToInt32(dict["ID"]);
		// SchoolData is not restored here and stays null.
		SchoolId = System.Convert.ToInt32(dict["SCHOOL_ID"]);
		Friendly = (FriendlyType)System.Convert.ToInt32(dict["FRIENDLY"]);
		TableData_Region data = TableManager.GetGameData(Id)  as TableData_Region;
		Name = data != null ? TableManager.GetString(data.Str) : string.Empty;
	}

	//최초 로드시 플레이어 정보
	public Data_Region(TableData data) {
		TableData_Region tableData = data as TableData_Region;
		Id = tableData != null ? tableData.Id : 0;
		Name = tableData != null ? TableManager.GetString(tableData.Str) : string.Empty;
		// SchoolId stays 0, and SchoolData and playData stay null on this path.
		Friendly = FriendlyType.My;
	}


	//최초 로드시 - 적 데이터 로드
	public Data_Region(TableData data, Data_Play _playData) {
		TableData_Region tableData = data as TableData_Region;
		playData = _playData;
		Friendly = FriendlyType.Enemy;

		if (tableData == null) {
			Id = 0;
			Name = string.Empty;
			SchoolId = 0;
			SchoolData = null;
		}
		else {
			Id = tableData.Id;
			Name = TableManager.GetString(tableData.Str);
			SchoolId = GetSchoolId();
			SchoolData = playData.GetSchoolData(SchoolId);
			// The default player region is switched to My after its school has already been
			// assigned.
			if (Id == playData.DEFAULT_PLAYER_GU_ID)
				Friendly = FriendlyType.My;
		}
	}

	public Dictionary<string, object> GetHash() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("ID", Id);
		dict.Add("SCHOOL_ID", SchoolId);
		dict.Add("FRIENDLY", (int)Friendly);
		
		return dict;
	}

	int GetSchoolId() {
		TableData regionTableData = TableManager.GetGameData(Id);
		if (regionTableData == null)
			return 0;

		// Forces are found through the region row's Name, and a missing or empty list gives school
		// id 0.
		List<TableData_Force> listForce = TableManager.GetAllSchoolData(regionTableData.Name);
		if (listForce == null || listForce.Count == 0)
			return 0;

		// The int overload excludes the maximum, so a Count of 3 gives an index of 0, 1 or 2.
		int index = UnityEngine.Random.Range(0, listForce.Count);
		return listForce[index].Id;
	}
}
