/*
 * Builds the shop's sell sheet. Awake collects the owned items with a positive selling price and
 * draws one page of them, and the pager or ShopManager can call ViewItemList again for another
 * page. Each draw clears the rows under sellItemScroll and spawns rows for the page's slice. It
 * names each row with its itemNo so ShopManager.SellItemProcess can find the owned entry, then
 * sizes the scroll areas and toggles the previous and next buttons. The page is stored in
 * ShopManager.sellPage, so it survives the sheet being rebuilt after a sale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// ----------------------------------------
//
//  ショップスクリプト（売却画面）
//
// ----------------------------------------

public class ShopSellSet : MonoBehaviour {

    // インスペクター設定
    public ItemData itemData;        // アイテムデータファイル
    public GameObject equipItemList; //ド装備アイテムリストプレハブ
    public GameObject othreItemList; //その他アイテムリストプレハブ

    /// <summary>
    /// Found by global name on every draw rather than assigned in the inspector.
    /// </summary>
    private GameObject scrollBase;   //項目のベース
    private GameObject scroll;

    GameObject game;
    GameData gameData;
    const float SIZE_ITEM_WIDTH = 420.0f;
    const float SIZE_ITEM_HEIGHT = 100.0f;
    private LocalizeData localize;

    /// <summary>
    /// Filled once in Awake; after a sale ShopManager rebuilds the whole sheet, so it is filled
    /// again.
    /// </summary>
    private ArrayList sellItemArray; // 売却対象となるアイテムの配列

    // ページネーション系
    private ShopManager shopManager;

    void Awake () {
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
        shopManager = GameObject.Find("ShopWindow").GetComponent<ShopManager>();

        //売却対象になるアイテムを抽出する
        CreateSellItem();


        // ページネーションしながら項目を生成する
        ViewItemList(shopManager.sellPage);
    }

    // Startの関数
    void Start () {
        // The name lets CreateSellShopDate find this sheet.
        name = "SellSet";
        transform.localScale = Vector3.one;
        // Same upper off-screen y that ShopManager.FadeInSheet starts from.
        transform.localPosition = new Vector3(0, +1708f, 0);
    }

    // 売却の場合、アイテムを選別する
    private void CreateSellItem () {
        sellItemArray = new ArrayList ();

        for (int i = 0; i < gameData.itemList.Count; i ++) {
            // Items with a selling price of 0 or less are left out, so they never show on the sell
            // sheet.
            if ((gameData.itemList [i] as SaveData.MyItemData).itemDetail.selling_price > 0) {

                sellItemArray.Add (gameData.itemList [i]);
            }
        }
    }

    // ページから項目を生成する。初期設定時点で必要な数が分かっているときのみ処理している。
    public void ViewItemList (int page) {
        shopManager.sellPage = page;

        // Looked up by name across the scene on each call, and GameObject.Find only returns active
        // objects.
        scrollBase = GameObject.Find ("sellItemScrollBase");
        scroll = GameObject.Find ("sellItemScroll");

        //ここで一度子ども要素を削除しておく
        foreach (Transform child in scroll.transform) {
            Destroy(child.gameObject);
        }
            

        // The slice runs from PAGE_ITEM_NUM × (page − 1) up to PAGE_ITEM_NUM × page − 1; e.g. with
        // 5 per page and 12 items, page 3 draws indices 10 and 11.
        for (int i = Constant.PAGE_ITEM_NUM * (page - 1); i < sellItemArray.Count; i ++) {
            if (i < Constant.PAGE_ITEM_NUM * page) {
                GameObject itemListObj = null;

                // item_type 0 gets the equipment row with stat columns and the equipped mark; any
                // other type gets the description row.
                if ((sellItemArray [i] as SaveData.MyItemData).itemDetail.item_type == 0) {
                    itemListObj = Instantiate(equipItemList);  

                    ViewEquipItemData(itemListObj, sellItemArray [i] as SaveData.MyItemData);
                } else {
                    itemListObj = Instantiate(othreItemList);  
                    
                    ViewOthreItemData(itemListObj, sellItemArray [i] as SaveData.MyItemData);
                }

                //テキスト名にitemNoを使う
                itemListObj.name = (sellItemArray [i] as SaveData.MyItemData).itemNo.ToString();
                itemListObj.transform.SetParent(scroll.transform, false);
            }
        }

        //ページ部分の制御
        if (page == 1) {
            //2ページ目移行が存在する場合
            if (sellItemArray.Count > Constant.PAGE_ITEM_NUM) {
                // With more than one page, page 1 is a full page tall plus 50 and shows only the
                // next button.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM + 50);
                
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM);
                scrollBase.transform.Find ("previous").gameObject.SetActive (false);
                scrollBase.transform.Find ("next").gameObject.SetActive (true);
            } else {
                // Everything fits on page 1, so both areas are exactly count × 100 tall, e.g. 3
                // items give 300, and neither button shows.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * sellItemArray.Count);

                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * sellItemArray.Count);

                scrollBase.transform.Find ("previous").gameObject.SetActive (false);
                scrollBase.transform.Find ("next").gameObject.SetActive (false);
            }

            // Page 1 keeps the rows at the top, while later pages shift them down by 50.
            scroll.transform.localPosition = Vector3.zero;
        } else {
            //次のページが存在する場合
            if (sellItemArray.Count > (Constant.PAGE_ITEM_NUM * page)) {
                // A middle page is a full page plus one row height (100) tall, with both buttons
                // shown.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM + SIZE_ITEM_HEIGHT);
                
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM);

                scrollBase.transform.Find ("previous").gameObject.SetActive (true);
                scrollBase.transform.Find ("next").gameObject.SetActive (true);
            } else {
                // On the last page the height covers only the leftover rows plus 50: with 5 per
                // page and 12 items, page 3 has 12 − 10 = 2 rows, giving 250 for the base and 200
                // for the scroll.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (sellItemArray.Count - Constant.PAGE_ITEM_NUM * (page - 1)) + 50);
                
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (sellItemArray.Count - Constant.PAGE_ITEM_NUM * (page - 1)));

                scrollBase.transform.Find ("previous").gameObject.SetActive (true);
                scrollBase.transform.Find ("next").gameObject.SetActive (false);
            }
            scroll.transform.localPosition = new Vector3(0, -50, 0);
        }

        scrollBase.transform.localPosition = new Vector3(-12, 200, 0);
    }

    //ド装備アイテムの表示処理
    private void  ViewEquipItemData(GameObject itemListObj, SaveData.MyItemData itemData) {
        itemListObj.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + itemData.itemDetail.icon);

        //名称
        itemListObj.transform.Find("itemName").GetComponent<Text>().text = itemData.itemDetail.item_name;
        //パラメータ
        itemListObj.transform.Find("str_num").GetComponent<Text>().text = itemData.itemDetail.up_str.ToString();
        itemListObj.transform.Find("int_num").GetComponent<Text>().text = itemData.itemDetail.up_int.ToString();
        itemListObj.transform.Find("dex_num").GetComponent<Text>().text = itemData.itemDetail.up_dex.ToString();
        itemListObj.transform.Find("apl_num").GetComponent<Text>().text = itemData.itemDetail.up_apl.ToString();
        itemListObj.transform.Find("mrl_num").GetComponent<Text>().text = itemData.itemDetail.up_mrl.ToString();
        //価格
        itemListObj.transform.Find("price").GetComponent<Text>().text = itemData.itemDetail.selling_price.ToString("n0");

        //装備中の場合は、アイテムリストに「E」を表示させる
        if (itemData.equiped == true) {
            // The equipped mark is only switched on here, never off, and each row is a new
            // instance from the prefab.
            itemListObj.transform.Find ("equiped").GetComponent<Image> ().enabled = true;
        }
    }

    //その他装備アイテムの表示処理
    private void  ViewOthreItemData(GameObject itemListObj, SaveData.MyItemData itemData) {
        itemListObj.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + itemData.itemDetail.icon);

        //名称
        itemListObj.transform.Find("itemName").GetComponent<Text>().text = itemData.itemDetail.item_name;
        itemListObj.transform.Find("description").GetComponent<Text>().text = itemData.itemDetail.description.ToString();
        //価格
        itemListObj.transform.Find("price").GetComponent<Text>().text = itemData.itemDetail.selling_price.ToString("n0");
    }
}
