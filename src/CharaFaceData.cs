/*
 * Stores character face rows as a ScriptableObject in named sheets. Each Param row pairs a step
 * and a face graphic number with a message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharaFaceData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 step;		// 段階
		public Int32 face;		// 顔グラ
		public String message;	// メッセージ
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
