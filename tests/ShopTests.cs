/*
 * Drives the shop and bag windows through the UI. PlayToMain boots and loots the given item codes,
 * Open clicks a menu button and returns its window, Tap fires a row's Button and reads the newest
 * popup's text, and Ok confirms and waits for the popup to close. Each test then checks money, the
 * bag, equip stats, the main screen's texts and, where it matters, the save read back by Reload.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop (buy, sell) and the bag (use, equip), run from the main screen's menu buttons.</summary>
public class ShopTests : GameTest
{
	GameData gd;

	void PlayToMain(params int[] bagItemCds)
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		gd = Data();
		Loot(bagItemCds);
	}

	// Items put in the bag as the adventure's chests do.
	void Loot(params int[] cds)
	{
		ItemController items = gd.GetComponent<ItemController>();
		foreach (int cd in cds) {
			SaveData.MyItemData item = new SaveData.MyItemData();
			// First throws when no entry has that code, so every code passed must exist in sheet
			// 0.
			item.itemDetail = items.itemData.sheets[0].list.First(p => p.item_cd == cd);
			items.LootItemToBag(item);
		}
	}

	GameObject Open(string menuButton, string window)
	{
		Assert.True(Ui.Click(menuButton));
		EngineHost.RunSeconds(1.5f);
		GameObject w = GameObject.Find(window);
		Assert.NotNull(w);
		return w;
	}

	static GameObject Child(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.NotNull(go);
		return go;
	}

	// Taps a row (or button) and returns the text of the popup that opens: the confirm under ui_popup_place,
	// or the alert the shop window shows inside itself.
	static string Tap(string path, string popupPlace = "ui_popup_place")
	{
		// Fires onClick directly instead of going through Ui.Click, then one frame lets the popup
		// open.
		Child(path).GetComponent<Button>().onClick.Invoke();
		EngineHost.Step();
		Transform place = Child(popupPlace).transform;
		Assert.True(place.childCount > 0);
		// These popups name their label child in lowercase, "text".
		return place.GetChild(place.childCount - 1).Find("text").GetComponent<Text>().text;
	}

	static void Ok(string button = "OKButton")
	{
		Assert.True(Ui.Click(button));
		// 0.6 seconds let the popup close before the next check.
		EngineHost.RunSeconds(0.6f);
	}

	static string MainText(string name) { return HostPlayer.MainScreenTexts()[name]; }

	static int Rows(string sheetPath) { return Child(sheetPath).transform.childCount; }

	/// <summary>
	/// itemList holds plain objects, so each entry is cast before its item_cd is read.
	/// </summary>
	int Cd(int bagIndex) { return ((SaveData.MyItemData)gd.itemList[bagIndex]).itemDetail.item_cd; }

	[Fact]
	public void BuyTakesTheMoneyPutsTheItemInTheBagRemovesTheStockRowAndSaves()
	{
		PlayToMain();
		gd.money = 5000;
		Open("btnShop", Constant.GO_MAIN_SHOP_WINDOW);
		// The stock starts with 6 rows; a purchase removes its row, leaving 5.
		Assert.Equal(6, Rows("BuySet(Clone)/buyItemScrollBase"));
		ShopItemData row = Child("buyItemScrollBase/shopitem_2").GetComponent<ShopItemData>();
		ItemData.Param bought = row.shopItem.itemDetail;

		Assert.Equal("【" + bought.item_name + "】\r\nを" + bought.buying_price.ToString("n0") + "Gで購入します。\r\nよろしいですか？",
			Tap("buyItemScrollBase/shopitem_2"));
		Ok();

		int money = 5000 - bought.buying_price;
		Assert.Equal(money, gd.money);
		Assert.Equal(money.ToString("n0"), MainText("money"));
		Assert.Equal("1", MainText("itemCount"));
		Assert.Equal(bought.item_cd, Cd(0));
		Assert.Equal(5, Rows("BuySet(Clone)/buyItemScrollBase"));
		Assert.DoesNotContain(bought.item_name, Child("BuySet(Clone)").GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Empty(GameObject.Find("ui_popup_place").transform.Cast<Transform>());
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(money, saved.money);
		Assert.Equal(bought.item_cd, Assert.IsType<SaveData.MyItemData>(Assert.Single(saved.itemList)).itemDetail.item_cd);
		Assert.Equal(5, saved.shopItemList.Count);
		Assert.DoesNotContain(saved.shopItemList.Cast<SaveData.MyItemData>(), i => i.itemDetail.item_cd == bought.item_cd);
		// itemCompAry is indexed by item_cd - 1.
		Assert.True(saved.itemCompAry[bought.item_cd - 1]);
	}

	[Fact]
	public void BuyIsRefusedWithoutTheMoneyAndWithAFullBag()
	{
		PlayToMain();
		gd.money = 0;
		Open("btnShop", Constant.GO_MAIN_SHOP_WINDOW);
		Assert.Equal("お金が足りません。", Tap("buyItemScrollBase/shopitem_0", Constant.GO_MAIN_SHOP_WINDOW));
		Ok("ShopShortageAlert(Clone)/CloseButton");
		Assert.Null(GameObject.Find("ShopShortageAlert(Clone)"));

		gd.money = 5000;
		// The bag is filled with maxCarry copies of item 7 while money is ample, so only the full
		// bag can refuse.
		Loot(Enumerable.Repeat(7, gd.maxCarry).ToArray());
		Assert.Equal("カバンが一杯です。", Tap("buyItemScrollBase/shopitem_0", Constant.GO_MAIN_SHOP_WINDOW));
		Ok("ShopShortageAlert(Clone)/CloseButton");
		Assert.Equal(5000, gd.money);
		Assert.Equal(gd.maxCarry, gd.itemList.Count);
		// Both refusals leave the stock list at 6 entries.
		Assert.Equal(6, gd.shopItemList.Count);
		Assert.Empty(GameObject.Find("ui_popup_place").transform.Cast<Transform>());
		AssertNoErrors();
	}

	[Fact]
	public void SellPaysTheSellingPriceTakesTheItemFromTheBagAndThePagesListTheBagAsItNowIs()
	{
		PlayToMain(1, 5, 2, 3, 4, 6, 7, 8, 9, 11, 12, 1);	// 12 sellable items: two pages of 10
		int money = gd.money;
		Open("btnShop", Constant.GO_MAIN_SHOP_WINDOW);
		Assert.True(Ui.Click("tabSell"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(10, Rows("sellItemScroll"));
		// Selling the first bag item (code 1) pays 150.
		Assert.Equal("【木の剣】\r\nを150Gで売却します。\r\nよろしいですか？", Tap("sellItemScroll/1"));
		Ok();

		Assert.Equal(money + 150, gd.money);
		Assert.Equal((money + 150).ToString("n0"), MainText("money"));
		Assert.Equal(5, Cd(0));
		Assert.Equal(11, gd.itemList.Count);
		string[] firstPage = Enumerable.Range(2, 10).Select(n => n.ToString()).ToArray();
		// The bag now starts with code 5, and the first page's rows are named 2 to 11, with row 12
		// alone on the next page.
		Assert.Equal(firstPage, Names());

		// The page buttons of the rebuilt sheet page the bag as it now is.
		Assert.True(Ui.Click("sellItemScrollBase/next"));
		EngineHost.Step();
		Assert.Equal(new[] { "12" }, Names());
		Assert.True(Ui.Click("sellItemScrollBase/previous"));
		EngineHost.Step();
		Assert.Equal(firstPage, Names());
		// Row 2 now shows the item at the front of the bag, sold for 100.
		Assert.Equal("【栄養ドリンク】\r\nを100Gで売却します。\r\nよろしいですか？", Tap("sellItemScroll/2"));
		AssertNoErrors();
	}

	static string[] Names() { return Child("sellItemScroll").transform.Cast<Transform>().Select(t => t.name).ToArray(); }

	[Fact]
	public void AnEquippedItemIsNotSold()
	{
		PlayToMain(1);
		((SaveData.MyItemData)gd.itemList[0]).equiped = true;
		int money = gd.money;
		Open("btnShop", Constant.GO_MAIN_SHOP_WINDOW);
		Assert.True(Ui.Click("tabSell"));
		EngineHost.RunSeconds(0.6f);
		Assert.True(Child("sellItemScroll/1/equiped").GetComponent<Image>().enabled);
		Assert.Equal("装備中のアイテムです。\r\n装備から外して売却してください。", Tap("sellItemScroll/1", Constant.GO_MAIN_SHOP_WINDOW));
		Ok("ShopShortageAlert(Clone)/CloseButton");
		Assert.Equal(money, gd.money);
		Assert.Single(gd.itemList);
		AssertNoErrors();
	}

	[Fact]
	public void UsingAnItemChangesHerStatsAndUsesItUp()
	{
		PlayToMain(6);	// ケーキ: fatigue -10, weight +1, favor +5
		SaveData.GirlsData girl = gd.activeGirl;
		girl.fatigue = 25;
		float weight = girl.weight;
		int hart = girl.hart;
		Open("btnItem", Constant.GO_MAIN_ITEM_WINDOW);
		Assert.Equal("【ケーキ】\r\nを使用します。\r\nよろしいですか？", Tap("AllSet(Clone)/scrollBase/1"));
		Ok();

		// Fatigue goes from 25 to 15.
		Assert.Equal(15, girl.fatigue);
		Assert.Equal(weight + 1, girl.weight);
		Assert.Equal(hart + 5, girl.hart);
		Assert.Empty(gd.itemList);
		// The item is used up: the bag is empty, its row is gone and the count shows 0.
		Assert.Equal(0, Rows("AllSet(Clone)/scrollBase"));
		Assert.Equal("0", MainText("itemCount"));
		AssertNoErrors();
	}

	[Fact]
	public void EquippingMovesTheBonusesToTheNewItemInPlaceOfTheOldOne()
	{
		PlayToMain(1, 3);	// 木の剣 str +5, 魔法の本 int +6
		SaveData.GirlsData girl = gd.activeGirl;
		Open("btnItem", Constant.GO_MAIN_ITEM_WINDOW);
		Assert.True(Ui.Click("tabEquip"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("【木の剣】\r\nを装備します。\r\nよろしいですか？", Tap("EquipSet(Clone)/scrollBase/1"));
		Ok();
		// equipItemNo follows the row number: 1 here, 2 after the swap.
		Assert.Equal(1, girl.equipItemNo);
		Assert.Equal(5, girl.itemStr);
		Assert.Equal("木の剣", MainText("itemName"));
		Assert.True(Child("EquipSet(Clone)/scrollBase/1/equiped").GetComponent<Image>().enabled);

		Tap("EquipSet(Clone)/scrollBase/2");
		Ok();
		Assert.Equal(2, girl.equipItemNo);
		// The swap takes off the old item's strength bonus and adds the new item's intelligence
		// bonus of 6.
		Assert.Equal(0, girl.itemStr);
		Assert.Equal(6, girl.itemInt);
		Assert.Equal("魔法の本", MainText("itemName"));
		// Only the newly equipped item keeps the equipped flag.
		Assert.Equal(new[] { false, true }, gd.itemList.Cast<SaveData.MyItemData>().Select(i => i.equiped));
		Assert.False(Child("EquipSet(Clone)/scrollBase/1/equiped").GetComponent<Image>().enabled);
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(2, saved.activeGirl.equipItemNo);
		Assert.Equal(6, saved.activeGirl.itemInt);
	}
}
