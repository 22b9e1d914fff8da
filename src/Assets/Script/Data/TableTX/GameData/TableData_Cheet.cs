/*
 * Extends the base id, name, str and desc row with a CheetType, five integer values R1 to R5 and a
 * Limit count, each filled only when its column is present and otherwise left at 0 or the enum's
 * zero value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID TYPE R1 R2 R3 R4 R5 LIMIT NAME STR DESC 형식의 데이터를 갖는다
/// </summary>
public class TableData_Cheet : TableData
{
	public readonly TableEnum.CheetType Type;	//종류
	public readonly int R1;
	public readonly int R2;
	public readonly int R3;
	public readonly int R4;
	public readonly int R5;
	public readonly int Limit;	//갯수
	public TableData_Cheet() { }
	public TableData_Cheet(int id) : base(id) { }
	public TableData_Cheet(IDictionary dict) : base(dict)
	{
		if(dict.Contains("TYPE")) {
            // The name is matched case-insensitively; text naming no member throws
            // ArgumentException and stops the row from loading.
            Type = (TableEnum.CheetType)Enum.Parse(typeof(TableEnum.CheetType), Convert.ToString(dict["TYPE"]), true);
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
		if(dict.Contains("LIMIT")) {
			Limit = Convert.ToInt32(dict["LIMIT"]);
		}
	}
}
