/*
 * Stores ending rows as a ScriptableObject in named sheets. Each Param row gives an ending number,
 * a background name and two message strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EndingData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 EndingNo;
		public String ending_background;
		public String message;
		public String end_message;
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
