using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using MiniJSON;
using Pelsavan.Table;
using UnityEngine;
using Xunit;

// The data tables: every table loads from the copied Resources, in each language, and a saved game loads back.
public class TableTests
{
	[Fact]
	public void LoadReadsEveryTable()
	{
		Assert.True(TableManager.Load(1));
		foreach (TablePath.DataTable table in Enum.GetValues(typeof(TablePath.DataTable)))
		{
			TextAsset file = Resources.Load(TablePath.GetPath(table)) as TextAsset;
			// Each file's root is keyed by the enum name and holds the rows as a list.
			IList rows = (Json.Deserialize(file.text) as IDictionary)[table.ToString()] as IList;
			Assert.NotEmpty(rows);
			foreach (IDictionary row in rows)
			{
				// each row is read as its table's class, under its own id and name
				TableData data = TableManager.GetGameData(Convert.ToInt32(row["ID"]));
				// Table names map to class names, e.g. Table_Data_Force becomes TableData_Force.
				Assert.Equal(table.ToString().Replace("Table_Data_", "TableData_"), data.GetType().Name);
				Assert.Equal((string)row["NAME"], data.Name);
				// and its texts are in the string table (a missing key comes back as itself)
				foreach (string key in new[] { data.Str, data.Desc }.Where(k => k != null))
				{
					Assert.NotEqual(key, TableManager.GetString(key));
				}
			}
		}
		Assert.Equal("Gangnam-gu", TableManager.GetString("STR_GU_GANGNAM"));
		Assert.Equal("ver_1", TableManager.GetConfigBalance().Name);
		Assert.Equal("ver_1", TableManager.GetConfigAi().Name);
		Assert.True(TableManager.GetConfigAi().ValueList.Count >= 3);

		// every string and the credits read in each of the phone's languages
		TextAsset strings = Resources.Load(TablePath.GetPath(TablePath.StringTable.Table_STR_String)) as TextAsset;
		IList names = (Json.Deserialize(strings.text) as IDictionary)["Table_STR_String"] as IList;
		string[,] languages = { { "Korean", "ko" }, { "Japanese", "ja" }, { "English", "en" } };
		try
		{
			for (int i = 0; i < languages.GetLength(0); i++)
			{
				Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", languages[i, 0]);
				foreach (IDictionary row in names)
				{
					Assert.False(string.IsNullOrEmpty(TableManager.GetString((string)row["NAME"])), languages[i, 0] + " " + row["NAME"]);
				}
				Assert.NotNull(Resources.Load("Text/credit_" + languages[i, 1]) as TextAsset);
			}
		}
		finally
		{
			// Cleared even when an assert fails, so later tests read strings in the default
			// language.
			Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null);
		}
	}

	[Fact]
	public void SavedGameLoadsBack()
	{
		TableManager.Load(1);
		// a new game as the creation screen makes it, and a district the battle adds from the tables
		TableData_Force schoolRow = TableManager.GetGameData("gangnam_high") as TableData_Force;
		Data_Region gu = new Data_Region(TableManager.GetGameData(10001));
		gu.SchoolId = schoolRow.Id;
		Data_Play play = new Data_Play(5, gu, new Data_Force(schoolRow));
		play.GetGuData(10002);
		// Week and Gold move off their starting values so the checks show they were saved, not
		// rebuilt.
		play.Week = 7;
		play.DicSchool[schoolRow.Id].Gold += 123;
		play.Save(5);

		Data_Play loaded = new Data_Play(5, 10001);
		Assert.Equal(7, loaded.Week);
		Assert.Equal(play.DicGu.Keys.OrderBy(x => x), loaded.DicGu.Keys.OrderBy(x => x));
		Assert.Equal(play.DicGu[10002].SchoolId, loaded.DicGu[10002].SchoolId);
		// The district's school must be the very object held in DicSchool, not a separate copy.
		Assert.Same(loaded.DicSchool[loaded.DicGu[10002].SchoolId], loaded.DicGu[10002].SchoolData);
		Assert.Equal(play.DicSchool.Keys.OrderBy(x => x), loaded.DicSchool.Keys.OrderBy(x => x));
		Assert.Equal(play.DicStudent.Values.Select(m => m.Name).OrderBy(x => x), loaded.DicStudent.Values.Select(m => m.Name).OrderBy(x => x));

		Data_Force school = loaded.DicSchool[schoolRow.Id];
		Assert.Equal("Gangnam High", school.Name);
		Assert.Equal(play.DicSchool[schoolRow.Id].Gold, school.Gold);
		Assert.Equal(play.DicSchool[schoolRow.Id].MemberList.Select(m => m.Id), school.MemberList.Select(m => m.Id));
		Assert.Equal(play.DicSchool[schoolRow.Id].Leader.Id, school.Leader.Id);
	}

	[Fact]
	public void ATableThatFailsToLoadLeavesTheTablesUnloaded()
	{
		FieldInfo instance = typeof(TableManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", TablePath.GetPath(TablePath.ConfigTable.Table_Setting_AI) + ".json");
		// Drops the cached TableManager so Load reads the files again instead of returning tables
		// an earlier test loaded.
		instance.SetValue(null, null);
		// Moved rather than deleted so the finally block can put it back for the tests that
		// follow.
		File.Move(file, file + ".gone");
		try
		{
			Assert.False(TableManager.Load(1));
			// the next scene asks again and is told again
			Assert.False(TableManager.Load(1));
		}
		finally
		{
			File.Move(file + ".gone", file);
		}
		// With the file back, loading works again, so the earlier failure is not kept.
		Assert.True(TableManager.Load(1));
		Assert.Equal("ver_1", TableManager.GetConfigAi().Name);
	}
}
