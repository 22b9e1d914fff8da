using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID NAME STR DESC R1 R2 형식의 데이터를 갖는다
/// </summary>
public class TableData_ForceType : TableData
{	
	public readonly int R1;
	public readonly int R2;
	public TableData_ForceType() { }
	public TableData_ForceType(int id) : base(id) { }
	public TableData_ForceType(IDictionary dict) : base(dict) 
	{
		if(dict.Contains("R1")) {
			R1 = Convert.ToInt32(dict["R1"]);
		}
		if(dict.Contains("R2")) {
			R2 = Convert.ToInt32(dict["R2"]);
		}
	}
}
