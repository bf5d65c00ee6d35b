/*
 * Plays the closing story of the active girl and records its result. Start picks the ending
 * number, loads the matching row's background and pages, unlocks the ending in the album, closes
 * the girl's data and saves. PushMsgBox then steps through the pages, shows the ending title and
 * finally loads the NameMaking scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 22才のエンディング（GameManager.endingSet）。娘のエンディングを見せてアルバムに解放し、
/// 娘を終わらせて保存、タップで次の娘の名前入力へ。
/// </summary>
public class EndingManager : MonoBehaviour {

	public Image bgImage;
	public Text text;
	public EndingData endingData;

	/// <summary>
	/// Appended with the row's ending_background to form a Resources path.
	/// </summary>
	private const string ENDING_BG_DIR = "Background/Ending/";

	/// <summary>
	/// Pages of the ending text, split on ',', so a page itself cannot hold a comma.
	/// </summary>
	private string[] messageAry;
	private string endMessage;
	/// <summary>
	/// The index of the page shown; it runs one past the last page for the title and two past to
	/// leave.
	/// </summary>
	private int part;

	void Start () {
		name = "EndingSet";
		transform.SetParent(GameObject.Find("ui_front_place").transform, false);
		transform.localPosition = Vector3.zero;

		GameObject game = GameObject.FindGameObjectWithTag("GameData");
		GameData gameData = game.GetComponent<GameData>();
		SaveData.GirlsData girl = gameData.activeGirl;

		// イベントで決まったエンディング（ending_flg）、なければ最後の成長の型（1～5）
		int endingNo = girl.specialEnding;
		if (endingNo == 0) {
			endingNo = girl.stage_3;
		}

		// Falls back to the first row when no row matches endingNo.
		EndingData.Param param = endingData.sheets[game.GetComponent<LocalizeData>().localType].list[0];
		foreach (EndingData.Param row in endingData.sheets[game.GetComponent<LocalizeData>().localType].list) {
			if (row.EndingNo == endingNo) {
				param = row;
				break;
			}
		}

		bgImage.sprite = Resources.Load<Sprite>(ENDING_BG_DIR + param.ending_background);
		messageAry = param.message.Replace("[娘]", girl.name).Split(',');
		endMessage = param.end_message;
		part = 0;
		text.text = messageAry[0];

		SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.ENDING, 0.6f, true);

		// アルバムに解放して次の娘へ
		if (endingNo < gameData.unlockEndingData.Length) {
			gameData.unlockEndingData[endingNo] = true;
		}
		// Ending, unlocking and saving happen in Start, before any tap, so they are stored even if
		// the player quits during the text.
		gameData.EndGirlData(endingNo);
		gameData.SaveAllData();
	}

	// タップで次のページ、最後にエンディング名、その次で名前入力へ
	public void PushMsgBox () {
		part++;
		if (part < messageAry.Length) {
			text.text = messageAry[part];
		} else if (part == messageAry.Length) {
			text.text = endMessage;
		} else {
			SceneManager.LoadScene("NameMaking");
		}
	}
}
