/*
 * Backs up and restores the five PlayerPrefs save stores through the NCMB data store class
 * SaveData, keyed by an object ID and a ten-character code. MakeTransferID gives GameData an
 * object ID once, BackupDataToNCMB uploads the stored strings under that ID with a new code, and
 * RestoreDataFromNCMB fetches by ID and code and writes the strings back. The calls are
 * asynchronous: the result flags read 0 while pending, 1 on success and 2 on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Security.Cryptography;

public class NCMBClass : MonoBehaviour
{
	private const string ID_CHARS = "0123456789";
	private const string CODE_CHARS = "0123456789abcdefghijklmnopqrstuvwxyz";

	public int backupResultFlg;
	public int restoreResultFlg;

	/// <summary>
	/// A remote object is created only when no ID is held yet; its ObjectId is stored on success,
	/// and a failure leaves the ID empty.
	/// </summary>
	public void MakeTransferID()
	{
		GameData gdata = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
		if (gdata.dbTransferID == null || gdata.dbTransferID.Trim() == string.Empty) 
		{
			NCMB.NCMBObject o = new NCMB.NCMBObject("SaveData");
			o.SaveAsync(delegate(NCMB.NCMBException e){
				if(e == null) 
				{
					gdata.dbTransferID = o.ObjectId;
				}
			});
		}  
	}

	public void BackupDataToNCMB()
	{
		backupResultFlg = 0;
		
		GameData gdata = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		int CODE_LENGTH = 10;
		StringBuilder randomCode = new StringBuilder(CODE_LENGTH);
		RandomNumberGenerator random = RandomNumberGenerator.Create();
		byte[] randomByte = new byte[1];
		
		// Rejection sampling keeps every character equally likely: 256 % 36 is 4, so bytes 252 to
		// 255 are redrawn and the rest map evenly, seven bytes per character.
		for (int i = 0; i < CODE_LENGTH; i++)
		{
			do
			{
				random.GetBytes(randomByte);
			} while (randomByte[0] >= 256 - 256 % CODE_CHARS.Length);
			int pos = randomByte[0] % CODE_CHARS.Length;
			char c = CODE_CHARS[pos];
			randomCode.Append(c);
		}
		// A fresh code is made on every backup, so the previous code stops matching once this save
		// succeeds; it is kept locally only then.
		NCMB.NCMBObject o = new NCMB.NCMBObject("SaveData");
		o.ObjectId = gdata.dbTransferID;
		
		o["code"] = randomCode.ToString();
		// These are the raw Base64 save strings, uploaded exactly as stored.
		o["data"] = PlayerPrefs.GetString("PocketGirl");
		o["memory"] = PlayerPrefs.GetString("PocketGirlMemory");
		o["advparty"] = PlayerPrefs.GetString("PocketGirlAdvParty");
		o["system"] = PlayerPrefs.GetString("PocketGirlSystem");
		o["crystal"] = PlayerPrefs.GetString("PocketGirlCrystal");
		
		o.SaveAsync (delegate(NCMB.NCMBException e) {
			if(e != null)
			{
				backupResultFlg = 2;
			} else {
				gdata.dbTransferCode = randomCode.ToString();
				backupResultFlg = 1;
			}
		});
		
	}

	public void RestoreDataFromNCMB(string id, string cd)
	{
		restoreResultFlg = 0;
		
		GameData gdata = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject> ("SaveData");

		//検索条件の追加
		query.WhereEqualTo ("objectId", id);
		query.WhereEqualTo ("code", cd);
		//データストアでの検索 
		query.FindAsync((List<NCMB.NCMBObject> objList ,NCMB.NCMBException e) => {
			int cnt = 0;
			if(e != null)
			{
				restoreResultFlg = 2;
			}else{
				// Only PlayerPrefs changes here; GameData fields keep their old values until
				// GameData.Load reads the stores again.
				foreach (NCMB.NCMBObject obj in objList) {
					cnt++;
					PlayerPrefs.SetString("PocketGirl", obj["data"].ToString());
					PlayerPrefs.SetString("PocketGirlMemory", obj["memory"].ToString());
					PlayerPrefs.SetString("PocketGirlAdvParty", obj["advparty"].ToString());
					PlayerPrefs.SetString("PocketGirlSystem", obj["system"].ToString());
					PlayerPrefs.SetString("PocketGirlCrystal", obj["crystal"].ToString());
					PlayerPrefs.Save();
				}
				// No match for the ID and code pair counts as failure.
				if (cnt == 0)
				{
					restoreResultFlg = 2;
				} else {
					restoreResultFlg = 1;
				}
			}
		});
	}

	void OnBackupSaved(NCMB.NCMBException e) {
		if(e != null)
		{
			backupResultFlg = 2;
		}else{
			backupResultFlg = 1;
		}
	}
}
