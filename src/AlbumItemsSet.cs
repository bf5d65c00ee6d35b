/*
 * Builds the item album fifteen cards per page from the first sheet of itemData. Each card shows
 * the item's art, and its button is enabled, only when the matching itemCompAry flag is true.
 * Start draws page 0 and the completion percentage, and the prev/next handlers shift page and
 * rebuild. SelectItemButton looks an item up by code and sends it to a new detail window.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumItemsSet : MonoBehaviour {
	public ItemData itemData;

	private GameObject game;
	private GameData gameData;
	private ItemController itemController;
	private int page;

	public GameObject albItemButon;		// 本体ボタン。
	public GameObject btnPrev;			// 戻るボタン。
	public GameObject btnNext;			// 進むボタン。

	public Sprite cardBackSprite;

	private const int ITEMS_IN_PAGE = 15;		// １ページあたりの枚数。
	private int maxPage;

	public GameObject itemDetailWindow; 
	public Text lblComp;

	void Awake() {
		game = GameObject.FindGameObjectWithTag ("GameData");
		gameData = game.GetComponent<GameData> ();
		itemController = game.GetComponent<ItemController> ();
		transform.SetParent (GameObject.Find ("SetBase").transform, false);

		lblComp.text = "0";
		page = 0;
	}

	// Use this for initialization
	void Start () {
		// ---- [ アルバムを作る ] ---- //
		MakeItemPage();

		// 表示している要素だけ取得して％計算する。
		float rateFloat = 0;
		for (int i = 0; i < gameData.itemCompAry.Length; i++) {
			if (gameData.itemCompAry[i]) {
				rateFloat++;
			}
		}
		// Rounds down, so 2 of 3 collected shows 66, not 67.
		lblComp.text = Mathf.FloorToInt ( rateFloat / gameData.itemCompAry.Length * 100).ToString ();
	}

	public void SelectPrevButton() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		page -= 1;
		MakeItemPage ();
	}
	public void SelectNextButton() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		page += 1;
		MakeItemPage ();
 	}

	// ---- [ アイテムの一覧を作る ] ---- //

	void MakeItemPage() {
		// 既存ボタンを掃除。
		foreach (Transform child in GameObject.Find("itemBtnBase").transform) {
			Destroy(child.gameObject);
		}

		// ---- [ 前ページ/次ページのボタンを設定 ] ---- //
		if (page == 0) {
			btnPrev.SetActive (false);
		} else {
			btnPrev.SetActive (true);
		}

		// Last zero-based page index; e.g. 31 items give (31-1)/15 = 2, so pages 0 to 2, with one
		// card on page 2.
		maxPage = Mathf.FloorToInt( (itemData.sheets [0].list.Count - 1) / ITEMS_IN_PAGE);

		if (page == maxPage) {
			btnNext.SetActive (false);
		} else {
			btnNext.SetActive (true);
		}

		// ---- [ ボタンを作る ] ---- //
		for (int i = (page*ITEMS_IN_PAGE); i < (page*ITEMS_IN_PAGE) + ITEMS_IN_PAGE; i++) {
			// Skips slots past the end of the list on the last page.
			if (i < itemData.sheets [0].list.Count) {
				GameObject btnRet = Instantiate(albItemButon, GameObject.Find ("itemBtnBase").transform, false);
				// List position i uses flag i and item code i+1, for the sprite and the button
				// name alike.
				btnRet.name = "btnItem_" + (i+1);
				// ロックを外してるか、いないかでイラストを出す。
				if (gameData.itemCompAry [i]) {
					btnRet.GetComponent<Image> ().sprite = itemController.GetItemSpriteFromCD (i+1);
					btnRet.GetComponent<Button> ().enabled = true;
				} else {
					btnRet.GetComponent<Image> ().sprite = cardBackSprite;
					btnRet.GetComponent<Button> ().enabled = false;
				}
			}
		}
	}

	public void SelectItemButton(int itemCd) {
		GameObject itemDetailRet = Instantiate(itemDetailWindow);
		ItemData.Param tmpItemDetail = null;
		for (int i = 0; i < itemData.sheets [0].list.Count; i++) {
			if (itemData.sheets[0].list[i].item_cd == itemCd) {
				tmpItemDetail = itemData.sheets [0].list [i];
				break;
			}
		}
		// SendMessage calls SetItem on the new window; if no entry has that code, null is sent.
		itemDetailRet.SendMessage ("SetItem", tmpItemDetail);
	}
}
