/*
 * Stores schedule activity rows as a ScriptableObject in named sheets. Each Param row gives stat
 * and fatigue changes, a reward, body-size changes, a success rate, per-stage flags, an icon, a
 * place and action text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScheduleDatas : ScriptableObject {
	[Serializable]
	public class Param {
		public String	name;
		public Int32	type;
		public Int32	status_str;
		public Int32	status_int;
		public Int32	status_dex;
		public Int32	status_apeal;
		public Int32	status_moral;
		public Int32	status_fatigue;
		public Int32	reward;
		public Single	height;
		public Single	weight;
		public Single	bust;
		public Single	waist;
		public Single	hip;
		public Int32	success_rate;
		/// <summary>
		/// There are four separate flags, one for each stage index from 0 to 3, rather than an
		/// array.
		/// </summary>
		public Boolean	stage_flg_0;
		public Boolean	stage_flg_1;
		public Boolean	stage_flg_2;
		public Boolean	stage_flg_3;
		public String	icon;
		public Int32	actionPlace;
		public String	actionText;
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
