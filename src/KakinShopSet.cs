/*
 * Builds the crystal shop list. Start collects a synthesized code-999 item while the koukokuflg
 * preference is 0, followed by every sheet-0 ItemData entry with shop_type 2. It wraps each entry
 * in a SaveData.MyItemData, and ViewShopItem instantiates one row per entry under scrollBase. Each
 * row carries its MyItemData in ShopItemData, which KakinShopManager reads when the row is tapped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KakinShopSet : MonoBehaviour {

    public ItemData itemData;
    public GameObject equipItemList;
    public GameObject othreItemList;
    public GameObject scrollBase;
    private GameObject game;
    private GameData gameData;
    private LocalizeData localize;

    /// <summary>
    /// shopItemTmp holds raw ItemData.Param entries in display order; shopItem holds the MyItemData
    /// wrappers built from them.
    /// </summary>
    ArrayList shopItemTmp = new ArrayList();
    ArrayList shopItem = new ArrayList();

    void Awake()
    {
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
    }
    // Use this for initialization
    void Start () {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector2.zero;

        //広告消し
        if (PlayerPrefs.GetInt("koukokuflg", 0) == 0)
        {
            // This entry exists only in memory and is added first, so it heads the list; item_type
            // 1 routes it to the non-equipment row, which shows its description.
            ItemData.Param param = new ItemData.Param();

            param.item_cd = 999;
            param.item_name = "全広告削除！";
            param.description = "ポケットガールのプレイありがとうございます！広告が…と思っている皆様に朗報！少しばかりの開発資金を頂ければ広告消しちゃいます！";
            param.crystal_price = 40;
            param.item_type = 1;
            param.icon = "item_adsense";

            shopItemTmp.Add(param);
        }

        for (int i = 0; i < itemData.sheets[0].list.Count; i++)
        {
            if (itemData.sheets[0].list[i].shop_type == 2)
            {
                shopItemTmp.Add(itemData.sheets[0].list[i]);
            }
        }

        for (int i = 0; i < shopItemTmp.Count; i++)
        {
            SaveData.MyItemData myItem = new SaveData.MyItemData();
            // Each entry takes the current gameData.uniqueItemNo; nothing in this loop changes it.
            myItem.itemNo = gameData.uniqueItemNo;

            // The as cast yields null for an element that is not an ItemData.Param; both sources
            // above add only Param values.
            myItem.itemDetail = shopItemTmp[i] as ItemData.Param;
            shopItem.Add(myItem);
        }

        //ショップ画面に表示する
        ViewShopItem();

    }



    //ショップアイテムを表示する
    private void ViewShopItem()
    {
        // Each row gets 100 units of height, so 5 items make the scroll content 420 by 500.
        scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(420.0f, 100 * shopItem.Count);

        for (var i = 0; i < shopItem.Count; i++)
        {
            GameObject itemSet;
            //アイテムタイプによって
            if ((shopItem[i] as SaveData.MyItemData).itemDetail.item_type == 0)
            {
                // item_type 0 gets the equipment row with stat fields; any other type gets the row
                // with a description.
                itemSet = Instantiate(equipItemList);
                ViewEquipItemData(itemSet, shopItem[i] as SaveData.MyItemData);
            }
            else
            {
                itemSet = Instantiate(othreItemList);
                ViewOthreItemData(itemSet, shopItem[i] as SaveData.MyItemData);
            }
   
            // KakinShopManager.BuyKakinItemProcess reads this component back from the tapped row.
            itemSet.GetComponent<ShopItemData>().shopItem = shopItem[i] as SaveData.MyItemData;
            itemSet.name = "KakinItem_"+i.ToString();
            // worldPositionStays false keeps the row's prefab layout relative to the scroll
            // content.
            itemSet.transform.SetParent(scrollBase.transform, false);
      
        }
    }


    /// <summary>
    /// 装備アイテムをパーソナルデータからセット
    /// </summary>
    private void ViewEquipItemData(GameObject itemListObj, SaveData.MyItemData itemData)
    {
        // transform.Find returns null when a named child is missing, so each row prefab must
        // contain these children or the line throws.
        itemListObj.transform.Find("icon").GetComponent<Image>().sprite = (Sprite)Resources.Load(Constant.ICON_ITEM_DIR + itemData.itemDetail.icon, typeof(Sprite));
        itemListObj.transform.Find("itemName").GetComponent<Text>().text = itemData.itemDetail.item_name;
        itemListObj.transform.Find("str_num").GetComponent<Text>().text = itemData.itemDetail.up_str.ToString();
        itemListObj.transform.Find("int_num").GetComponent<Text>().text = itemData.itemDetail.up_int.ToString();
        itemListObj.transform.Find("dex_num").GetComponent<Text>().text = itemData.itemDetail.up_dex.ToString();
        itemListObj.transform.Find("apl_num").GetComponent<Text>().text = itemData.itemDetail.up_apl.ToString();
        itemListObj.transform.Find("mrl_num").GetComponent<Text>().text = itemData.itemDetail.up_mrl.ToString();
        itemListObj.transform.Find("price").GetComponent<Text>().text = itemData.itemDetail.crystal_price.ToString();
    }

    /// <summary>
    /// それ以外の消費アイテム
    /// </summary>
    /// <param name="itemData"></param>
    private void ViewOthreItemData(GameObject itemListObj, SaveData.MyItemData itemData)
    {
        // Same lookups as the equipment row, with description in place of the five stat fields.
        itemListObj.transform.Find("icon").GetComponent<Image>().sprite = (Sprite)Resources.Load(Constant.ICON_ITEM_DIR + itemData.itemDetail.icon, typeof(Sprite));
        itemListObj.transform.Find("itemName").GetComponent<Text>().text = itemData.itemDetail.item_name;
        itemListObj.transform.Find("description").GetComponent<Text>().text = itemData.itemDetail.description.ToString();
        itemListObj.transform.Find("price").GetComponent<Text>().text = itemData.itemDetail.crystal_price.ToString();
    }


}
