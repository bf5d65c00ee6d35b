/*
 * Serializable root of the saved game. It holds money, the in-game date, tutorial and first-play
 * flags, item and shop lists, serial, reform and costume flags, and the girl being raised.
 * GirlsData and MyItemData are nested records for the girl and owned items. The constructor sets
 * up a new game: year 1300, month 1, week 1, 100 money, one default girl, and empty lists and flag
 * arrays.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class SaveData{
	
	// 女の子たちのデータ配列
	public ArrayList girlsArray;
	// 女の子たちの情報
	public GirlsData girl;
	// 所持金
	public int money;
	
	public int maxCarry;

	// クリスタルの原石
	public int crystal;

	// 日付設定
	public int nowYear;	//現在の年
	public int nowMonth;  //現在の月
	public int nowWeek;  //現在の週

	// 初プレイ判別
	public bool firstFlg;
	
	//冒険チュートリアルフラグ
	public bool tutoFlg_adv;
	
	public bool tutoBattleFlg;

	// アイテムリストの作成
	public ArrayList itemArray;

	public int unqItemNo;
	// アイテムの完了フラグ
	public bool[] itemCompAry;

	public string shopYearMonth;
	public ArrayList shopItemArray;	

	public bool[] serialGetAry;
	public DateTime lastShareCrystalDay;

	public bool[] reformAry;
	public int reformNo;

	public bool[] costumeAry;
	public int costumeNo;

	public DateTime crystalMovieTime;

	public string dbTransferID;
	public string dbTransferCode;


	public SaveData(){
		nowYear = 1300;
		nowMonth = 1;
		nowWeek = 1;
		money = 100;
		firstFlg = true;
		tutoFlg_adv = true;	//冒険機能紹介のフラグ
		tutoBattleFlg = true;
		maxCarry = 10;
		// One completion flag per item, with the count from Constant.ITEM_ALL_COUNT.
		itemCompAry = new bool[Constant.ITEM_ALL_COUNT];
		
		
		//女の子たちのリスト作る 
		girlsArray = new ArrayList();
		
		// 現在育てている女の子
		girl = new GirlsData();
		
		// 初期データ反映
		girl.birthYear = nowYear;
		girl.birthMonth = nowMonth;
		// girl and girlsArray[0] refer to the same GirlsData instance, so changes made through
		// girl also show in the list.
		girlsArray.Add(girl);
		

		
		//アイテムリスト作る
		itemArray = new ArrayList();

		// 1週目のショップは、ゲーム側で用意してあげる
		shopItemArray = new ArrayList();
		
		//シリアルは最大100種類受け取れる
		//受けっとたらtrueになり、trueのものはダイアログが出ないようにする（何回も入力してもOKにならない）
		serialGetAry = new bool[100];
		
		//ソーシャル報酬を受け取った日時を保存する
		lastShareCrystalDay = System.DateTime.Now.AddDays(-1);
		
		//リフォームいくつ持っているのかの配列。最初は何も持っていないことにする。最大100。
		reformAry = new bool[100];
		
		//今着ているリフォームの番号。リフォーム着せてないときは０にする
		reformNo = 0;
		
		//着せ替えいくつ持っているのかの配列。最初は何も持っていないことにする。最大100。
		costumeAry = new bool[100];
		
		//今着ている着せ替えの番号。着せ替え着せてないときは０にする
		costumeNo = 0;
		
		//クリスタル動画を見た日時
		crystal = 0;
		crystalMovieTime = new DateTime(2016, 1, 1);
		
		dbTransferID = string.Empty;
		dbTransferCode = string.Empty;
			
	}
	
	[System.Serializable]
	public class GirlsData{
		
		// エンディング用フラグ
		public bool endFlg;
		
		// 名前
		public string name;
		// 年齢
		public int age;
		// 生まれ年
		public int birthYear;
		// 生まれ月
		public int birthMonth;
		// 名声
		public int renown;
		// 体力
		public int strength;
		// 知力
		public int intelligence;
		// 器用さ
		public int dextality;
		// 気品
		public int appeal;
		// 道徳
		public int moral;
		// 身長
		public float height;
		// 体重
		public float weight;
		// バスト
		public float bust;
		// ウエスト
		public float waist;
		// ヒップ
		public float hip;
		// 愛情ゲージ
		public int hart;
		// 疲労度
		public int fatigue;
		// 経過
		public int step;	//何週経過したか
		//段階ごと
		public int stage_1;
		public int stage_2;
		public int stage_3;
		// エンディング
		public int ending;
		//スペシャルエンディング
		public int specialEnding;
		// エンディングチェック用、年
		public int endYear;
		// エンディングチェック用、月
		public int endMonth;
		
		/// <summary>
		/// 読み込まれるアイテムのNo
		/// </summary>
		public long equipItemNo;
		
		/// <summary>
		/// 装備中アイテムの名前
		/// </summary>
		public string equipItemName;
		
		/// <summary>
		/// ステータス上昇値
		/// </summary>
		public int itemStr;
		public int itemInt;
		public int itemDex;
		public int itemApeal;
		public int itemMoral;
		public int itemJobSuccess;
		public int itemLessonSuccess;
		public int itemRestSuccess;
		
		/// <summary>
		/// Fields not set here, such as stage_1–3, ending, specialEnding, endYear, equipItemNo and
		/// the item bonuses, start at 0; equipItemName starts null.
		/// </summary>
		public GirlsData(){
			name = string.Empty;
			//せっかくなので一番始めは12才
			age = 12;
			height = 140;
			weight = 34;
			bust = 50;
			waist = 45;
			hip = 50;
			renown = 0;
			strength = 10;
			intelligence = 10;
			dextality = 10;
			appeal = 10;
			moral = 10;
			fatigue = 0;
			// 各努力値
			hart = 0;
			step = 0;
		}
		
		/// <summary>
		/// Returns the highest stage with a nonzero value, checking 3, then 2, then 1. For example,
		/// stage_1 = 5 and stage_3 = 2 gives STAGE3, and all zero gives STAGE0.
		/// </summary>
		public Constant.GROWTH_STAGE GetStage(){
			
			Constant.GROWTH_STAGE returnStage = Constant.GROWTH_STAGE.STAGE0;
			
			if( stage_3 != 0 ){			// ３段階クオリティ
				returnStage = Constant.GROWTH_STAGE.STAGE3;
			}else if( stage_2 != 0 ){	// ２段階クオリティ
				returnStage = Constant.GROWTH_STAGE.STAGE2;
			}else if( stage_1 != 0 ){	// １段階クオリティ
				returnStage = Constant.GROWTH_STAGE.STAGE1;
			}
			
			return returnStage;
		}
	}	
	
	
	
	[System.Serializable]
	public class MyItemData{
		// アイテムナンバー
		public long itemNo;
		// アイテムの詳細データ
		public ItemData.Param itemDetail;
		// アイテム装備中フラグ
		public bool equiped;
		        
		public MyItemData(){
		}
	}
}
