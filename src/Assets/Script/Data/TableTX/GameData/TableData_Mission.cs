using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID NAME STR DESC SEX TYPE COND COUNT REWARD R1 R2 R3 R4 R5 형식의 데이터를 갖는다
/// </summary>
public class TableData_Mission : TableData
{
	public readonly TableEnum.SexType Sex;		//대상 학교 (Both 는 모든 학교)
	public readonly TableEnum.MissionType Type;
	public readonly List<string> CondList = new List<string>();	//대상 이름 목록
	public readonly int Count;	//목표 갯수
	public readonly int Reward;	//보상 금액
	public readonly int R1;
	public readonly int R2;
	public readonly int R3;
	public readonly int R4;
	public readonly int R5;
	public TableData_Mission(IDictionary dict) : base(dict)
	{
		if(dict.Contains("SEX")) {
			Sex = (TableEnum.SexType)Enum.Parse(typeof(TableEnum.SexType), Convert.ToString(dict["SEX"]), true);
		}
		if(dict.Contains("TYPE")) {
			Type = (TableEnum.MissionType)Enum.Parse(typeof(TableEnum.MissionType), Convert.ToString(dict["TYPE"]), true);
		}
		if(dict.Contains("COND")) {
			foreach(object cond in dict["COND"] as IList) {
				CondList.Add(Convert.ToString(cond));
			}
		}
		if(dict.Contains("COUNT")) {
			Count = Convert.ToInt32(dict["COUNT"]);
		}
		if(dict.Contains("REWARD")) {
			Reward = Convert.ToInt32(dict["REWARD"]);
		}
		if(dict.Contains("R1")) {
			R1 = Convert.ToInt32(dict["R1"]);
		}
		if(dict.Contains("R2")) {
			R2 = Convert.ToInt32(dict["R2"]);
		}
		if(dict.Contains("R3")) {
			R3 = Convert.ToInt32(dict["R3"]);
		}
		if(dict.Contains("R4")) {
			R4 = Convert.ToInt32(dict["R4"]);
		}
		if(dict.Contains("R5")) {
			R5 = Convert.ToInt32(dict["R5"]);
		}
	}
}
