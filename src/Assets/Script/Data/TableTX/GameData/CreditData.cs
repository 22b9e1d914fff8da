/*
 * Reads a credit entry's TITLE and STAFF texts from a table row, logging a Unity warning for each
 * one that comes out null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditData  {
	public string Title  {
		get;
		private set;
	}
	public string Staff  {
		get;
		private set;
	}		
	public bool Parse(IDictionary dict)
    {
        Title = Convert.ToString(dict["TITLE"]);
        if (string.IsNullOrEmpty(Title))
        {
            Debug.LogWarning("Founded CreditData Title is empty" );
        }
        Staff = Convert.ToString(dict["STAFF"]);
        if (string.IsNullOrEmpty(Staff))
        {
            Debug.LogWarning("Founded CreditData Staff is empty");
        }
        // Returns true in every case.
        return true;
    }
}
