/*
 * Keeps the running game state as plain fields on a persistent GameObject and moves it to and from
 * the save holders. Save, SaveMemory, SaveAdvParty and SaveSystem each copy fields into their
 * holder and hand it to the FileController on the same GameObject, which keys it in PlayerPrefs.
 * Those holders are created by New for a fresh game or by Load from storage, so one of them runs
 * before any save. Collections and arrays are shared by reference with the holders, not copied.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GameData : MonoBehaviour {
	private FileController file;
	public SaveData saveData;
	public SaveMemoryData saveMemoryData;
	public SaveAdvPartyData saveAdvPartyData;
	public ArrayList itemList = new ArrayList();
	public ArrayList shopItemList = new ArrayList();
	public ArrayList girlAryData;
	public SaveData.GirlsData activeGirl;
	public SaveSystemData systemData;
	public int crystal = 0;
	public int money;
	public int year;
	public int month;
	public int week;
	public bool clothesFlg = true;
	public int maxCarry;
	public bool[] itemCompAry;

	public bool[,] unlockStageData;
	public bool[] unlockEndingData;

	public int uniqueItemNo;
	public string shopYearMonth;
	public bool advAvailableFlg;
	public DateTime advLastDate;
	public bool[] serialGetAry;
	public DateTime lastShareCrystalDay;
	public bool[] reformAry;
	public int reformNo;
	public bool[] costumeAry;
	public int costumeNo;
	public DateTime crystalMovieTime;
	//db管理キー
	public string dbTransferID;
	//クリスタル料金
	public string[] crystalPrice_platform = new string[4];
	public string dbTransferCode;
	/// <summary>
	/// Renames the object and keeps it across scene loads. The file field is looked up here, on
	/// this same GameObject, before any save or load call uses it.
	/// </summary>
	void Awake()
	{

		name = "GameData";
		file = GetComponent<FileController>();
		DontDestroyOnLoad(gameObject);


	}

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Writes the main, memory, adventure-party and system stores in turn, each flushed to disk by
	/// its FileController call.
	/// </summary>
	public void SaveAllData()
	{
		Save();
		SaveMemory();
		SaveAdvParty();
		SaveSystem();
	}

	public void Save()
	{
		saveData.girlsArray = girlAryData;
		saveData.girl = activeGirl;
		saveData.money = money;
		saveData.nowYear = year;
		saveData.nowMonth = month;
		saveData.nowWeek = week;
		saveData.itemArray = itemList;
		saveData.unqItemNo = uniqueItemNo;
		saveData.shopItemArray = shopItemList;
		saveData.shopYearMonth = shopYearMonth;
		saveData.maxCarry = maxCarry;
		saveData.itemCompAry = itemCompAry;
		saveData.serialGetAry = serialGetAry;
		saveData.lastShareCrystalDay = lastShareCrystalDay;
		saveData.reformAry = reformAry;					// ６着目以降改装情報
		saveData.reformNo = reformNo;						// ６着目以降着せ替えているか
		saveData.costumeAry = costumeAry;					// コスチューム着用可否
		saveData.costumeNo = costumeNo;						// コスチューム着用中の衣装
		saveData.crystalMovieTime = crystalMovieTime;
		saveData.crystal = crystal;
		saveData.dbTransferID = dbTransferID;
		saveData.dbTransferCode = dbTransferCode;
		file.save(saveData);
	}

	public void SaveMemory()
	{
		saveMemoryData.unlockStage = unlockStageData;
		saveMemoryData.unlockEnding = unlockEndingData;
		
		file.saveMemory(saveMemoryData);
	}

	public void SaveAdvParty()
	{
		saveAdvPartyData.lastAdvTime = advLastDate;
		saveAdvPartyData.advAvailableFlg = advAvailableFlg;
		
		file.saveAdvParty(saveAdvPartyData);
	}

	public void SaveSystem()
	{
		file.saveSystem(systemData);
	}

	public void New()
	{
		// Builds fresh holders and copies their initial values into the fields; nothing reaches
		// PlayerPrefs until a Save call.
		systemData = new SaveSystemData();
		saveData = new SaveData();
		saveMemoryData = new SaveMemoryData();
		saveAdvPartyData = new SaveAdvPartyData();
		
		girlAryData = saveData.girlsArray;
		activeGirl = saveData.girl;
		money = saveData.money;
		year = saveData.nowYear;
		month = saveData.nowMonth;
		week = saveData.nowWeek;
		
		unlockStageData = saveMemoryData.unlockStage;
		unlockEndingData = saveMemoryData.unlockEnding;

		itemList = saveData.itemArray;
		uniqueItemNo = saveData.unqItemNo;
		shopItemList = saveData.shopItemArray;
		shopYearMonth = saveData.shopYearMonth;
		maxCarry = saveData.maxCarry;
		itemCompAry = saveData.itemCompAry;
		serialGetAry = saveData.serialGetAry;
		lastShareCrystalDay = saveData.lastShareCrystalDay;
		crystal = saveData.crystal;
		crystalMovieTime = saveData.crystalMovieTime;
		dbTransferID = saveData.dbTransferID;
		dbTransferCode = saveData.dbTransferCode;
	}

	public void Load()
	{
		// Each store missing from PlayerPrefs falls back to a new holder, so a first launch loads
		// the holders' defaults.
		systemData = file.loadSystem();
		if (systemData == null) {
		systemData = new SaveSystemData();
		}
		
		saveData = file.load();
		if(saveData == null) {
		saveData = new SaveData();
		}
		
		saveMemoryData = file.loadMemory();
		if(saveMemoryData == null) {
			saveMemoryData = new SaveMemoryData();
		}
		
		saveAdvPartyData = file.loadAdvParty();
		if(saveAdvPartyData == null) {
			saveAdvPartyData = new SaveAdvPartyData();
		}
		
		girlAryData = saveData.girlsArray;
		activeGirl = saveData.girl;
		money = saveData.money;
		year = saveData.nowYear;
		month = saveData.nowMonth;
		week = saveData.nowWeek;

		unlockStageData = saveMemoryData.unlockStage;
		unlockEndingData = saveMemoryData.unlockEnding;
		
		itemList = saveData.itemArray;
		uniqueItemNo = saveData.unqItemNo;
		shopItemList = saveData.shopItemArray;
		shopYearMonth = saveData.shopYearMonth;
		advLastDate = saveAdvPartyData.lastAdvTime;
		advAvailableFlg = saveAdvPartyData.advAvailableFlg;
		maxCarry = saveData.maxCarry;
		itemCompAry = saveData.itemCompAry;
		serialGetAry = saveData.serialGetAry;
		lastShareCrystalDay = saveData.lastShareCrystalDay;
		reformAry = saveData.reformAry;
		// Older saves hold six reform slots. A null array becomes 100 false slots, and a six-slot
		// one is copied into the first six of 100: for example [T,F,T,F,F,F] keeps those values at
		// indexes 0 to 5, with 6 to 99 false. Any other length is kept as is.
		if (reformAry == null) {
			reformAry = new bool[100];
		} else if(reformAry.Length == 6) {
			bool[] oldReformAry = reformAry;
			reformAry = new bool[100];
			for(int i=0; i<oldReformAry.Length; i++) {
				reformAry [i] = oldReformAry[i];
			}
		}
		reformNo = saveData.reformNo;
		costumeAry = saveData.costumeAry;
		// Same widening for the costume slots.
		if (costumeAry == null) {
			costumeAry = new bool[100];
		} else if(costumeAry.Length == 6) {
			bool[] oldCostumeAry = costumeAry;
			costumeAry = new bool[100];
			for(int i=0; i<oldCostumeAry.Length; i++) {
				costumeAry [i] = oldCostumeAry[i];
			}
		}
		costumeNo = saveData.costumeNo;
		crystal = saveData.crystal;
		crystalMovieTime = saveData.crystalMovieTime;
		dbTransferID = saveData.dbTransferID;
		dbTransferCode = saveData.dbTransferCode;
	}


	public void EndGirlData (int endingNo)
	{
		activeGirl.ending = endingNo;
		activeGirl.endFlg = true;
		activeGirl.endYear = year;
		activeGirl.endMonth = month;
		
		// An equipItemNo of 0 means nothing is equipped; otherwise the first itemList entry with
		// that itemNo is unequipped. Every entry must be a SaveData.MyItemData, or the foreach
		// cast throws.
		if (activeGirl.equipItemNo != 0) {
			foreach(SaveData.MyItemData item in itemList) {
				if(item.itemNo == activeGirl.equipItemNo) {
					item.equiped = false;
					break;
				}
			}
			activeGirl.equipItemNo = 0;
		}

		// The next girl is born in the current year and month; she becomes activeGirl and is
		// appended to girlAryData, which must not be null.
		SaveData.GirlsData newGirl = new SaveData.GirlsData ();
		newGirl.birthYear = year;
		newGirl.birthMonth = month;
		activeGirl = newGirl;
		
		Debug.Log (girlAryData.Count);
		girlAryData.Add (newGirl);


	}

	/// <summary>
	/// Advances one month, wrapping 12 to 1 and adding a year: year 3 month 12 becomes year 4 month
	/// 1.
	/// </summary>
	public void TowardMonth(){
		month++;
		if(month == 13){
			month = 1;
			year++;
		}
	}
}
