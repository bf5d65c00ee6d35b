/*
 * Stores item definitions as a ScriptableObject in named sheets. Each Param row holds an item's
 * shop and price data, stat increases, fatigue and rest effects, body-size changes, description
 * and icon name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemData : ScriptableObject {
	[Serializable]
	public class Param {
		public Int32 item_cd;		// アイテムNo
		public String item_name;	// アイテム名
		public Int32 item_type;		// アイテムタイプ
		public Int32 shop_type;		// アイテムショップタイプ
		public Int32 drop_stage;	// アイテムドロップ段階
		public Int32 buying_price;	// アイテム購入価格
		public Int32 selling_price;	// アイテム売却価格
		public Int32 crystal_price;	// アイテムクリスタル交換額
		public Int32 up_str;		// アイテムストレングス上昇値
		public Int32 up_int;		// アイテムインテリジェンス上昇値
		public Int32 up_dex;		// アイテムデキストリティ上昇値
		public Int32 up_apl;		// アイテムアピール上昇値
		public Int32 up_mrl;		// アイテムモラル上昇値
		public Int32 rst_fatigue;	// アイテム疲労回復値
		public Int32 rtn_month;		// アイテム休止月数
		public Boolean rst_adventure_cd;	// アドベンチャークールタイムリセット
		/// <summary>
		/// Body measurements here are integers, while the matching columns in ScheduleDatas are
		/// Single values, so combining them needs a conversion.
		/// </summary>
		public Int32 height;		// アイテム身長
		public Int32 weight;		// アイテム体重
		public Int32 bust;			// アイテムバスト
		public Int32 waist;			// アイテムウエスト
		public Int32 hip;			// アイテムヒップ
		public Int32 favor;			// アイテム親愛上昇値
		public Int32 bug_size;		// アイテムサイズアップ率
		public String description;		// アイテム説明
		public String icon;			// アイテムアイコン
	}
	
	[Serializable]
	public class Sheet {
		public String name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
