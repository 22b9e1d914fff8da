using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 테이블에 인식 되는 기본형 데이터
/// ID NAME STR 형식 의 데이터를 갖는다
/// </summary>
public class TableData
{
	public readonly int Id;
	public readonly string Name;
	public readonly string Str;
	public readonly string Desc;
	public TableData()
	{
		Id = int.MinValue;
	}
	public TableData(int id)
	{
		Id = id;
	}
    public TableData (IDictionary dict)
	{
		Id = Convert.ToInt32(dict["ID"]);
		Name = Convert.ToString(dict["NAME"]);
		if(dict.Contains("STR")) {
			Str = Convert.ToString(dict["STR"]);
		}
		if(dict.Contains("DESC")) {
			Desc = Convert.ToString(dict["DESC"]);
		}
	}
}
