using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 구역 ID NAME STR DESC 형식의 데이터를 갖는다
/// </summary>
public class TableData_Region : TableData
{
	public TableData_Region(IDictionary dict) : base(dict) { }
}
