/*
 * Serial code popup. Start loads a code list from Constant.SERIAL_CODE_FILE_ANDROID with WWW, and
 * OK matches the typed text against it. An unused match adds crystal or money to GameData, saves,
 * marks the code in PlayerPrefs and shows the reward text in a rewardWindowPref instance. Used or
 * unknown codes get a notice in that window instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SerialCodeWindow : MonoBehaviour {
	GameData gameData;

	public InputField ifSerial;

	SerialData serialData;

	public GameObject rewardWindowPref;

	string serialFile;

	string[] serialCodeArray;

	private const string YOYAKU_TOP_10 = "ポケガはじめました";

	void Awake () {
		transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
	}

	void Start () {
		serialData = new SerialData();
		GetSerialCode();
	}

	/// <summary>
	/// OK ボタン押下
	/// </summary>
	public void TapOK () {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

		JudgementSerialCode();
	}

	/// <summary>
	/// Cancel ボタン押下
	/// </summary>
	public void TapCancel () {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Object.Destroy(this.gameObject);
	}

	/// <summary>
	/// シリアルコードのファイルパスを決める
	/// </summary>
	void GetSerialCode () {
		serialFile = Constant.SERIAL_CODE_FILE_ANDROID;
		StartCoroutine("CreateSerialCode");
	}


	/// <summary>
	/// シリアルコードファイルを読み込む
	/// </summary>
	IEnumerator CreateSerialCode () {
		WWW www = new WWW(serialFile);
		yield return www;

		if (string.IsNullOrEmpty(www.error)) {
			if (www.text != null && www.text.Trim() != string.Empty) {
				// Trimming first avoids an empty last entry. The array stays null if loading fails
				// or the text is blank.
				serialCodeArray = www.text.Trim().Split('\n');
			}
		}
	}

	/// <summary>
	/// 入力されたシリアルコードの判定
	/// </summary>
	void JudgementSerialCode () {
		bool codeFound = false;

		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		// For this one input only, a SerialData entry with the same key and a set serialGetAry
		// flag gives the used notice; otherwise the file is checked.
		if (ifSerial.text == YOYAKU_TOP_10) {
			for (int i = 0; serialData.serialCode.Count > i; i++) {
				SerialData.SerialDataBase s = (SerialData.SerialDataBase)serialData.serialCode[i];
				if (ifSerial.text == s.key && gameData.serialGetAry[i] == true) {
					AcquiredWindow();
					return;
				}
			}
		}

		// If OK is pressed before the file has loaded, the array is still null, this loop is
		// skipped and the code is reported as missing.
		for (int i = 0; serialCodeArray != null && serialCodeArray.Length > i; i++) {
			// Lines read code:type:amount:message, where type 0 adds to crystal and type 1 adds to
			// money. So "ABC:1:500:Got {0}" adds 500 money and shows "Got 500".
			string[] split = serialCodeArray[i].Split(":"[0]);
			if (ifSerial.text == split[0].Trim()) {
				codeFound = true;
				if (PlayerPrefs.GetInt(split[0], 0) == 0) {
					if (int.Parse(split[1]) == 0)
						gameData.crystal = gameData.crystal + int.Parse(split[2]);
					if (int.Parse(split[1]) == 1)
						gameData.money = gameData.money + int.Parse(split[2]);

					GameObject obj = Instantiate(rewardWindowPref);
					string message = string.Format(split[3], split[2]);
					obj.SendMessage("InitMessage", message.Replace("[改行]", "\n"));
					gameData.Save();
					PlayerPrefs.SetInt(split[0], 1);
					PlayerPrefs.Save();
				} else {
					AcquiredWindow();
				}
				break;
			}
		}

		if (false == codeFound) {
			GameObject obj = Instantiate(rewardWindowPref);
			obj.SendMessage("InitMessage", "\r\nそのシリアルコードは存在しません。");
		}
	}

	/// <summary>
	/// 使用済シリアルの通知
	/// </summary>
	void AcquiredWindow () {
			GameObject obj = Instantiate(rewardWindowPref);
			obj.SendMessage("InitMessage", "\r\nそのシリアルコードは使用済です。");
	}


	// Update is called once per frame
	void Update () {
	}
}
