/*
 * Describes one force row: region, capacity, student count, gold, leader, assistant and four
 * director names, an icon, a SchoolType and a SexType, on top of TableData's id, name, str and
 * desc. The three fixed constructors give the same defaults (capacity 500, 100 students, no gold,
 * empty strings, SchoolType.None, SexType.Both). They differ only in the id and the icon name. The
 * dictionary constructor fills only the columns the row contains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ID NAME STR DESC CAPACITY STUDENT_NUM GOLD LEADER DIRECTOR_1 DIRECTOR_2 DIRECTOR_3 DIRECTOR_4 TYPE 형식의 데이터를 갖는다
/// </summary>
public class TableData_Force : TableData
{	
	public readonly string Position;
	public readonly int Capacity;
	public readonly int StudentNum;
	public readonly int Gold;
	public readonly string LeaderName;
	public readonly string AssistName;
	public readonly string ChonmuName;
	public readonly string HaksubName;
	public readonly string SundoName;
	public readonly string BongsaName;
	public readonly string IconName;
	public readonly TableEnum.SchoolType Type;
	public readonly TableEnum.SexType Sex;

		public TableData_Force()
		{
			Position = string.Empty;
			Capacity = 500;
			StudentNum = 100;
			Gold = 0;
			LeaderName = string.Empty;
			AssistName = string.Empty;
			ChonmuName = string.Empty;
			HaksubName = string.Empty;
			SundoName = string.Empty;
			BongsaName = string.Empty;
			IconName = string.Empty;
            Type = TableEnum.SchoolType.None;
            Sex = TableEnum.SexType.Both;
        }
		public TableData_Force(int id) : base(id)
		{
			Position = string.Empty;
			Capacity = 500;
			StudentNum = 100;
			Gold = 0;
			LeaderName = string.Empty;
			AssistName = string.Empty;
			ChonmuName = string.Empty;
			HaksubName = string.Empty;
			SundoName = string.Empty;
			BongsaName = string.Empty;
			IconName = string.Empty;
            Type = TableEnum.SchoolType.None;
            Sex = TableEnum.SexType.Both;
        }
		/// <summary>
		/// Same defaults as the id constructor except IconName, which takes thumbnail as given, so
		/// a null thumbnail leaves IconName null rather than empty.
		/// </summary>
		public TableData_Force(int id, string thumbnail) : base(id)
		{
			Position = string.Empty;
			Capacity = 500;
			StudentNum = 100;
			Gold = 0;
			LeaderName = string.Empty;
			AssistName = string.Empty;
			ChonmuName = string.Empty;
			HaksubName = string.Empty;
			SundoName = string.Empty;
			BongsaName = string.Empty;
			IconName = thumbnail;
            Type = TableEnum.SchoolType.None;
            Sex = TableEnum.SexType.Both;
        }
		/// <summary>
		/// Does not apply the defaults above: a missing column leaves strings null, numbers 0 and
		/// enums at their zero value, so a row without CAPACITY gives 0, not 500. REGION feeds
		/// Position, and DIRECTOR_1 to DIRECTOR_4 feed ChonmuName, HaksubName, SundoName and
		/// BongsaName in that order.
		/// </summary>
		public TableData_Force(IDictionary dict) : base(dict)
		{
			if(dict.Contains("REGION")) {
				Position = Convert.ToString(dict["REGION"]);
			}
			if(dict.Contains("CAPACITY")) {
				Capacity = Convert.ToInt32(dict["CAPACITY"]);
			}			
			if(dict.Contains("STUDENT_NUM")) {
				StudentNum = Convert.ToInt32(dict["STUDENT_NUM"]);
			}			
			if(dict.Contains("GOLD")) {
				Gold = Convert.ToInt32(dict["GOLD"]);
			}			
			if(dict.Contains("LEADER")) {
				LeaderName = Convert.ToString(dict["LEADER"]);
			}			
			if(dict.Contains("ASSIST_NAME")) {
				AssistName = Convert.ToString(dict["ASSIST_NAME"]);
			}			
			if(dict.Contains("DIRECTOR_1")) {
				ChonmuName = Convert.ToString(dict["DIRECTOR_1"]);
			}			
			if(dict.Contains("DIRECTOR_2")) {
				HaksubName = Convert.ToString(dict["DIRECTOR_2"]);
			}			
			if(dict.Contains("DIRECTOR_3")) {
				SundoName = Convert.ToString(dict["DIRECTOR_3"]);
			}			
			if(dict.Contains("DIRECTOR_4")) {
				BongsaName = Convert.ToString(dict["DIRECTOR_4"]);
			}			
			if(dict.Contains("ICON")){
				IconName = Convert.ToString(dict["ICON"]);
			}
			if(dict.Contains("TYPE")) {
                // Parsed by name with case ignored, so "none" and "None" match alike; text naming
                // no member throws ArgumentException, while a numeric string is taken as the raw
                // value even if no member has it.
                Type = (TableEnum.SchoolType)Enum.Parse(typeof(TableEnum.SchoolType), Convert.ToString(dict["TYPE"]), true);
			}
			if(dict.Contains("SEX")) {
                // SEX follows the same parsing rule as TYPE.
                Sex = (TableEnum.SexType)Enum.Parse(typeof(TableEnum.SexType), Convert.ToString(dict["SEX"]), true);
            }
        }
}
