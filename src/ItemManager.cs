/*
 * Shows the bag window as two sheets built from gameData.itemList: one lists every owned item and
 * one lists only equipment, and they slide in and out with iTween. Tapping a row opens a confirm
 * alert, whose OK comes back through UseItem or EquipItem. Those methods change the active girl
 * and the item list, save everything and rebuild both sheets. activeSheet records which sheet is
 * shown, so a rebuild brings back the same one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// ----------------------------------------
//
//    アイテムスクリプト（カバンのウィンドウ）
//
// ----------------------------------------

public class ItemManager : MonoBehaviour {

	// インスペクター設定
	public GameObject allSet;         // 全アイテムシートプレハブ（ItemAllSet）
	public GameObject equipSet;       // 装備アイテムシートプレハブ（ItemEquipSet）
	public GameObject itemList;       // 装備アイテムリストプレハブ
	public GameObject itemOtherList;  // その他アイテムリストプレハブ
	public GameObject equipAlert;     // 装備確認アラートプレハブ（ItemAlert、OKはEquipItemOK）
	public GameObject useAlert;       // 使用確認アラートプレハブ（ItemAlert、OKはUseItemOK）
	public Transform baseTrans;

	// 画面の遷移でのシートの座標（ShopManagerと同じ）
	const float POSITION_PASSIVE_Y_UPPER = +1708f;   //上側の座標
	const float POSITION_PASSIVE_Y_BOTTOM = -1708f;  //下側の座標
	const float WINDOW_MOVE_SPEED = 0.30f;
	const float SIZE_ITEM_WIDTH = 420.0f;
	const float SIZE_ITEM_HEIGHT = 100.0f;

	private GameObject game;
	private GameData gameData;

	/// <summary>
	/// Set to ALL in Start and changed only by SelectWindowAll and SelectWindowEquip.
	/// </summary>
	private ACTIVE_SHEET activeSheet;
	private GameObject sheet_all;     //全アイテムシートオブジェクト
	private GameObject sheet_equip;   //装備アイテムシートオブジェクト

	enum ACTIVE_SHEET
	{
		ALL = 0,
		EQUIP = 1
	}

	// ---------- Unity イベント関数 ----------
	void Awake () {
		// UIManager and ItemAlert find this window by this name.
		name = Constant.GO_MAIN_ITEM_WINDOW;
		game = GameObject.FindGameObjectWithTag("GameData");
		gameData = game.GetComponent<GameData>();
	}

	void Start () {
		activeSheet = ACTIVE_SHEET.ALL;

		MakeTwoSheets ();
		FadeInSheet (sheet_all);

		// ウィンドウ表示Fadein
		FadeInWindow ();
	}

	// ---------- イベント関数 ----------

	// シート：全アイテム
	public void SelectWindowAll () {
		// The select sound plays even when the tapped tab is already shown.
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);
		if (activeSheet == ACTIVE_SHEET.ALL) {
			return;
		}
		FadeOutSheet (sheet_equip);
		FadeInSheet (sheet_all);
		activeSheet = ACTIVE_SHEET.ALL;
	}

	// シート：装備アイテム
	public void SelectWindowEquip () {
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);
		if (activeSheet == ACTIVE_SHEET.EQUIP) {
			return;
		}
		FadeOutSheet (sheet_all);
		FadeInSheet (sheet_equip);
		activeSheet = ACTIVE_SHEET.EQUIP;
	}

	// 項目をタップした：装備品は装備、消費アイテムは使用の確認を出す
	public void SelectItem (SaveData.MyItemData itemData) {
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);

		GameObject alert = null;
		// item_type 0 is equipment and 1 is a consumable; the chosen alert prefab receives the
		// tapped item through SetSelectItme.
		if (itemData.itemDetail.item_type == 0) {
			alert = Instantiate (equipAlert);
		} else if (itemData.itemDetail.item_type == 1) {
			alert = Instantiate (useAlert);
		} else {
			// Presents (item_type 2) are only given at the birthday event.
			return;
		}
		alert.GetComponent<ItemAlert> ().SetSelectItme (itemData);
	}

	// アイテムを使う（ItemAlertからSendMessage）
	public void UseItem (SaveData.MyItemData itemData) {
		SaveData.GirlsData girl = gameData.activeGirl;
		ItemData.Param param = itemData.itemDetail;

		// Item bonuses are added straight onto the girl's stats. Fatigue is lowered instead and
		// clamped only from below, e.g. fatigue 30 with rst_fatigue 50 becomes -20 and then 0.
		girl.strength += param.up_str;
		girl.intelligence += param.up_int;
		girl.dextality += param.up_dex;
		girl.appeal += param.up_apl;
		girl.moral += param.up_mrl;
		girl.fatigue -= param.rst_fatigue;
		if (girl.fatigue < 0) {
			girl.fatigue = 0;
		}
		girl.height += param.height;
		girl.weight += param.weight;
		girl.bust += param.bust;
		girl.waist += param.waist;
		girl.hip += param.hip;

		// 冒険の待ち時間をなくす（動画リワードと同じ）
		if (param.rst_adventure_cd) {
			// Moving the last adventure date back by the reset time makes the wait count as
			// already over.
			gameData.advLastDate = System.DateTime.Now.AddHours (-1 * Constant.ADV_RESET_TIME);
		}

		// 使ったアイテムを持ち物から削除する
		for (int i = 0; i < gameData.itemList.Count; i ++) {
			// Only the first entry with a matching itemNo is removed; the loop stops right after
			// RemoveAt, so shifted indexes are never read.
			if (itemData.itemNo == (gameData.itemList [i] as SaveData.MyItemData).itemNo) {
				gameData.itemList.RemoveAt (i);
				break;
			}
		}

		gameData.SaveAllData ();

		// 親愛度はUIManagerで上下（0～100に収めて保存する）
		if (param.favor != 0) {
			GameObject.FindGameObjectWithTag ("UI").GetComponent<UIManager> ().ActionAddHart (param.favor);
		}

		// The rebuild runs after the save, so the new lists no longer show the used item.
		RemakeSheets ();
	}

	/// <summary>
	/// Equips the item in place of the one worn; the worn item itself is taken off, so it can be sold.
	/// </summary>
	public void EquipItem (SaveData.MyItemData itemData) {
		// Choosing the worn item again takes it off: takeOff is true, every item ends up
		// unequipped and the girl's item bonuses are set to 0. Choosing another item clears the
		// old one the same way and then copies the new item's bonuses. If no list entry has this
		// itemNo, target stays null and nothing is left equipped.
		SaveData.GirlsData girl = gameData.activeGirl;
		SaveData.MyItemData target = null;

		// 今の装備を外す
		foreach (SaveData.MyItemData item in gameData.itemList) {
			if (item.itemNo == itemData.itemNo) {
				target = item;
			}
			// Every item's flag is cleared, not only the worn one's, so at most one item is marked
			// equipped when this method returns.
			item.equiped = false;
		}
		bool takeOff = (girl.equipItemNo == itemData.itemNo);
		girl.equipItemNo = 0;
		girl.equipItemName = string.Empty;
		girl.itemStr = 0;
		girl.itemInt = 0;
		girl.itemDex = 0;
		girl.itemApeal = 0;
		girl.itemMoral = 0;

		// 新しく装備する
		if (target != null && !takeOff) {
			target.equiped = true;
			girl.equipItemNo = target.itemNo;
			girl.equipItemName = target.itemDetail.item_name;
			girl.itemStr = target.itemDetail.up_str;
			girl.itemInt = target.itemDetail.up_int;
			girl.itemDex = target.itemDetail.up_dex;
			girl.itemApeal = target.itemDetail.up_apl;
			girl.itemMoral = target.itemDetail.up_mrl;
		}

		gameData.SaveAllData ();

		RemakeSheets ();
	}

	//全アイテムシートと装備アイテムシート作成
	void MakeTwoSheets () {
		sheet_all = MakeSheet (allSet, false);
		sheet_equip = MakeSheet (equipSet, true);
	}

	// シートを作って持ち物を並べる。装備シートは装備品（item_type 0）だけ。
	GameObject MakeSheet (GameObject sheetPref, bool equipOnly) {
		// The sheet is created inactive, and FadeInSheet activates it, so a sheet that is never
		// faded in stays hidden.
		GameObject sheet = Instantiate (sheetPref, baseTrans, false);
		sheet.SetActive (false);

		// 項目のベース
		Transform scrollBase = sheet.transform.Find ("scrollBase");
		int count = 0;

		foreach (SaveData.MyItemData item in gameData.itemList) {
			if (equipOnly && item.itemDetail.item_type != 0) {
				continue;
			}
			GameObject itemListObj = null;

			if (item.itemDetail.item_type == 0) {
				itemListObj = Instantiate (itemList, scrollBase, false);
				itemListObj.transform.Find ("str_num").GetComponent<Text> ().text = item.itemDetail.up_str.ToString ();
				itemListObj.transform.Find ("int_num").GetComponent<Text> ().text = item.itemDetail.up_int.ToString ();
				itemListObj.transform.Find ("dex_num").GetComponent<Text> ().text = item.itemDetail.up_dex.ToString ();
				itemListObj.transform.Find ("apl_num").GetComponent<Text> ().text = item.itemDetail.up_apl.ToString ();
				itemListObj.transform.Find ("mrl_num").GetComponent<Text> ().text = item.itemDetail.up_mrl.ToString ();
				//装備中の場合は「E」を表示させる
				itemListObj.transform.Find ("equiped").GetComponent<Image> ().enabled = item.equiped;
			} else {
				itemListObj = Instantiate (itemOtherList, scrollBase, false);
				itemListObj.transform.Find ("description").GetComponent<Text> ().text = item.itemDetail.description;
			}
			itemListObj.transform.Find ("icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> (Constant.ICON_ITEM_DIR + item.itemDetail.icon);
			itemListObj.transform.Find ("itemName").GetComponent<Text> ().text = item.itemDetail.item_name;

			//テキスト名にitemNoを使う
			itemListObj.name = item.itemNo.ToString ();
			// rowItem is a fresh variable on each pass, so each button's lambda keeps its own
			// item.
			SaveData.MyItemData rowItem = item;
			itemListObj.GetComponent<Button> ().onClick.AddListener (() => SelectItem (rowItem));
			count++;
		}

		// The scroll content grows with the row count, e.g. 7 rows give 420 x 700; on the equip
		// sheet the count skips non-equipment.
		scrollBase.GetComponent<RectTransform> ().sizeDelta = new Vector2 (SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * count);
		return sheet;
	}

	// 持ち物が変わったので両方のシートを作り直して、今のシートを出す
	void RemakeSheets () {
		// Destroy takes effect at frame end, so the old and new sheets exist together until then.
		Destroy (sheet_all);
		Destroy (sheet_equip);
		MakeTwoSheets ();

		if (activeSheet == ACTIVE_SHEET.ALL) {
			FadeInSheet (sheet_all);
		} else {
			FadeInSheet (sheet_equip);
		}
	}

	// シートをスライドで表示させる
	void FadeInSheet (GameObject obj) {
		// Every fade-in starts the sheet above the window at POSITION_PASSIVE_Y_UPPER and slides
		// it down to y 0 over 0.3 s.
		obj.SetActive (true);

		obj.transform.localPosition = new Vector2 (0, POSITION_PASSIVE_Y_UPPER);

		Hashtable ht = new Hashtable();
		ht.Add("y", 0f);
		ht.Add("time", WINDOW_MOVE_SPEED);
		ht.Add("easetype", iTween.EaseType.easeInOutExpo);
		ht.Add("islocal", true);
		iTween.MoveTo (obj, ht);
	}
	/// <summary>
	/// The outgoing sheet slides below the window but stays active; it goes away only when
	/// RemakeSheets destroys it.
	/// </summary>
	void FadeOutSheet (GameObject obj){
		Hashtable ht = new Hashtable();
		ht.Add("y", POSITION_PASSIVE_Y_BOTTOM);
		ht.Add("time", WINDOW_MOVE_SPEED);
		ht.Add("easetype", iTween.EaseType.easeInOutExpo);
		ht.Add("islocal", true);
		iTween.MoveTo(obj, ht);
	}

	// window表示でスライドする関数
	void FadeInWindow () {
		Hashtable ht = new Hashtable();
		ht.Add("y", POSITION_PASSIVE_Y_UPPER);
		ht.Add("time", WINDOW_MOVE_SPEED);
		ht.Add("easetype", iTween.EaseType.easeInOutExpo);
		ht.Add("islocal", true);
		// MoveFrom puts the whole window at the upper position and slides it back to where it was
		// laid out.
		iTween.MoveFrom(gameObject, ht);
	}

	// UIManager.CloseAllWindowからSendMessage
	void DestroyWindow () {
		Destroy(gameObject);
	}
}
