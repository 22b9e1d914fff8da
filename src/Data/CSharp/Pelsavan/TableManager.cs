/*
 * Loads game tables from JSON text assets in Resources into one static TableManager and serves
 * lookups from it. TablePath turns each enum member into a resource path. Load builds the instance
 * and fills it in a fixed order: the data tables, then the string table, then the config tables.
 * It then checks that balance and AI config exist for the requested version. The static getters
 * read the shared dictionaries afterward, so Load must have returned true before any getter other
 * than GetGameData and GetString is called.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Pelsavan.Table;

// The file path looked up by TableManger
public class TablePath {
	
	/// <summary>
	/// Prefix for Resources.Load paths, so every table must sit under a Resources folder as
	/// Data/&lt;enum name&gt;.
	/// </summary>
	private const string dirPath = "Data/";

	public enum ConfigTable {
		Table_Setting_Balance = 0,
		Table_Setting_AI = 1,
	}

	/// <summary>
	/// Adding a member here also needs a matching case in CreateGameData, otherwise its rows are
	/// built as plain TableData.
	/// </summary>
	public enum DataTable {
		Table_Data_Region = 0,
		Table_Data_Force = 1,
		Table_Data_Member = 2,
		Table_Data_Option = 3,
		Table_Data_Cheet = 4,
		Table_Data_ForceType = 5,
		Table_Data_Mission = 6,
	}

	public enum StringTable {
		Table_STR_String = 0,
	}

	/// <summary>
	/// The enum name doubles as the path and the JSON root key, e.g. Table_Data_Region gives
	/// "Data/Table_Data_Region".
	/// </summary>
	public static string GetPath(DataTable table) {
		return dirPath + table.ToString();
	}

	public static string GetPath(StringTable table) {
		return dirPath + table.ToString();
	}

	public static string GetPath(ConfigTable table) {
		return dirPath + table.ToString();
	}

}

namespace Pelsavan.Table {

    public class TableManager {
    
	    /// <summary>
	    /// Keyed by row Name; holds rows from every data table together, so names must be unique
	    /// across all tables, not just within one.
	    /// </summary>
	    private Dictionary<string, TableData> dicGameData;
	    /// <summary>
	    /// Maps row Id to Name, so an Id lookup goes through this and then through dicGameData.
	    /// </summary>
	    private Dictionary<int, string> dicDataIndex;
	    private Dictionary<string, StringData> dicString;
		private Dictionary<string, Color> dicColor;
	    /// <summary>
	    /// Keyed by Type + "_" + Name of each config row.
	    /// </summary>
	    private Dictionary<string, ConfigData> dicConfig;

	    private static TableManager instance = null;
	    
	    private int ver;

	    /// <summary>
	    /// A second call returns true at once and keeps the first version, even if a different ver
	    /// is passed.
	    /// </summary>
	    public static bool Load(int ver) {

	    	if (instance != null)
	    		return true;

	    	instance = new TableManager();
	    	
	    	if (instance.Init(ver) == false) {
	    		Debug.LogError("[TableManager] 테이블 매니저 초기화 실패!!!");
	    		// Clearing instance on any failure lets a later Load retry from scratch instead of
	    		// leaving a half-filled manager visible.
	    		instance = null;
	    		return false;
			}

			foreach (TablePath.DataTable key in Enum.GetValues(typeof(TablePath.DataTable))) {
				if(instance.LoadData(key) == false) {
		    		Debug.LogError("[TableManager] 테이블 데이터 로딩 실패. 오류 테이블: " + key.ToString());
					instance = null;
					return false;
	    		}
			}

			foreach (TablePath.StringTable key in Enum.GetValues(typeof(TablePath.StringTable))) {
				if(instance.LoadString(key) == false) {
		    		Debug.LogError("[TableManager] 테이블 데이터 로딩 실패. 오류 테이블: " + key.ToString());
					instance = null;
					return false;
	    		}
			}

			foreach (TablePath.ConfigTable key in Enum.GetValues(typeof(TablePath.ConfigTable))) {
				if(instance.LoadConfig(key) == false) {
		    		Debug.LogError("[TableManager] 테이블 데이터 로딩 실패. 오류 테이블: " + key.ToString());
					instance = null;
					return false;
	    		}
			}

			// Runs only after all config tables are loaded, because GetConfigBalance and
			// GetConfigAi read dicConfig and the version.
			ConfigData_Balance balanceData = GetConfigBalance();
			// A Name of "ver_999" here is logged as missing data, but Load still reports success.
			if (balanceData.Name.Equals("ver_999")) {
				Debug.LogError("[TableManager] 밸런스 데이터 없음. ver: " + ver);
			}

			ConfigData_AI aiData = GetConfigAi();
			if (aiData.Name.Equals("ver_999")) {
				Debug.LogError("[TableManager] AI 데이터 없음. ver: " + ver);
			}

			return true;
	   }
	    

        /// <summary>
        /// Load assigns instance before calling this, so instance and this are the same object, and
        /// ver and the dictionaries all land on the object Load publishes.
        /// </summary>
        private bool Init(int _ver) {

			if (instance == null)
				instance = new TableManager();

			ver = _ver;
			instance.dicGameData = new Dictionary<string, TableData>();
			instance.dicDataIndex = new Dictionary<int, string>();
			instance.dicString = new Dictionary<string, StringData>();
			instance.dicColor = new Dictionary<string, Color>();
			instance.dicConfig = new Dictionary<string, ConfigData>();

			return true;
	    }

		private bool LoadData(TablePath.DataTable key) {

			string path = TablePath.GetPath(key);
			// Resources.Load takes the path without a file extension; a missing asset or one that
			// is not a TextAsset both give null.
			TextAsset jsonFile = Resources.Load(path) as TextAsset;
			
			if (!jsonFile) {
				Debug.LogWarning("[TableManager] 데이터 파일이 없음 - path: " + path);
				return false;
			}

			string json = jsonFile.text;
			IDictionary tableDic = Json.Deserialize( json ) as IDictionary;
			
			if (tableDic == null) {
	    		Debug.LogWarning("[TableManager] 데이터 파일이 손상되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			// The JSON root must be an object whose key equals the enum name and whose value is an
			// array of row objects.
			IList jsonArray = tableDic[ key.ToString() ] as IList;
			
			if (jsonArray == null) {
	    		Debug.LogWarning("[TableManager] 키가 잘못되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			// A row that throws, or an element that is not an object and so breaks the cast, is
			// logged, but the file still counts as loaded.
			foreach(IDictionary dict in jsonArray) {
	    		try {
			        TableData newData = CreateGameData(key, dict);
			        // On a duplicate Id the first row's name is kept. A later row can still enter
			        // dicGameData under a new name, but it cannot be found by Id.
			        if (dicDataIndex.ContainsKey(newData.Id)) {
			        	Debug.LogWarning(string.Format("[TableManager] Id가 중복된 데이터 발견 - 테이블:{0} ID:{1}", key, newData.Id));
			        } else {
			        	dicDataIndex.Add(newData.Id, newData.Name);
			        }

			        if (dicGameData.ContainsKey(newData.Name)) {
			        	Debug.LogWarning(string.Format("[TableManager] name이 중복된 데이터 발견 - 테이블:{0} ID:{1} name:{2}", key, newData.Id, newData.Name));
			        } else {
			        	dicGameData.Add(newData.Name, newData);
			        }
	    		}
	    		catch (Exception e) {
			    	Debug.LogWarning("[TableManager] 잘못된 데이터 발견 - 테이블: " + key);
			        Debug.LogException(e);
	    		}
    		}

			// Unloaded on every path after a successful load, since the parsed rows no longer need
			// the text.
			Resources.UnloadAsset(jsonFile);

			return true;
		}

		private bool LoadString(TablePath.StringTable key) {
			
			string path = TablePath.GetPath(key);
			TextAsset jsonFile = Resources.Load(path) as TextAsset;

			if (!jsonFile) {
				Debug.LogWarning("[TableManager] 데이터 파일이 없음 - path: " + path);
				return false;
			}

			string json = jsonFile.text;
			IDictionary tableDic = Json.Deserialize( json ) as IDictionary;

			if (tableDic == null) {
	    		Debug.LogWarning("[TableManager] 데이터 파일이 손상되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			IList jsonArray = tableDic[ key.ToString() ] as IList;
			
			if (jsonArray == null) {
	    		Debug.LogWarning("[TableManager] 키가 잘못되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			foreach(IDictionary dict in jsonArray) {
	    		try {
			        StringData newData = CreateStringData(dict);
			        if (dicString.ContainsKey(newData.Name)) {
			        	Debug.LogWarning(string.Format("[TableManager] name이 중복된 문자열 발견 - 테이블:{0} name:{1}", key, newData.Name));
			        } else {
			        	dicString.Add(newData.Name, newData);
			        }
	    		}
	    		catch (Exception e) {
			    	Debug.LogWarning("[TableManager] 잘못된 데이터 발견 - 테이블: " + key);
			        Debug.LogException(e);
	    		}
    		}
			Resources.UnloadAsset(jsonFile);

			return true;
		}
		
		private bool LoadConfig(TablePath.ConfigTable key) {
			
			string path = TablePath.GetPath(key);
			TextAsset jsonFile = Resources.Load(path) as TextAsset;

			if (!jsonFile) {
				Debug.LogWarning("[TableManager] 데이터 파일이 없음 - path: " + path);
				return false;
			}

			string json = jsonFile.text;
			IDictionary tableDic = Json.Deserialize( json ) as IDictionary;

			if (tableDic == null) {
	    		Debug.LogWarning("[TableManager] 데이터 파일이 손상되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			IList jsonArray = tableDic[ key.ToString() ] as IList;
			
			if (jsonArray == null) {
	    		Debug.LogWarning("[TableManager] 키가 잘못되었음 - key: " + key);
				Resources.UnloadAsset(jsonFile);
				return false;
			}

			foreach(IDictionary dict in jsonArray) {
	    		try {
			        ConfigData newData = CreateConfigData(key, dict);
			        // For example, Type Balance and Name "ver_3" give "Balance_ver_3".
			        // GetConfigBalance builds the same string from the version, so Type's text
			        // must match the ConfigType name.
			        if (dicConfig.ContainsKey(newData.Type+"_"+newData.Name)) {
			        	Debug.LogWarning(string.Format("[TableManager] name이 중복된 문자열 발견 - 테이블:{0} name:{1}", key, newData.Name));
			        } else {
			        	dicConfig.Add(newData.Type+"_"+newData.Name, newData);
			        }
	    		}
	    		catch (Exception e) {
			    	Debug.LogWarning("[TableManager] 잘못된 데이터 발견 - 테이블: " + key);
			        Debug.LogException(e);
	    		}
    		}
			Resources.UnloadAsset(jsonFile);

			return true;
		}

        /// <summary>
        /// Chooses the row class from the table the row came from; unknown keys fall back to the
        /// base TableData.
        /// </summary>
        private TableData CreateGameData(TablePath.DataTable key, IDictionary dict) {
		   	switch (key) {
		   		case TablePath.DataTable.Table_Data_Region:
		   			return new TableData_Region(dict);
		   		case TablePath.DataTable.Table_Data_Force:
		   			return new TableData_Force(dict);
		   		case TablePath.DataTable.Table_Data_Member:
		   			return new TableData_Member(dict);
		   		case TablePath.DataTable.Table_Data_Option:
		   			return new TableData_Option(dict);
		   		case TablePath.DataTable.Table_Data_Cheet:
		   			return new TableData_Cheet(dict);
		   		case TablePath.DataTable.Table_Data_ForceType:
		   			return new TableData_ForceType(dict);
				case TablePath.DataTable.Table_Data_Mission:
					return new TableData_Mission(dict);
	       	}

		   return new TableData(dict);
	   	}
	   	
	   	private StringData CreateStringData(IDictionary dict) {
		   	 return new StringData(dict);
	   	}
	   	
	   	private ConfigData CreateConfigData(TablePath.ConfigTable key, IDictionary dict) {
		   	 switch (key) {
		   		 case TablePath.ConfigTable.Table_Setting_Balance:
		   			return new ConfigData_Balance(dict);
		   		 case TablePath.ConfigTable.Table_Setting_AI:
		   			return new ConfigData_AI(dict);
	       	 }
	       	
		   	 return new ConfigData(dict);
	   	}

		/// <summary>
		/// Logs and returns null when the name is null, empty or unknown.
		/// </summary>
		public static TableData GetGameData(string name) {

			if (instance == null) {
				Debug.LogError("[TableManager] 테이블 매니저가 초기화되지 않았습니다.");
				return null;
			}

			TableData data = null;

			if (string.IsNullOrEmpty(name) || !instance.dicGameData.TryGetValue(name, out data)) {
	    		Debug.LogWarning("[TableManager] 데이터 없음 - " + name);
			}

			return data;
		}
		
		/// <summary>
		/// On an unknown id, TryGetValue sets name to null. GetGameData(null) then logs a second
		/// warning and returns null.
		/// </summary>
		public static TableData GetGameData(int id) {

			if (instance == null) {
				Debug.LogError("[TableManager] 테이블 매니저가 초기화되지 않았습니다.");
				return null;
			}

			string name = string.Empty;

			if (!instance.dicDataIndex.TryGetValue(id, out name)) {
	    		Debug.LogError("[TableManager] 게임 데이터 없음 - " + id);
			}

			return GetGameData(name);
		}

		/// <summary>
		/// Unlike the other getters, this returns the key itself, not null, when the manager is not
		/// loaded or the key is missing, so the raw key shows as text.
		/// </summary>
		public static string GetString(string name) {

			if (instance == null) {
				Debug.LogError("[TableManager] 테이블 매니저가 초기화되지 않았습니다.");
				return name;
			}

			if (string.IsNullOrEmpty(name))
				return string.Empty;
			
			StringData data = null;
			
			if (!instance.dicString.TryGetValue(name, out data)) {
	    		Debug.LogError("[TableManager] 문자열 데이터 없음 - " + name);
				return name;
			}
				
			// Languages other than Korean, Japanese and English fall back to the English column.
			switch (Application.systemLanguage) {
				case SystemLanguage.Korean:
					return data.Kor;
				case SystemLanguage.Japanese:
					return data.Jap;
				case SystemLanguage.English:
					return data.Eng;
			}
			
			return data.Eng;
		}
		
		/// <summary>
		/// Returns every Force row whose Position equals guName, leaving out test rows; no match
		/// gives an empty list.
		/// </summary>
		public static List<TableData_Force> GetAllSchoolData(string guName) {

			List<TableData_Force> lst = new List<TableData_Force>();

			// Search by guName first
			foreach (var data in instance.dicGameData) {

				TableData_Force school = data.Value as TableData_Force;
				if (null == school) continue;

				// ignore test data
				if (school.Name.Contains("test_") || school.Name.Contains("_test")) continue;

				if (false == school.Position.Equals(guName)) continue;
				lst.Add(school);
			}

			if (0 == lst.Count) {
				foreach (var data in instance.dicGameData) {

					TableData_Force school = data.Value as TableData_Force;
					if (null == school) continue;

					// ignore test data
					if (school.Name.Contains("test_") || school.Name.Contains("_test")) continue;

					if (false == school.Position.Equals(guName)) continue;
					lst.Add(school);
				}
			}

			return lst;
		}

		/// <summary>
		/// Collects every Region row from the shared dictionary by its runtime type, leaving out
		/// names containing "test_" or "_test".
		/// </summary>
		public static List<TableData_Region> GetAllGuData() {
			List<TableData_Region> lst = new List<TableData_Region>();
			
			foreach (var data in instance.dicGameData) {
	
				TableData_Region gu = data.Value as TableData_Region;
				
				if (null == gu) continue;
	
				// ignore test data
				if (gu.Name.Contains("test_") || gu.Name.Contains("_test")) continue;
	
				lst.Add(gu);
			}

			return lst;
		}

		/// <summary>
		/// Collects Member rows, using the same runtime-type check and test-name filter as
		/// GetAllGuData.
		/// </summary>
		public static List<TableData_Member> GetAllStudentData() {
			List<TableData_Member> lst = new List<TableData_Member>();
			
			foreach (var data in instance.dicGameData) {
	
				TableData_Member student = data.Value as TableData_Member;
				
				if (null == student) continue;
	
				// ignore test data
				if (student.Name.Contains("test_") || student.Name.Contains("_test")) continue;
	
				lst.Add(student);
			}

			return lst;
		}

		public static List<GameData_Credit> GetCreditList() {
			List<GameData_Credit> lst = new List<GameData_Credit>();
			
			return lst;
		}
		
		/// <summary>
		/// With ver 3 the key is "Balance_ver_3". When it is missing, an error is logged and a new
		/// default object is returned instead of null.
		/// </summary>
		public static ConfigData_Balance GetConfigBalance() {
			var key = TableEnum.ConfigType.Balance.ToString() + "_ver_" + instance.ver;
			if (instance.dicConfig.ContainsKey(key)) {
				return instance.dicConfig[key] as ConfigData_Balance;
			}
	    	Debug.LogError("[버전 에러] 설정 버전이 잘못되어 밸런스 데이터를 기본값으로 가져옵니다.");
			return new ConfigData_Balance();
		}

		/// <summary>
		/// Same lookup as GetConfigBalance but with the AI prefix, e.g. "AI_ver_3".
		/// </summary>
		public static ConfigData_AI GetConfigAi() {
			var key = TableEnum.ConfigType.AI.ToString() + "_ver_" + instance.ver;
			if (instance.dicConfig.ContainsKey(key)) {
				return instance.dicConfig[key] as ConfigData_AI;
			}
	    	Debug.LogError("[버전 에러] 설정 버전이 잘못되어 AI 데이터를 기본값으로 가져옵니다.");
			return new ConfigData_AI();
		}

		public static int GetVersion() {
			return instance.ver;
		}

		/// <summary>
		/// With ver 3 this gives "ver_3", the same Name part used in the config keys.
		/// </summary>
		public static string GetVersionName() {
			return "ver_"+instance.ver;
		}

        /// <summary>
        /// Picks Option rows by runtime type; unlike the other list getters, test-named rows are
        /// not filtered out.
        /// </summary>
        public static List<TableData_Option> GetOptionList() {
		
		    List<TableData_Option> lst = new List<TableData_Option>();

		    foreach (var data in instance.dicGameData) {
			    TableData_Option opt = data.Value as TableData_Option;
			    if (opt != null) {
				    lst.Add(opt);
			    }
		    }

		    return lst;
	    }

        /// <summary>
        /// Picks Mission rows by runtime type with no test-name filter; the order follows the
        /// dictionary's enumeration.
        /// </summary>
        public static List<TableData_Mission> GetMissionList()
        {

            List<TableData_Mission> lst = new List<TableData_Mission>();

            foreach (var data in instance.dicGameData)
            {
                TableData_Mission mission = data.Value as TableData_Mission;
                if (mission != null)
                {
                    lst.Add(mission);
                }
            }

            return lst;
        }
	}
}
