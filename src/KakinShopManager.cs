/*
 * Handles buying from the crystal shop list built by KakinShopSet. A tapped row goes to
 * BuyKakinItemProcess, which checks crystals and bag space and then opens a KakinShopAlert
 * confirmation. Confirming sends the item back to BuyKakinItem, which spends crystals, grants the
 * item or sets the koukokuflg preference, refreshes the UI and saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KakinShopManager : MonoBehaviour
{
    public GameObject shortageAlert;
    public GameObject buyAlert;
    private GameObject game;
    private GameData gameData;

    public GameObject kakinAppCSet;
    public GameObject networkOutSet;

    public GameObject koukokuRestartWindow;

    private LocalizeData localize;

    private ItemController itemController;

    void Awake()
    {
        // KakinShopAlert finds this window under this name to deliver BuyKakinItem.
        name = Constant.GO_MAIN_KAKINSHOP_WINDOW;
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
        itemController = game.GetComponent<ItemController>();
    }

    // Use this for initialization
    void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Instantiate(networkOutSet);
        }

    }
    //ウィンドウを閉じる
    private void DestroyWindow()
    {
        Destroy(gameObject);
    }

    public void BuyKakinItemProcess(GameObject obj)
    {
        SaveData.MyItemData itemData = obj.GetComponent<ShopItemData>().shopItem;

        // Both checks run here, before confirmation; BuyKakinItem does not repeat them. With 30
        // crystals and a price of 40 the shortage alert shows; an equal balance passes.
        if (gameData.crystal < itemData.itemDetail.crystal_price)
        {
            GameObject alertSet = Instantiate(shortageAlert);
            alertSet.GetComponent<KakinShopAlert>().text.text = "クリスタルの原石が足りません";
            return;
        }

        if (!itemController.HasBagSpace())
        {
            GameObject alertSet = Instantiate(shortageAlert);
            alertSet.GetComponent<KakinShopAlert>().text.text = "アイテムが一杯です。";
            return;
        }



        //購入確認ウィンドウ表示
        GameObject buyAlertSet = Instantiate(buyAlert);
        buyAlertSet.GetComponent<KakinShopAlert>().SetBuyItemMsg(itemData);

    }

    /// <summary>
    /// Called through SendMessage from KakinShopAlert.BuyKakinItemOK with the item stored by
    /// SetBuyItemMsg.
    /// </summary>
    public void BuyKakinItem(SaveData.MyItemData itemData)
    {
        //所持金を引く
        gameData.crystal -= itemData.itemDetail.crystal_price;

        //広告消しチェック
        if (itemData.itemDetail.item_cd == 999)
        {
            //広告をなくします
            PlayerPrefs.SetInt("koukokuflg", 1);
            // With koukokuflg at 1, KakinShopSet leaves item 999 out the next time it builds the
            // list; item 999 is never put in the bag.
            PlayerPrefs.Save();

        }
        else {
            //バッグにアイテムを追加する
            itemController.LootItemToBag(itemData);
        }

        //googleチェック
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogEvent("課金アイテム", itemData.itemDetail.item_name);
        }

        // The displayed crystal count is refreshed here before saving.
        GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().crystal.text = gameData.crystal.ToString();
        gameData.SaveAllData();

        //リスタートウィンド
        if (itemData.itemDetail.item_cd == 999)
        {
            // After a code-999 purchase a restart notice is shown and Click_Menu8 is sent to the
            // UI object.
            Instantiate(koukokuRestartWindow);
            //ウィンドウをすべて閉じる
            GameObject.FindGameObjectWithTag("UI").SendMessage("Click_Menu8");
        }

    }

    public void ReturnKakinselect()
    {
        GameObject kakinWindow = GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW);
        // This window moves to x=448 and destroys itself when its tween completes, while the
        // select window returns to x=0, reversing the slide done by KakinSelectWindow.
        Hashtable ht_1 = new Hashtable();
        ht_1.Add("x", 448.0f);
        ht_1.Add("time", 0.2f);
        ht_1.Add("islocal", true);
        ht_1.Add("easetype", iTween.EaseType.linear);
        ht_1.Add("oncompletetarget", gameObject);
        ht_1.Add("oncomplete", "DestroyWindow");
        iTween.MoveTo(gameObject, ht_1);

        Hashtable ht_2 = new Hashtable();
        ht_2.Add("x", 0.0f);
        ht_2.Add("time", 0.2f);
        ht_2.Add("islocal", true);
        ht_2.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(kakinWindow, ht_2);
    }
}
