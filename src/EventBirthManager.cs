/*
 * Shows a paged list of birthday gift choices and passes the chosen gift to the event window.
 * Start collects inventory items whose item_type is 2. ViewItemList then fills page 1 with a "no
 * present" row, one row per gold amount the player can afford, and the first items; later pages
 * hold only items. PresentItem and PresentGold open a presentAlert for a selection.
 * RemovePresentItem and ExpendGold apply a gift by removing the item or deducting gold, then
 * notify EventWindow through SendMessage and destroy this window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static SaveData;

public class EventBirthManager : MonoBehaviour {

    private GameObject game;
    private GameData gameData;
    private LocalizeData localize;
    
    /// <summary>
    /// Row width and height in UI units. Panel heights are the row count times SIZE_ITEM_HEIGHT,
    /// plus a margin when page buttons show.
    /// </summary>
    private const float SIZE_ITEM_WIDTH = 343f;
    private const float SIZE_ITEM_HEIGHT = 73.8f;

    public GameObject scrollBase;
    public GameObject scroll;
    public GameObject presentItemList;
    public GameObject presentAlert;
    public GameObject presentGoldList;

    /// <summary>
    /// Gift-eligible items in inventory order. Paging indexes directly into this list.
    /// </summary>
    private ArrayList presentItemArray;
    /// <summary>
    /// Number of gold rows shown on page 1, not counting the "no present" row. It is set only while
    /// page 1 is drawn and then offsets item indices on later pages, so page 1 must be drawn first,
    /// as Start does.
    /// </summary>
    private int goldRowCount;
    /// <summary>
    /// Offered gold amounts. Each gets a row only if gameData.money is at least that amount.
    /// </summary>
    private int[] presentGold = { 500, 1000, 10000 };

    public int presentPage = 1;

    //アイテム欄初めての表示
    private bool presentItemFirstflg = true;
    //*****************************************************
    //Awake関数
    void Awake()
    {
        game = GameObject.FindGameObjectWithTag("GameData");
        localize = game.GetComponent<LocalizeData>();
        gameData = game.GetComponent<GameData>();
    }

    //*****************************************************
    //Start関数
    void Start()
    {
        name = "BirthEvent";
        transform.localScale = Vector3.one;

        CreatePresentArray();

        ViewItemList(presentPage);
    }

    //*****************************************************
    //配列生成
    private void CreatePresentArray()
    {
        // Rebuilt from scratch on each call, keeping only entries whose item_type is 2. The
        // entries are the same objects held in gameData.itemList.
        presentItemArray = new ArrayList();

        for (int i = 0; i < gameData.itemList.Count; i++)
        {
            if ((gameData.itemList[i] as MyItemData).itemDetail.item_type == 2)
            {
                presentItemArray.Add(gameData.itemList[i]);
            }
        }
    }

    //*****************************************************
    //表示関数
    public void ViewItemList(int page)
    {
        // Clears the previous page's rows. Destroy is deferred to the end of the frame, so the old
        // rows are still children while the rest of this call runs.
        foreach (Transform child in scroll.transform)
        {
            Destroy(child.gameObject);
        }

        presentPage = page;

        int count = 0;

        //アイテムNoが0の場合(プレゼントしない)
        if (presentPage == 1)
        {
            // The "no present" row carries gold 0 and the name "0".
            GameObject newObj = Instantiate(presentGoldList, scroll.transform, false);
            newObj.SendMessage("SetGold", 0);
            newObj.transform.Find("icon").gameObject.SetActive(false);
            newObj.transform.Find("itemName").GetComponent<Text>().text = "プレゼントしない";
            newObj.name = "0";

            for (int i = 0; i < presentGold.Length; i++)
            {
                // Example: with 1500 money, 500 and 1000 get rows but 10000 does not, so count and
                // goldRowCount become 2.
                if (presentGold[i] <= gameData.money)
                {
                    count++;
                    GameObject goldRow = Instantiate(presentGoldList, scroll.transform, false);

                    goldRow.SendMessage("SetGold", presentGold[i]);
                    goldRow.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + "item_coin");
                    goldRow.transform.Find("itemName").GetComponent<Text>().text = presentGold[i].ToString() + "G";
                    goldRow.name = presentGold[i].ToString();
                }
            }

            goldRowCount = count;
        }

        if (presentPage == 1)
        {
            for (int i = 0; i < presentItemArray.Count; i++)
            {
                // Page 1 holds PAGE_ITEM_NUM rows in total, so items fill what is left after the
                // gold rows and the "no present" row. With 10 rows and 2 gold rows, items 0 to 6
                // are shown.
                if (i < Constant.PAGE_ITEM_NUM - count - 1)
                {
                    CreateItemData(presentItemArray[i] as MyItemData);
                }

            }
        }
        else
        {
            // The first item index on page p is PAGE_ITEM_NUM*(p-1) - goldRowCount - 1. For example,
            // with 10 rows per page and 2 gold rows, page 2 starts at item 7.
            for (int i = Constant.PAGE_ITEM_NUM * (presentPage - 1) - goldRowCount - 1; i < presentItemArray.Count; i++)
            {
                // The end bound is exclusive and equals the next page's start index, so pages
                // never overlap. With 10 rows and 2 gold rows, page 2 shows items 7 to 16.
                if (i < Constant.PAGE_ITEM_NUM * page - goldRowCount - 1)
                {
                    CreateItemData(presentItemArray[i] as MyItemData);
                }

            }
        }


        //=========================================
        //=========================================
        //1ページめの　表示する個数が１０個以上なら
        if (page == 1)
        {
            // Total rows are the gold rows, the "no present" row and every item. More than one
            // page's worth shows only the next button and uses a full-page panel 50 units taller.
            if (goldRowCount + 1 + presentItemArray.Count > Constant.PAGE_ITEM_NUM)
            {
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM + 50);
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM);

                scrollBase.transform.Find("previous").gameObject.SetActive(false);
                scrollBase.transform.Find("next").gameObject.SetActive(true);
            }
            //1ページめの　表示する個数が　１０個未満なら
            else
            {
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (goldRowCount + 1 + presentItemArray.Count));
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (goldRowCount + 1 + presentItemArray.Count));

                scrollBase.transform.Find("previous").gameObject.SetActive(false);
                scrollBase.transform.Find("next").gameObject.SetActive(false);
            }

            scroll.transform.localPosition = Vector2.zero;
        }
        //2ページ以降
        else
        {
            //表示する個数が１０個以上
            if (goldRowCount + 1 + presentItemArray.Count > Constant.PAGE_ITEM_NUM * page)
            {
                // A later page that is not the last shows both buttons and is 100 units taller
                // than a full page of rows.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM + 100);
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * Constant.PAGE_ITEM_NUM);

                scrollBase.transform.Find("previous").gameObject.SetActive(true);
                scrollBase.transform.Find("next").gameObject.SetActive(true);
            }
            //表示する個数が１０個未満
            else
            {
                // The last page is sized to the rows that remain. For example, 25 total rows at 10
                // per page leaves 5 rows on page 3.
                scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (presentItemArray.Count + goldRowCount + 1 - Constant.PAGE_ITEM_NUM * (page - 1)) + 50);
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ITEM_WIDTH, SIZE_ITEM_HEIGHT * (presentItemArray.Count + goldRowCount + 1 - Constant.PAGE_ITEM_NUM * (page - 1)));

                scrollBase.transform.Find("previous").gameObject.SetActive(true);
                scrollBase.transform.Find("next").gameObject.SetActive(false);
            }

            // Later pages shift the list down by 50 units, while page 1 resets it to zero.
            scroll.transform.localPosition = new Vector2(0,-50);
        }

        // Checks whether scrollBase has any direct child. If it has none, EventWindow receives
        // BirthDayEndProcessGold with 0 and this window is destroyed.
        bool hasChild = false;
        foreach(Transform child in scrollBase.transform)
        {
            hasChild = true;
        }

        if (hasChild == false)
        {
            GameObject.Find("EventWindow").SendMessage("BirthDayEndProcessGold", 0);
            Destroy(gameObject);
        }

        // The first draw leaves scrollBase where it was placed. Every later call moves it to (0,
        // 150).
        if (presentItemFirstflg == false)
        {
            scrollBase.transform.localPosition = new Vector2(0,150);
        }
        else
        {
            presentItemFirstflg = false;
        }
    }

    //*****************************************************
    //アイテムリスト生成
    private void CreateItemData(MyItemData itemData)
    {
        GameObject itemView = Instantiate(presentItemList);

        ViewOthreItemData(scroll, itemView, itemData);

    }

    /// <summary>
    /// Counts inventory entries of the given item_type, using the same test as CreatePresentArray.
    /// </summary>
    private int GetItemCount(int itemType)
    {
        int num = 0;
        for (int i = 0; i < gameData.itemList.Count; i++ )
        {
            if ((gameData.itemList[i] as MyItemData).itemDetail.item_type == itemType)
            {
                num++;
            }
        }
        return num;
    }

    //表示関数
    private void ViewOthreItemData(GameObject parent, GameObject itemListObj, MyItemData itemData)
    {

        // Loads the icon sprite from Resources under ICON_ITEM_DIR, using the item's icon name.
        itemListObj.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + itemData.itemDetail.icon);

        itemListObj.transform.Find("itemName").GetComponent<Text>().text = itemData.itemDetail.item_name;

        // Rows are named by itemNo so that PresentItem can parse the clicked row's name back into
        // an item number.
        itemListObj.name = itemData.itemNo.ToString();

        // With worldPositionStays set to false, the row keeps its prefab's local position and
        // scale under scroll.
        itemListObj.transform.SetParent(parent.transform, false);
    }

    public void PresentItem(GameObject obj)
    {
        // int.Parse throws if the name is not numeric. If no inventory entry has that number,
        // itemData is null and the alert receives null.
        int itemNo = int.Parse(obj.name);
        MyItemData itemData = GetItemData(itemNo, gameData.itemList);

        GameObject alert = Instantiate(presentAlert);
        alert.SendMessage("SetPresentItemMsg", itemData);
    }

    public void PresentGold(int gold)
    {
        GameObject alert = Instantiate(presentAlert);
        alert.SendMessage("SetPresentGoldMsg", gold);
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching itemNo, or null when none
    /// matches.
    /// </summary>
    private MyItemData GetItemData(int itemNo, ArrayList procItemList)
    {
        for (int i = 0; i < procItemList.Count; i++)
        {
            if (itemNo == (procItemList[i] as MyItemData).itemNo)
            {
                return (procItemList[i] as MyItemData);
            }
        }
        return null;
    }

    public void RemovePresentItem(MyItemData itemData)
    {
        // Removes only the first entry with the same itemNo and then stops searching.
        for (int i = 0; i < gameData.itemList.Count; i++)
        {
            if (itemData.itemNo == (gameData.itemList[i] as MyItemData).itemNo)
            {
                gameData.itemList.RemoveAt(i);
                break;
            }
        }
        GameObject.Find("EventWindow").SendMessage("BirthDayEndProcess", itemData);
        Destroy(gameObject);
    }

    public void ExpendGold(int gold)
    {
        // Deducts the amount as given. Gold rows were only offered for amounts not above money
        // when the page was drawn.
        gameData.money -= gold;

        GameObject.Find("EventWindow").SendMessage("BirthDayEndProcessGold", gold);
        Destroy(gameObject);
    }
}
