/*
 * Shows and applies the result of a finished adventure. Start parents the window under
 * ui_popup_place and asks the adventure window, found by name, for its AdventureResultData.
 * GetResult adds the stats and money to the active girl and game data, puts items into the bag
 * while space remains, and saves before filling in the texts. CloseResult destroys both windows,
 * restores the main BGM and may offer the reward button and an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The adventure's result window (AdventureProc.resultWindow). Shows what the adventure earned,
/// hands it to the girl and the bag at once and saves; OK closes the adventure back to the main
/// screen.
/// </summary>
public class AdventureResultWindow : MonoBehaviour {

	// インスペクター設定
	public Text battleText;	// 戦闘の結果
	public Text moneyText;	// 手に入れたお金
	public Text statusText;	// 能力の変化
	public Text itemText;	// 手に入れたアイテム

	/// <summary>
	/// Both components are taken from the same GameData-tagged object in Awake.
	/// </summary>
	private GameData gameData;
	private ItemController itemController;

	void Awake () {
		name = "AdventureResultWindow";
		GameObject game = GameObject.FindGameObjectWithTag("GameData");
		gameData = game.GetComponent<GameData>();
		itemController = game.GetComponent<ItemController>();
	}

	/// <summary>
	/// The adventure window must still exist here; only CloseResult destroys it.
	/// </summary>
	void Start () {
		// GameObject ui_popup_place のオブジェクトの子にする
		transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

		AdventureResultData result = GameObject.Find(Constant.GO_ADV_PROC_WINDOW).GetComponent<AdventureProc>().GetAdventureResult();
		GetResult(result);
	}

	/// <summary>
	/// 冒険の成果を娘とカバンに渡して表示し、保存する
	/// </summary>
	private void GetResult (AdventureResultData result) {
		SaveData.GirlsData girl = gameData.activeGirl;

		// 能力
		girl.renown += result.renown;
		girl.strength += result.strength;
		girl.intelligence += result.intelligence;
		girl.dextality += result.dextality;
		girl.appeal += result.appeal;
		girl.moral += result.moral;
		girl.fatigue += result.fatigue;

		// お金
		gameData.money += result.money;

		// アイテム（カバンが一杯なら持ち帰れない）
		string items = string.Empty;
		// Bag space is checked per item, so with one free slot and two items the first is looted
		// and the second is listed as left behind.
		foreach (ItemData.Param param in result.items) {
			// A line break goes before every entry except the first, so the text has no trailing
			// break.
			if (items != string.Empty) {
				items += "\r\n";
			}
			if (itemController.HasBagSpace()) {
				SaveData.MyItemData item = new SaveData.MyItemData();
				item.itemDetail = param;
				itemController.LootItemToBag(item);
				items += "【" + param.item_name + "】";
			} else {
				items += "【" + param.item_name + "】カバンが一杯で持ち帰れませんでした";
			}
		}
		if (items == string.Empty) {
			items = "なし";
		}

		// Saving happens before the texts are set, so the gains are stored even if displaying
		// fails.
		gameData.SaveAllData();

		// 表示
		battleText.text = "勝利 " + result.winCount + "回　敗北 " + result.loseCount + "回";
		// The "n0" format adds group separators and no decimals, so 12345 shows as "+12,345 Gold"
		// in cultures that group with commas.
		moneyText.text = "+" + result.money.ToString("n0") + " Gold";
		// Every non-zero line ends in a line break; TrimEnd removes the last one, and when all
		// seven are zero the empty string becomes "変化なし".
		string status = StatusLine("名声", result.renown) + StatusLine("体力", result.strength)
			+ StatusLine("知力", result.intelligence) + StatusLine("器用さ", result.dextality)
			+ StatusLine("気品", result.appeal) + StatusLine("道徳", result.moral)
			+ StatusLine("疲労度", result.fatigue);
		statusText.text = status.TrimEnd();
		if (statusText.text == string.Empty) {
			statusText.text = "変化なし";
		}
		itemText.text = items;
	}

	// 変化した能力だけ1行にする
	private string StatusLine (string label, int value) {
		if (value == 0) {
			return string.Empty;
		}
		return label + " +" + value + "\r\n";
	}

	/// <summary>
	/// OK：冒険を終えてメイン画面に戻る
	/// </summary>
	public void CloseResult () {
		// Destroy is deferred to the end of the frame, so the UI and ad calls after it in this
		// method still run.
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN, 0.6f, true);

		Destroy(GameObject.Find(Constant.GO_ADV_PROC_WINDOW));
		Destroy(gameObject);

		// 待機時間を動画で戻すボタン
		GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().ShowMovieReward_Adventure();

		// 広告を外していなければ冒険後の広告
		if (PlayerPrefs.GetInt("koukokuflg", 0) == 0) {
			GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdController>().ShowAdventureInterstitial();
		}
	}
}
