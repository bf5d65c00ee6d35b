/*
 * Runs the shop window. Start instantiates a buy sheet and a sell sheet under baseTrans, slides
 * the buy sheet in and slides the whole window down from above. Tab handlers swap the visible
 * sheet with iTween slides and tab sprites, while row buttons reach BuyItemProcess or
 * SellItemProcess, which check the item and open a confirmation popup. BuyItem and SellItem apply
 * a deal: they change money and the lists in GameData, save, then destroy and re-instantiate the
 * affected sheets so these rebuild from the updated data. sellPage is shared with the sell sheet
 * and its pager, so a redraw keeps the current page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// ----------------------------------------
//
//    ショップスクリプト（メインウィンドウ）
//
// ----------------------------------------

public class ShopManager : MonoBehaviour {

    // インスペクター設定
    public GameObject buySet;
    public GameObject sellSet;
    public GameObject shortageAlert;
    public GameObject buyAlert;     //購入実行アラートプレハブ
    public GameObject sellAlert;    //売却実行アラートプレハブ

    // 画面の遷移でのwindowの座標
    const float POSITION_ACTIVE_X = 0;          //中心（アクティブな時）
    const float POSITION_PASSIVE_X_L = -500;    //左側の座標
    const float POSITION_PASSIVE_X_R = 500;     //右側の座標
    /// <summary>
    /// Sheets enter from this y and leave toward the matching negative y; ShopBuySet and
    /// ShopSellSet also start at +1708.
    /// </summary>
    const float POSITION_PASSIVE_Y_UPPER = +1708f;   //上側の座標
    const float POSITION_PASSIVE_Y_BOTTOM = -1708f;   //下側の座標
    const float WINDOW_MOVE_SPEED = 0.30f;           //ウィンドウが移動するスピード
    //ウィンドウ
    public Image tabBuyImage;
    public Image tabSellImage;
    public Sprite[] tabBuySprites;
    public Sprite[] tabSellSprites;
    /// <summary>
    /// Indexes into the tab sprite arrays: element 0 is the highlighted tab, element 1 the dimmed
    /// one.
    /// </summary>
    const int TAB_ON = 0;
    const int TAB_OFF = 1;

    GameObject game;
    GameData gameData;

    public Transform baseTrans;

    // 内部処理用
    private LocalizeData localize;
    private ItemController itemController;

    private ACTIVE_SHEET activeSheet;
    private GameObject sheet_buy;     //購入シートオブジェクト
    private GameObject sheet_sell;  //売却シートオブジェクト

    /// <summary>
    /// 1-based page of the sell list; ShopSellSet.ViewItemList writes it on each draw and the pager
    /// reads it to step forward or back.
    /// </summary>
    public int sellPage = 1;

    enum ACTIVE_SHEET
    {
        BUY = 0,
        SELL = 1
    }

    // ---------- Unity イベント関数 ----------
    // Awake関数
    void Awake()
    {
        // Renaming itself lets ShopProcess buttons reach this object with GameObject.Find and
        // SendMessage.
        name = Constant.GO_MAIN_SHOP_WINDOW;
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
        itemController = game.GetComponent<ItemController>();
    }

    // Startの関数
    void Start ()
    {
        activeSheet = ACTIVE_SHEET.BUY;

        //buy,sell作成
        MakeTwoSheets ();

        //buy表示
        FadeInSheet (sheet_buy, false);

        // ウィンドウ表示Fadein
        FadeInWindow();
    }

    // ---------- イベント関数 ----------

    // ウィンドウ：BUY
    public void SelectWindowBuy () {
		// SE
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);

        // The select sound plays even when the tab is already active; only the sheet swap is
        // skipped.
        if (activeSheet == ACTIVE_SHEET.BUY) {
            return;
        }

		// GoogleAnalytics
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("ShopBuy");
		}

        FadeOutSheet (sheet_sell);
        FadeInSheet (sheet_buy, false);

        activeSheet = ACTIVE_SHEET.BUY;

        tabBuyImage.sprite = tabBuySprites [TAB_ON];
        tabSellImage.sprite = tabSellSprites [TAB_OFF];
    }

    // ウィンドウ：SELL
    public void SelectWindowSell () {
		// SE
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);

        if (activeSheet == ACTIVE_SHEET.SELL) {
            return;
        }

		// GoogleAnalytics
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("ShopSell");
		}

        FadeOutSheet (sheet_buy);
        // Passing true makes the slide finish by calling CreateSellShopDate, which redraws the
        // sell list at sellPage.
        FadeInSheet (sheet_sell, true);

        activeSheet = ACTIVE_SHEET.SELL;
        tabBuyImage.sprite = tabBuySprites [TAB_OFF];
        tabSellImage.sprite = tabSellSprites [TAB_ON];
    }

    //購入シートと売却シート作成
    void MakeTwoSheets () {
        MakeBuySheet ();
        MakeSellSheet ();
    }

    //バイシートの作成
    void MakeBuySheet () {
        // Each sheet is created inactive and only FadeInSheet activates it; after that a tab
        // switch just slides it off-screen.
        sheet_buy = Instantiate(buySet, baseTrans, false);
        sheet_buy.SetActive (false);
    }

    //売却シートの作成
    void MakeSellSheet () {
        sheet_sell = Instantiate(sellSet, baseTrans, false);
        sheet_sell.SetActive (false);
    }

    // シートをスライドで表示させる
    // シートを表示と引っ込みとで同じ構造だとバグがでるので、show,hide それぞれその処理を記述している。
    void FadeInSheet (GameObject obj, bool redrawSellList) {
        obj.SetActive (true);

        // Each show resets the sheet to the upper off-screen y before sliding it to y 0, so it
        // always drops in from above.
        obj.transform.localPosition = new Vector2 (0, POSITION_PASSIVE_Y_UPPER);

        Hashtable ht = new Hashtable();
        ht.Add("y", 0f);
        ht.Add("time", WINDOW_MOVE_SPEED);
        ht.Add("easetype", iTween.EaseType.easeInOutExpo);
        if (redrawSellList == true) {
            ht.Add ("oncompletetarget", gameObject);
            ht.Add("oncomplete", "CreateSellShopDate");
            ht.Add("oncompleteparams", obj);
        }

        ht.Add("islocal", true);
        iTween.MoveTo (obj, ht);
    }
    /// <summary>
    /// Slides the sheet down to y -1708; it stays active and is not destroyed, so a later
    /// FadeInSheet reuses it.
    /// </summary>
    void FadeOutSheet (GameObject obj){
        Hashtable ht = new Hashtable();
        ht.Add("y", POSITION_PASSIVE_Y_BOTTOM);
        ht.Add("time", WINDOW_MOVE_SPEED);
        ht.Add("easetype", iTween.EaseType.easeInOutExpo);
        ht.Add("islocal", true);
        iTween.MoveTo(obj, ht);
    }
    void HideSheet (GameObject obj) {
    }
    /// <summary>
    /// Reached by name as iTween's oncomplete callback; it finds the sheet by the name ShopSellSet
    /// gives itself in Start.
    /// </summary>
    void CreateSellShopDate () {
        //現在のページで再表示
        GameObject.Find ("SellSet").GetComponent<ShopSellSet> ().ViewItemList (sellPage);
    }

    // window表示でスライドする関数
    void FadeInWindow () {
        Hashtable ht = new Hashtable();
        ht.Add("y", POSITION_PASSIVE_Y_UPPER);
        ht.Add("time", WINDOW_MOVE_SPEED);
        ht.Add("easetype", iTween.EaseType.easeInOutExpo);
        ht.Add("islocal", true);
        // MoveFrom places the window at y +1708 and animates it back to its current local
        // position.
        iTween.MoveFrom(gameObject, ht);
    }
    // window終了でスライドする関数
    void FadeOutWindow () {
        // Slides the window down to y -1708 and destroys it through DestroyWindow once the slide
        // completes.
        Hashtable ht = new Hashtable();
        ht.Add("y", POSITION_PASSIVE_Y_BOTTOM);
        ht.Add("time", WINDOW_MOVE_SPEED);
        ht.Add("easetype", iTween.EaseType.easeInOutExpo);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "DestroyWindow");
        ht.Add("islocal", true);
        iTween.MoveTo(gameObject, ht);
    }
    void DestroyWindow () {
        Destroy(gameObject);
    }

    // 購入作成プレハブ生成
    public void BuyItemProcess (GameObject obj) {
        // obj is the clicked row, and its ShopItemData holds the shop entry.
        SaveData.MyItemData buyItem = obj.GetComponent<ShopItemData>().shopItem;
//------------------------------------------
        //お金が足りているかチェック
        if (gameData.money < buyItem.itemDetail.buying_price) {
            // The alert is parented to this window so it shows over it; no money changes here,
            // only in BuyItem.
            GameObject shortMoney = Instantiate (shortageAlert, gameObject.transform, false);
            shortMoney.GetComponent<ShopAlert> ().text.text = "お金が足りません。";
            return;
        }

        //持ち物の空きがあるかチェック
        if(!itemController.HasBagSpace()){
            GameObject bagFullAlert = Instantiate (shortageAlert, gameObject.transform, false);
            bagFullAlert.GetComponent<ShopAlert> ().text.text = "カバンが一杯です。";
            return;
        }

        // The popup receives the item through SetBuyItemMsg by SendMessage, which resolves the
        // method by name at runtime.
        GameObject buyItemPopup = Instantiate (buyAlert);
        buyItemPopup.SendMessage ("SetBuyItemMsg", buyItem);
    }
    // 売却作成プレハブ生成
    public void SellItemProcess (GameObject obj) {
        // Sell rows are named with their itemNo by ShopSellSet, so the name parses back to the
        // owned entry.
        int itemNo = int.Parse(obj.name);
        SaveData.MyItemData itemData = GetItemData (itemNo, gameData.itemList);

//      装備中のアイテムは処理のキャンセルする。
        if (itemData.equiped == true) {
            GameObject equip = Instantiate (shortageAlert);
            equip.transform.SetParent (gameObject.transform, false);
            equip.GetComponent<ShopAlert> ().text.text = "装備中のアイテムです。\r\n装備から外して売却してください。";
            return;
        }

        GameObject sellItemPopup = Instantiate(sellAlert);
        sellItemPopup.SendMessage("SetSellItemMsg", itemData);
    }

    // アイテムナンバーからアイテムを識別する
    SaveData.MyItemData GetItemData (int itemNo, ArrayList procItemList) {
        // Linear search returning the first entry with the given itemNo, or null when none
        // matches.
        for (int i = 0; i < procItemList.Count; i ++) {
            if (itemNo == (procItemList [i] as SaveData.MyItemData).itemNo) {
                return procItemList [i] as SaveData.MyItemData;
            }
        }

        return null;
    }

    // 購入したアイテムを商品リストから削除
    public void BuyItem (SaveData.MyItemData itemData) {
        // The money and bag checks live in BuyItemProcess; this method deducts the price
        // unconditionally.
        gameData.money -= itemData.itemDetail.buying_price;

        // アイテムを受け取るようにする
        itemController.LootItemToBag(itemData);

        // 商品リストから購入したアイテムを削除する
        for (int i = 0; i < gameData.shopItemList.Count; i ++) {
            // Shop entries carry itemNo 0 to 5 from the restock, so the match removes exactly the
            // bought one, and break stops after the first.
            if (itemData.itemNo == (gameData.shopItemList [i] as SaveData.MyItemData).itemNo) {
                gameData.shopItemList.RemoveAt (i);
                break;
            }
        }

        gameData.SaveAllData();

        // byeシートの再作成
        RemakeBuySheet ();
        
        // The sell sheet is rebuilt as well so that its list is taken again from
        // gameData.itemList.
        RemakeSellSheet ();

        // ウィンドウの再表示（ハイドからのショー）
        FadeInSheet (sheet_buy, false);
    }
    // 売却するアイテムを持ち物から削除
    public void SellItem (SaveData.MyItemData itemData) {
        gameData.money += itemData.itemDetail.selling_price;
        
        

        // アイテムをはく奪
        // 売却したアイテムを保有リストから削除する
        for (int i = 0; i < gameData.itemList.Count; i ++) {
            if (itemData.itemNo == (gameData.itemList [i] as SaveData.MyItemData).itemNo) {
                gameData.itemList.RemoveAt (i);
                break;
            }
        }

        // After saving, the sheet is rebuilt and slid in with a redraw, so the list is drawn again
        // at the current sellPage once the slide ends.
        gameData.SaveAllData();

        // sellシートの再作成
        RemakeSellSheet ();

        // ウィンドウの再表示（ハイドからのショー）
        FadeInSheet (sheet_sell, true);
    }

    // バイシートの再作成
    void RemakeBuySheet () {
        // The old sheet is destroyed before its replacement is instantiated, and sheet_buy then
        // refers to the new instance.
        DestroyBuySheet ();
        MakeBuySheet ();
    }
    // セルシートの再作成
    void RemakeSellSheet () {
        DestroySellSheet ();
        MakeSellSheet ();
    }

    // バイシートの削除
    void DestroyBuySheet () {
        Destroy (sheet_buy);
    }
    // セルシートの削除
    void DestroySellSheet () {
        Destroy (sheet_sell);
    }
}
