/*
 * Stores event rows as a ScriptableObject in named sheets. Each Param row gives the age and month,
 * integer stat, renown and likability values, the background, music and prefab names, the text and
 * choices, and the results to apply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 EventNo;
		public Int32 Age;
		public Int32 Month;
		public String event_name;
		public String event_type;
		public Int32 event_str;
		public Int32 event_int;
		public Int32 event_dex;
		public Int32 event_apl;
		public Int32 event_mrl;
		public Int32 event_renown;
		public Int32 Likability;
		public String event_background;
		public String event_bgm;
		public String prefab;
		public String message;
		public String choices;
		public String face_no;
		public String NextLine;
		/// <summary>
		/// Every result field is a string, as are choices and face_no, unlike the integer stat
		/// fields above, so code reading them must parse the text.
		/// </summary>
		public String Result_Message;
		public String result_str;
		public String result_int;
		public String result_dex;
		public String result_apl;
		public String result_mrl;
		public String result_fatigue;
		public String result_renown;
		public String result_Likability;
		public String result_money;
		public String result_item;
		public String ending_flg;
		public String toast_message;
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
