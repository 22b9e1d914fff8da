/*
 * Holds one ranking entry and looks up its region's display name from the game table. GetHash
 * writes only the region id, force, leader and record, so RegionName, IsNew and IsClear are not
 * written out.
 */
using System.Collections.Generic;
using Pelsavan.Table;

public class Data_Rank {
	public readonly int RegionId;
	public readonly string RegionName;
	public readonly string ForceName;
	public readonly string LeaderName;
	public readonly int Record;
	public readonly bool IsNew;
	public readonly bool IsClear;
	public Data_Rank(int regionId, string forceName, string leaderName, int week, bool isClear, bool isNew) {
		RegionId = regionId;
		ForceName = forceName;
		LeaderName = leaderName;
		Record = week;
		IsClear = isClear;
		IsNew = isNew;

		// RegionName stays null when the table has no region entry for RegionId.
		TableData_Region tableData = TableManager.GetGameData(RegionId)  as TableData_Region;
		if (tableData != null)
			RegionName = TableManager.GetString(tableData.Str);
	}

	public Dictionary<string, object> GetHash() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("REGION", RegionId);
		dict.Add("FORCE", ForceName);
		dict.Add("LEADER", LeaderName);
		dict.Add("RECORD", Record);

		return dict;
	}
}
