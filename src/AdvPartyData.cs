/*
 * Holds adventure party rows as a ScriptableObject asset. The rows sit in named sheets, and each
 * Param row gives the integer occurrence rates for one party.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdvPartyData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 partyNo;		// パーティ番号
		public String name;			// パーティ
		/// <summary>
		/// The r1_ fields cover which encounter happens. The r2_1_ fields cover the battle result,
		/// and the r2_2_ fields cover what is found.
		/// </summary>
		public Int32 r1_enemy;		// 戦闘発生率
		public Int32 r1_boss;		// ボス発生率
		public Int32 r1_treasure;	// 宝物発生率
		public Int32 r1_none;		// 何もないよ発生率
		public Int32 r2_1_victory;	// 戦闘勝利
		public Int32 r2_1_lose;		// 戦闘敗北
		public Int32 r2_2_item;		// 戦利品発見
		public Int32 r2_2_money;	// お金発見
		public Int32 r2_2_trap;		// トラップ発生
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
