/*
 * Turns one option row into a read-only record with the same optional-key pattern: a missing
 * column keeps its default. TYPE and CATEGORY are parsed by enum name with case ignored, and an
 * unknown name throws. R1 to R5 and PRICE are converted to int and default to 0, and IconName
 * stays null when ICON is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID NAME STR DESC TYPE CATEGORY R1 R2 R3 R4 R5 PRICE ICON 형식의 데이터를 갖는다
/// </summary>
public class TableData_Option : TableData
{
	public readonly TableEnum.OptionType Type;			//효과 종류
	public readonly TableEnum.OptionCategory Category;	//인재, 건물
	public readonly int R1;		//효과 수치
	public readonly int R2;
	public readonly int R3;
	public readonly int R4;
	public readonly int R5;
	public readonly int Price;	//가격
	public readonly string IconName;
	public TableData_Option(IDictionary dict) : base(dict)
	{
		if(dict.Contains("TYPE")) {
			Type = (TableEnum.OptionType)Enum.Parse(typeof(TableEnum.OptionType), Convert.ToString(dict["TYPE"]), true);
		}
		if(dict.Contains("CATEGORY")) {
			// A missing CATEGORY leaves OptionCategory.Human, the enum's zero value.
			Category = (TableEnum.OptionCategory)Enum.Parse(typeof(TableEnum.OptionCategory), Convert.ToString(dict["CATEGORY"]), true);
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
		if(dict.Contains("PRICE")) {
			Price = Convert.ToInt32(dict["PRICE"]);
		}
		if(dict.Contains("ICON")) {
			IconName = Convert.ToString(dict["ICON"]);
		}
	}
}
