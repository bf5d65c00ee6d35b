/*
 * Runs one story event in the event window. SetEventData stores the row and Start shows its
 * background, BGM and message. EventProcess then spawns a prefab event, shows choices or applies
 * result 0 directly. ChoiseResult applies the chosen column of every result_* field and either
 * shows a result message or calls EndEvent. EndEvent jumps to NextLine or closes the window and
 * advances the game.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// イベントウィンドウ（eventSet、EventControllerが"EventWindow"と名付ける）。
/// 背景とメッセージを出し、選択肢かプレハブのイベント（武闘会・ダンス・誕生日）の結果を
/// result_* の値（'/'区切り、選択番号の値）で反映して、NextLineか月の進行へ渡す。
/// </summary>
public class EventManager : MonoBehaviour {

	public Image bgImage;
	public GameObject messageBox;
	// 選択肢のプレハブ（EventChoices）
	public GameObject choicesPref;
	// result_item のアイテムデータ
	public ItemData itemData;

	private const string EVENT_BG_DIR = "Background/Event/";

	// 誕生日プレゼントの結果番号
	private const int PRESENT_NONE = 0;
	private const int PRESENT_GOLD = 1;
	private const int PRESENT_ITEM = 2;

	private GameData gameData;
	private GameManager gameManager;
	private EventController eventController;
	private UIManager ui;
	private Typewriter typewriter;

	/// <summary>
	/// Start reads this row, so SetEventData must run before Start; a call right after Instantiate
	/// is early enough, since Start runs on a later frame.
	/// </summary>
	private EventData.Param eventParam;
	/// <summary>
	/// Kept so EndEvent can read the NextLine slot for the same choice.
	/// </summary>
	private int choiceNo;

	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
		GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
		gameManager = manager.GetComponent<GameManager>();
		eventController = manager.GetComponent<EventController>();
		ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();
		typewriter = messageBox.GetComponent<Typewriter>();
	}

	void Start() {
		StartMessage();
	}

	public void SetEventData(EventData.Param param) {
		eventParam = param;
		choiceNo = 0;
	}

	// イベントのメッセージ開始
	public void StartMessage() {
		if (!IsNone(eventParam.event_background)) {
			bgImage.sprite = Resources.Load<Sprite>(EVENT_BG_DIR + eventParam.event_background);
		}
		if (!IsNone(eventParam.event_bgm)) {
			SoundManager.ENUM_BGM bgm;
			// An event_bgm that is not a SoundManager.ENUM_BGM name leaves the current music
			// playing.
			if (System.Enum.TryParse(eventParam.event_bgm, out bgm)) {
				SoundManager.Instance.PlayBGM(bgm, 0.6f, true);
			}
		}
		typewriter.initMessage(ChangeName(eventParam.message.Split(',')));
		if (!IsNone(eventParam.face_no)) {
			typewriter.initFace(eventParam.face_no.Split(','));
		}
		typewriter.SetEventFlag();
		typewriter.StartMessage();
	}

	// メッセージ後：プレハブのイベント、選択肢、なければそのまま結果へ
	public void EventProcess() {
		// A prefab takes priority over choices, and choices over an immediate result.
		if (!IsNone(eventParam.prefab)) {
			GameObject prefab = Resources.Load<GameObject>(eventParam.prefab);
			GameObject obj = Instantiate(prefab, transform.parent, false);
			// The birthday prefab stays inside this active window; other prefabs hide the window
			// and rely on being able to find it again.
			if (obj.GetComponent<EventBirthManager>() != null) {
				// 誕生日はウィンドウの上に出す（PresentAlertもこのウィンドウに付く）
				obj.transform.SetParent(transform, false);
			} else {
				// 武闘会・ダンスは終わるとこのウィンドウを戻してChoiseResultを呼ぶ
				gameObject.SetActive(false);
			}
		} else if (!IsNone(eventParam.choices)) {
			GameObject choices = Instantiate(choicesPref, transform, false);
			choices.GetComponent<EventChoices>().SetChoicesData(eventParam);
		} else {
			ChoiseResult(0);
		}
	}

	// 選択・結果の反映
	public void ChoiseResult(int no) {
		// Stored first so that EndEvent, reached later through the typewriter or directly below,
		// reads the same slot.
		choiceNo = no;

		SaveData.GirlsData girl = gameData.activeGirl;
		girl.strength += GetInt(eventParam.result_str, no);
		girl.intelligence += GetInt(eventParam.result_int, no);
		girl.dextality += GetInt(eventParam.result_dex, no);
		girl.appeal += GetInt(eventParam.result_apl, no);
		girl.moral += GetInt(eventParam.result_mrl, no);
		// Fatigue is clamped at 0, so 3 with a "-10" result becomes 0.
		girl.fatigue = System.Math.Max(0, girl.fatigue + GetInt(eventParam.result_fatigue, no));
		girl.renown += GetInt(eventParam.result_renown, no);
		gameData.money += GetInt(eventParam.result_money, no);

		int hart = GetInt(eventParam.result_Likability, no);
		if (hart != 0) {
			ui.ActionAddHart(hart);
		}

		int itemCd;
		// A "-" or empty slot fails to parse, so no item is given.
		if (int.TryParse(GetValue(eventParam.result_item, no), out itemCd)) {
			LootItem(itemCd);
		}

		// エンディングを決めるイベント
		int endingNo;
		// This overrides the stage-based ending EndingManager would otherwise pick.
		if (int.TryParse(GetValue(eventParam.ending_flg, no), out endingNo)) {
			girl.specialEnding = endingNo;
		}

		string toast = GetValue(eventParam.toast_message, no);
		if (!IsNone(toast)) {
			gameManager.ShowToast(toast.Replace("[娘]", girl.name));
		}

		// With a result message, the typewriter shows it with the end flag set; without one the
		// event ends at once.
		string resultMessage = GetValue(eventParam.Result_Message, no);
		if (!IsNone(resultMessage)) {
			typewriter.initMessage(ChangeName(resultMessage.Split(',')));
			typewriter.SetEventEndFlag();
			typewriter.StartMessage();
		} else {
			EndEvent();
		}
	}

	// イベント終了：NextLineがあれば続き、なければ閉じて月を進める
	public void EndEvent() {
		int nextLine;
		if (int.TryParse(GetValue(eventParam.NextLine, choiceNo), out nextLine)) {
			eventController.NextEvent(nextLine);
			return;
		}

		// 次のイベントが同じ名前で作られるので名前を外してから破棄
		name = "EventWindowEnd";
		Destroy(gameObject);

		// After these event kinds, control goes back to EventController's next check instead of
		// advancing time.
		if (eventController.bigEventFlg || eventController.endingEventFlg) {
			// 年末・エンディング前のイベントの後は誕生日・小イベントを確認
			eventController.JudgeNextEvent();
		} else {
			gameManager.PassTime();
		}
	}

	// 誕生日：アイテムをプレゼントした
	public void BirthDayEndProcess(SaveData.MyItemData itemData) {
		if (itemData.itemDetail.favor != 0) {
			ui.ActionAddHart(itemData.itemDetail.favor);
		}
		// Slot PRESENT_ITEM (2) of each result field applies, on top of the item's own favor.
		ChoiseResult(PRESENT_ITEM);
	}

	// 誕生日：お金をプレゼントした（0はプレゼントなし）
	public void BirthDayEndProcessGold(int gold) {
		if (gold == 0) {
			ChoiseResult(PRESENT_NONE);
		} else {
			ChoiseResult(PRESENT_GOLD);
		}
	}

	/// <summary>
	/// When the bag is full or no row in sheet 0 matches itemCd, nothing is added and nothing is
	/// reported.
	/// </summary>
	private void LootItem(int itemCd) {
		ItemController itemController = gameData.GetComponent<ItemController>();
		// 鞄に空きがなければもらえない
		if (!itemController.HasBagSpace()) {
			return;
		}
		foreach (ItemData.Param param in itemData.sheets[0].list) {
			if (param.item_cd == itemCd) {
				SaveData.MyItemData item = new SaveData.MyItemData();
				item.itemDetail = param;
				itemController.LootItemToBag(item);
				break;
			}
		}
	}

	// [娘]を娘の名前に変更
	private string[] ChangeName(string[] text) {
		// The array passed in is changed in place and the same array is returned.
		for (int n = 0; n < text.Length; n++) {
			text[n] = text[n].Replace("[娘]", gameData.activeGirl.name);
		}
		return text;
	}

	// '/'区切りの値から選択番号の値（足りなければ最後の値）
	private string GetValue(string field, int no) {
		// Null or empty fields read as empty, which GetInt turns into 0.
		if (string.IsNullOrEmpty(field)) {
			return string.Empty;
		}
		string[] values = field.Split('/');
		// For "5/-3/10", no 1 gives "-3" and no 4 is clamped to the last value, "10".
		return values[System.Math.Min(no, values.Length - 1)].Trim();
	}

	private int GetInt(string field, int no) {
		int value;
		// On failure TryParse sets value to 0, so "-" or an empty slot adds nothing.
		int.TryParse(GetValue(field, no), out value);
		return value;
	}

	private bool IsNone(string value) {
		// Any field that is empty, null or "-" after trimming counts as unset.
		return string.IsNullOrEmpty(value) || value.Trim() == "-";
	}
}
