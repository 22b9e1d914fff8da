/*
 * Holds one localized string row: a required NAME plus Korean, English and Japanese texts, each
 * left null when its column is missing from the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class StringData  {
	public readonly string Name;
	public readonly string Kor;
	public readonly string Eng;
	public readonly string Jap;
	public StringData() { }
	public StringData(IDictionary dict)
	{
		Name = Convert.ToString(dict["NAME"]);
		if(dict.Contains("STR_KR")) {
			Kor = Convert.ToString(dict["STR_KR"]);
		}
		if(dict.Contains("STR_EN")) {
			Eng = Convert.ToString(dict["STR_EN"]);
		}
		if(dict.Contains("STR_JP")) {
			Jap =  Convert.ToString(dict["STR_JP"]);
		}
	}
}
