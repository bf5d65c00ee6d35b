/*
 * Stores tutorial lines as a ScriptableObject in named sheets. Each Param row gives a number, a
 * speaker name and the message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialMessageData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 tutoNo;	// No
		public String speaker;
		public String message;	// メッセージ
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
