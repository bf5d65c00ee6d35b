/*
 * Builds the shop's buy sheet. Start gathers the catalogue entries with shop_type 1, and restocks
 * the saved shop list with six distinct random picks when the stored year-month key differs from
 * the current one. It then sorts that list by item_cd and spawns one row per entry under
 * scrollBase. The list lives in GameData, so entries ShopManager removes after a purchase stay
 * gone, and a sheet rebuilt within the same month redraws the remaining entries without
 * restocking.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// ----------------------------------------
//
//    ショップスクリプト（購入画面）
//
// ----------------------------------------

public class ShopBuySet : MonoBehaviour {

    // インスペクター設定
    public ItemData itemData;         // アイテムデータファイル
    public GameObject itemList;       //ド装備アイテムリストプレハブ
    public GameObject itemOtherList;  //その他アイテムリストプレハブ
    public GameObject scrollBase;     //項目のベース

    private GameObject game;
    private GameData gameData;
    /// <summary>
    /// Each row is 420 wide and 100 tall, and the scroll area height is this row height times the
    /// number of rows.
    /// </summary>
    private const float SIZE_ITEM_WIDTH = 420.0f;
    private const float SIZE_ITEM_HEIGHT = 100.0f;
    private LocalizeData localize;

    /// <summary>
    /// Each pick is taken out of the shop_type 1 pool, so the pool must hold at least six entries
    /// for a restock.
    /// </summary>
    const int BUY_ITEM_NUM = 6;

    // 内部処理用
    private ArrayList shopItem = new ArrayList();


    // ---------- Unity イベント関数 ----------
    // Awake関
    void Awake () {
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
    }

    // Startの関数
    void Start () {
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = new Vector2(0, +1708);

        for (int i = 0; i < itemData.sheets[0].list.Count; i++) {
            if (itemData.sheets[0].list[i].shop_type == 1)	{
                shopItem.Add(itemData.sheets[0].list[i]);
            }
        }

        //日付とshopYearMonth(ショップの年月)を比較して、
        //違ったら、新しく商品を並べなおす処理を行う

        string yearMonth = gameData.year.ToString() + gameData.month.ToString();

        // The key is year and month joined with no separator, so year 2020 month 11 and year 20201
        // month 1 both give "202011"; a new month restocks, the same month keeps the saved list
        // including earlier purchases.
        if (yearMonth != gameData.shopYearMonth) {

            gameData.shopItemList = new ArrayList();
            gameData.shopYearMonth = gameData.year.ToString() + gameData.month.ToString();

            //ランダムな商品を選んできて6個表示する
            for (int i = 0; i < BUY_ITEM_NUM; i++) {
                SaveData.MyItemData item = new SaveData.MyItemData ();
                item.itemNo = i;    // 在庫の番号（BuyItemはこの番号で在庫から消す）

                // Removing each pick from the pool keeps the six items distinct within one
                // restock, and itemNo 0 to 5 stays unique in the list.
                int selectNumber = Random.Range (0, shopItem.Count);

                item.itemDetail = shopItem [selectNumber] as ItemData.Param;
                shopItem.RemoveAt (selectNumber);

                gameData.shopItemList.Add (item);
            }
        }

        // Sorting works in place on the saved list itself, so after the first showing the stored
        // order is by item_cd ascending.
        SortArray(gameData.shopItemList);

        ViewShopItem ();

        scrollBase.transform.localPosition = new Vector2 (-12, 196);
    }

    // ウィンドウ生成
    void ViewShopItem(){

        // Height follows the entries left, e.g. four left after two purchases gives 4 × 100 = 400.
        scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * gameData.shopItemList.Count);

        for (int i = 0; i<gameData.shopItemList.Count; i++) {
            SaveData.MyItemData item = gameData.shopItemList[i] as SaveData.MyItemData;
            GameObject itemListObj = null;

            // item_type 0 uses the equipment row with five stat columns; any other type uses the
            // row with a description text.
            if (item.itemDetail.item_type == 0) {
                itemListObj = Instantiate(itemList);

                // Storing the MyItemData reference lets ShopManager.BuyItemProcess read it back
                // from the row and later match it by itemNo.
                itemListObj.GetComponent<ShopItemData>().shopItem = item;

                itemListObj.name = "shopitem_" + i.ToString();
                itemListObj.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + item.itemDetail.icon);
                itemListObj.transform.Find("itemName").GetComponent<Text>().text = item.itemDetail.item_name;
                itemListObj.transform.Find("str_num").GetComponent<Text>().text = item.itemDetail.up_str.ToString();
                itemListObj.transform.Find("int_num").GetComponent<Text>().text = item.itemDetail.up_int.ToString();
                itemListObj.transform.Find("dex_num").GetComponent<Text>().text = item.itemDetail.up_dex.ToString();
                itemListObj.transform.Find("apl_num").GetComponent<Text>().text = item.itemDetail.up_apl.ToString();
                itemListObj.transform.Find("mrl_num").GetComponent<Text>().text = item.itemDetail.up_mrl.ToString();
                // The "n0" format prints the price with group separators and no decimals, e.g.
                // 12000 as "12,000" under an English culture.
                itemListObj.transform.Find("price").GetComponent<Text>().text = item.itemDetail.buying_price.ToString("n0");
            } else {
                itemListObj = Instantiate(itemOtherList);

                itemListObj.GetComponent<ShopItemData>().shopItem = item;

                itemListObj.name = "shopitem_" + i.ToString();
                itemListObj.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + item.itemDetail.icon);
                itemListObj.transform.Find("itemName").GetComponent<Text>().text = item.itemDetail.item_name;
                itemListObj.transform.Find("description").GetComponent<Text>().text = item.itemDetail.description;
                itemListObj.transform.Find("price").GetComponent<Text>().text = item.itemDetail.buying_price.ToString("n0");
            }
            itemListObj.transform.SetParent(scrollBase.transform, false);
        }
    }
    /// <summary>
    /// Bubble sort by item_cd ascending: each pass walks from the end swapping adjacent
    /// out-of-order pairs, and only strictly smaller codes swap, so equal codes keep their order.
    /// Example: codes 30, 10, 20 become 10, 30, 20 after pass 0 and 10, 20, 30 after pass 1.
    /// </summary>
    void SortArray(ArrayList ary) {
        for (int i = 0; i < ary.Count - 1; i ++) {
            for (int j = ary.Count - 1; j > i; j --) {
                SaveData.MyItemData current = (SaveData.MyItemData)ary[j];
                SaveData.MyItemData previous = (SaveData.MyItemData)ary[j - 1];

                if (current.itemDetail.item_cd < previous.itemDetail.item_cd) {
                    Swap (ary, j, j - 1);
                }
            }
        }
    }
    void Swap(ArrayList ary, int a, int b){
        SaveData.MyItemData tmp = (SaveData.MyItemData)ary[a];
        ary[a] = ary [b];
        ary [b] = tmp;
    }


}
