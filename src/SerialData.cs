using UnityEngine;
using System.Collections;

public class SerialData{
	
	/// <summary>
	/// シリアルコードの入力できる一覧
	/// </summary>
	public ArrayList serialCode;
	
	/// <summary>
	/// 存在しないコードが入力されたとき
	/// </summary>
	public const string BADCODE_MESSAGE = "\r\nそのシリアルコードは存在しません。";
	
	/// <summary>
	/// 使用済のコードが入力されたとき
	/// </summary>
	public const string GOTCODE_MESSAGE = "\r\nそのシリアルコードは使用済です。";
	
	/// <summary>
	/// Each code is one SerialDataBase entry; the key is the exact text the player types.
	/// </summary>
	public SerialData(){
		serialCode= new ArrayList();
		
		SerialDataBase serial;
		
		//===========================================================================
		//初期クリスタル10個
		
		serial = new SerialDataBase();
		serial.key = "ポケガはじめました";
		serial.rewardType = (int)REWARD_TYPE.Crystal;
		// With rewardType Crystal, rewardItems is the crystal count given, here 10.
		serial.rewardItems = 10;
		serial.rewardMessage = "事前予約ありがとうございます！\r\n\r\nクリスタルの原石を10個手に入れました！";
		serialCode.Add( serial );
		
		
	}
	
	/// <summary>
	/// シリアルデータの定義。これの集合体としてシリアルデータは使われる
	/// </summary>
	public class SerialDataBase{
		/// <summary>
		/// 入力される文字列
		/// </summary>
		public string key;
		
		/// <summary>
		/// 報酬のタイプ
		/// </summary>
		public int rewardType;
		/// <summary>
		/// 報酬がアイテムのときのナンバー
		/// </summary>
		public int rewardItemNo;
		/// <summary>
		/// 個数
		/// </summary>
		public int rewardItems;
		/// <summary>
		/// 報酬を受け取ったときのメッセージ
		/// </summary>
		public string rewardMessage;
		
	}
	/// <summary>
	/// Stored as int in rewardType, so reordering these members changes the meaning of existing
	/// entries.
	/// </summary>
	public enum REWARD_TYPE{
		Crystal,
		Money,
		Item
	}
}
