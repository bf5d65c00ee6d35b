/*
 * Drives the crystal menu from the main screen through the UI and checks each way crystals are
 * spent or earned: crystal items for the bag, ad removal, rooms and clothes, store-bought
 * crystals, the daily crystal movie, the yearly gold movie, the Tapjoy balance and the offline
 * notice. Each test boots to the main screen with a chosen crystal count and clicks windows by
 * scene path. It waits simulated seconds for them to open or close, then checks GameData, the main
 * screen's texts and the save read back by Reload. Static fields on StandInStore, Tapjoy and
 * CrystalShop survive a reset, so the constructor sets them again before every test.
 */
using System;
using System.Reflection;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The crystals, run from the main screen's crystal button.</summary>
public class CrystalTests : GameTest
{
	/// <summary>
	/// The GameData of the current run, set by PlayToMain; tests write its fields directly to set
	/// up a case.
	/// </summary>
	GameData gd;

	public CrystalTests()
	{
		// The stand-ins' statics outlive EngineHost.Reset: the store pays nothing and Tapjoy holds nothing
		// until a test says so, and CrystalShop's store controller (whose listener holds an old GameData) is
		// dropped so the shop initialises the store again.
		StandInStore.PayNextPurchases = false;
		Tapjoy.StandInBalance = 0;
		// The two private statics are looked up by name, so renaming either in CrystalShop makes
		// GetField return null and the constructor throw before any test runs.
		foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(CrystalShop).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// A crystal count of zero or more replaces the loaded one; the default -1 keeps what the new
	/// game loaded.
	/// </summary>
	void PlayToMain(int crystal = -1)
	{
		HostPlayer.Boot();
		// Any non-null result from PlayToMain fails the test here.
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		gd = Data();
		if (crystal >= 0) gd.crystal = crystal;
	}

	// The crystal button, then one of the crystal menu's buttons.
	static void Open(string button)
	{
		Assert.True(Ui.Click("btnKakin"));
		// The 1.5 seconds let the select menu finish opening before its child button is searched
		// for by path.
		EngineHost.RunSeconds(1.5f);
		Assert.True(Ui.Click(Constant.GO_MAIN_KAKINSELECT_WINDOW + "/" + button));
		EngineHost.RunSeconds(0.5f);
	}

	static void Click(string path, float seconds = 0.5f)
	{
		// The path is the assert's message, so a failed click names the button it could not find.
		Assert.True(Ui.Click(path), path);
		EngineHost.RunSeconds(seconds);
	}

	// The text of the last popup under ui_popup_place.
	static string Popup()
	{
		Transform place = GameObject.Find("ui_popup_place").transform;
		// The newest popup is the last child; with no popup open, GetChild throws.
		return place.GetChild(place.childCount - 1).Find("Text").GetComponent<Text>().text;
	}

	/// <summary>
	/// Row 0 and row 2 are checked by item name in the first test, and row 0 holds a different item
	/// once ads are removed.
	/// </summary>
	static string Row(int i) { return Constant.GO_MAIN_KAKINSHOP_WINDOW + "/kakinShopSet/kakinItemScrollBase/KakinItem_" + i; }

	static string MainText(string name) { return HostPlayer.MainScreenTexts()[name]; }

	[Fact]
	public void CrystalItemGoesToTheBagForItsCrystalsAndIsSaved()
	{
		// Row 2 costs 30 crystals: 50 before, 20 after.
		PlayToMain(50);
		Open("btnKakinShop");
		Assert.Equal("全広告削除！", Ui.TextOf(Row(0) + "/itemName"));
		Assert.Equal("星のティアラ", Ui.TextOf(Row(2) + "/itemName"));
		Click(Row(2), 0.1f);
		Assert.Equal("【星のティアラ】\r\nをクリスタルの原石と交換します。\r\nよろしいですか？", Popup());
		Click("KakinBuyAlert(Clone)/OKButton");

		Assert.Equal(20, gd.crystal);
		Assert.Equal("20", MainText("crystal"));
		// The bought item is appended, so the bag's last entry must have item_cd 11.
		Assert.Equal(11, ((SaveData.MyItemData)gd.itemList[gd.itemList.Count - 1]).itemDetail.item_cd);
		Assert.Null(GameObject.Find("KakinBuyAlert(Clone)"));
		AssertNoErrors();
		// The bag size is taken before Reload so the saved bag can be compared with the one the
		// run held.
		int bag = gd.itemList.Count;
		GameData saved = Reload();
		Assert.Equal(20, saved.crystal);
		Assert.Equal(bag, saved.itemList.Count);
	}

	[Fact]
	public void AdRemovalSetsTheFlagShowsTheRestartNoticeAndLeavesTheList()
	{
		// Ad removal costs 40 crystals: 45 before, 5 after.
		PlayToMain(45);
		Open("btnKakinShop");
		Click(Row(0), 0.1f);
		// 1.5 seconds cover the confirm closing and both crystal windows shutting before the
		// restart notice is checked.
		Click("KakinBuyAlert(Clone)/OKButton", 1.5f);

		// The ad flag is kept in PlayerPrefs, not in GameData, so it is read from there.
		Assert.Equal(1, PlayerPrefs.GetInt("koukokuflg", 0));
		Assert.Equal("5", MainText("crystal"));
		Assert.NotNull(GameObject.Find("ui_popup_place/KoukokuRestartWindow(Clone)"));
		Assert.Null(GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW));
		Assert.Null(GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW));
		Click("KoukokuRestartWindow(Clone)/CloseButton");
		Assert.Null(GameObject.Find("KoukokuRestartWindow(Clone)"));

		Open("btnKakinShop");
		Assert.Equal("砂時計", Ui.TextOf(Row(0) + "/itemName"));
		AssertNoErrors();
		Assert.Equal(5, Reload().crystal);
	}

	[Fact]
	public void CrystalShopRefusesTooFewCrystalsAndAFullBag()
	{
		// 5 crystals are fewer than row 1 costs, so the shortage alert opens in place of the
		// confirm.
		PlayToMain(5);
		Open("btnKakinShop");
		Click(Row(1), 0.1f);
		Assert.Equal("クリスタルの原石が足りません", Popup());
		Click("KakinShortageAlert(Clone)/CloseButton");

		// Crystals are raised first so that only the full bag can refuse the next tap.
		gd.crystal = 50;
		ItemController items = gd.GetComponent<ItemController>();
		while (items.GetItemCountInBag() < gd.maxCarry) {
			SaveData.MyItemData item = new SaveData.MyItemData();
			item.itemDetail = items.itemData.sheets[0].list[0];
			items.LootItemToBag(item);
		}
		Click(Row(1), 0.1f);
		Assert.Equal("アイテムが一杯です。", Popup());
		Assert.Null(GameObject.Find("KakinBuyAlert(Clone)"));
		// A refused purchase opens no confirm and leaves both crystals and bag as they were.
		Assert.Equal(50, gd.crystal);
		Assert.Equal(gd.maxCarry, gd.itemList.Count);
		AssertNoErrors();
	}

	[Fact]
	public void RoomAndClothesAreBoughtPutOnShownAndSaved()
	{
		// Room 2 costs 30 (55 to 25) and costume 1 costs 20 (25 to 5); the 5 left are too few for
		// costume 2.
		PlayToMain(55);
		GameManager gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		Open("btnReform");
		string list = Constant.GO_MAIN_KAKINREFORM_WINDOW + "/scrollBase/";
		Assert.Equal(Constant.REFORM_BG_IMG_NAME.Length, GameObject.Find(Constant.GO_MAIN_KAKINREFORM_WINDOW + "/scrollBase").transform.childCount);
		Click(list + "Reform_2", 0.1f);
		Assert.StartsWith("【お部屋 その2】", Ui.TextOf(Constant.GO_MAIN_KAKINREFORM_WINDOW + "/confirmSet/Text"));
		Click(Constant.GO_MAIN_KAKINREFORM_WINDOW + "/confirmSet/OKButton");
		Assert.Equal(25, gd.crystal);
		Assert.Equal("room_02", gm.mainBack.sprite.name);
		Assert.Equal("所持", Ui.TextOf(list + "Reform_2/price"));
		Assert.True(GameObject.Find(list + "Reform_2/equiped").GetComponent<Image>().enabled);
		Click(Constant.GO_MAIN_KAKINREFORM_WINDOW + "/ReturnButton");
		Assert.Null(GameObject.Find(Constant.GO_MAIN_KAKINREFORM_WINDOW));

		// Costume 1 is an image that the download at boot put in the data folder.
		string body = Constant.COSTUME_IMG_NAME[gd.activeGirl.step, 1];
		// Closing the reform window leaves the select menu open, so its clothes button is clicked
		// without going through btnKakin again.
		Assert.True(Ui.Click(Constant.GO_MAIN_KAKINSELECT_WINDOW + "/btnClothes"));
		EngineHost.RunSeconds(0.5f);
		list = Constant.GO_MAIN_KAKINCLOTHES_WINDOW + "/scrollBase/";
		Click(list + "Clothes_1", 0.1f);
		Click(Constant.GO_MAIN_KAKINCLOTHES_WINDOW + "/confirmSet/OKButton");
		Assert.Equal(5, gd.crystal);
		Assert.Equal(1, gd.costumeNo);
		Assert.Equal(body, GameObject.Find("chara/body").GetComponent<Image>().sprite.name);

		// Too few crystals for another; the usual clothes cost nothing.
		Click(list + "Clothes_2", 0.1f);
		Assert.Equal("クリスタルの原石が足りません", Popup());
		// On a shortage the confirm set stays inactive.
		Assert.False(GameObject.Find(Constant.GO_MAIN_KAKINCLOTHES_WINDOW).transform.Find("confirmSet").gameObject.activeSelf);
		// Clothes_0 puts the usual clothes back with no confirm and no charge.
		Click(list + "Clothes_0");
		Assert.Equal(0, gd.costumeNo);
		Assert.Equal(5, gd.crystal);
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(5, saved.crystal);
		Assert.Equal(2, saved.reformNo);
		Assert.True(saved.reformAry[2]);
		Assert.True(saved.costumeAry[1]);
		Assert.Equal(0, saved.costumeNo);
	}

	[Fact]
	public void CrystalsAreBoughtOnlyWhenTheStorePays()
	{
		PlayToMain(3);
		Open("btnCrystal");
		string shop = "ui_popup_place/" + Constant.GO_MAIN_CRYSTALSHOP;
		// Assert.False on a GameObject uses Unity's bool conversion, so it passes when Find
		// returns null: no load filter is up.
		Assert.False(GameObject.Find(shop + "/loadFilter"));
		Assert.Equal("¥240", Ui.TextOf(shop + "/btnCrystal_55/price"));

		// The stand-in answers unpaid.
		Click(shop + "/btnCrystal_55");
		// A declined purchase keeps the 3 crystals and leaves OnPurchaseFailed with
		// PaymentDeclined in the log.
		Assert.Equal(3, gd.crystal);
		Assert.Contains(EngineHost.Logs, l => l.message.StartsWith("OnPurchaseFailed") && l.message.Contains("PaymentDeclined"));

		StandInStore.PayNextPurchases = true;
		// The finally block puts the static flag back even if the click fails, so later steps and
		// tests are not paid.
		try {
			Click(shop + "/btnCrystal_55");
		} finally {
			StandInStore.PayNextPurchases = false;
		}
		// btnCrystal_55 adds 55: 3 becomes 58.
		Assert.Equal(58, gd.crystal);
		Assert.Equal("58", MainText("crystal"));
		AssertNoErrors();
		Assert.Equal(58, Reload().crystal);
	}

	[Fact]
	public void TheMovieGivesOneCrystalOnceADay()
	{
		PlayToMain(0);
		Open("btnCrystal");
		string shop = "ui_popup_place/" + Constant.GO_MAIN_CRYSTALSHOP;
		Click(shop + "/movieCrystalSet/MovieButton", 1f);
		Click("ui_popup_place/CrystalRewardWindow/CloseButton");

		Assert.Equal(1, gd.crystal);
		Assert.Equal("1", MainText("crystal"));
		Assert.Equal("クリスタルの原石を1つ手に入れました。", Ui.TextOf("Toast(Clone)/toastMessage"));
		Assert.Null(GameObject.Find("CrystalRewardWindow"));
		// Find also skips inactive objects, so this passes whether the movie set was removed or
		// hidden.
		Assert.False(GameObject.Find(shop + "/movieCrystalSet"));

		// Taken today: the shop opened again has no movie button.
		Click(shop + "/CloseButton");
		// The shop's own close button leaves the select menu open, so the shop is reopened from
		// there.
		Assert.True(Ui.Click(Constant.GO_MAIN_KAKINSELECT_WINDOW + "/btnCrystal"));
		EngineHost.RunSeconds(0.5f);
		Assert.NotNull(GameObject.Find(shop));
		Assert.False(GameObject.Find(shop + "/movieCrystalSet"));
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(1, saved.crystal);
		Assert.Equal(DateTime.Today, saved.crystalMovieTime);
	}

	[Fact]
	public void TheGoldMovieGivesGoldOnceAYear()
	{
		PlayToMain(0);
		UIManager ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();
		int money = gd.money;
		// As GameManager.PassTime does each month from January to May: one button, not two.
		ui.ShowMovieReward_Gold();
		ui.ShowMovieReward_Gold();
		// Two calls still leave a single root object named GoldRewardButton.
		Assert.Single(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "GoldRewardButton");

		Click("GoldRewardButton", 0.1f);
		Click("GoldRewardWindow/WatchButton", 1f);
		Assert.Equal(money + 2000, gd.money);
		Assert.Equal((money + 2000).ToString("n0"), MainText("money"));
		Assert.Equal("2000Goldを手に入れました！", Ui.TextOf("Toast(Clone)/toastMessage"));
		Assert.Null(GameObject.Find("GoldRewardWindow"));
		Assert.Null(GameObject.Find("GoldRewardButton"));

		// Taken this year: no button again.
		ui.ShowMovieReward_Gold();
		// One frame after a third call is enough for a button to have appeared, and none does.
		EngineHost.Step();
		Assert.Null(GameObject.Find("GoldRewardButton"));
		AssertNoErrors();
		Assert.Equal(money + 2000, Reload().money);
	}

	[Fact]
	public void TapjoyOfferWallBalanceBecomesCrystalsAfterTheWallCloses()
	{
		PlayToMain(2);
		Open("btnCrystal");
		// Offers done on the wall: the stand-in holds what they earned.
		Tapjoy.StandInBalance = 7;
		Click("ui_popup_place/" + Constant.GO_MAIN_CRYSTALSHOP + "/TapjoyButton");
		Assert.Contains(EngineHost.Logs, l => l.message == "Tapjoy placement shown (stand-in): PurchaseAds");

		// Six seconds cover the wall closing and the balance being spent: 2 + 7 = 9 crystals and a
		// balance of 0.
		EngineHost.RunSeconds(6f);
		Assert.Equal(9, gd.crystal);
		Assert.Equal(0, Tapjoy.StandInBalance);
		AssertNoErrors();
		Assert.Equal(9, Reload().crystal);
	}

	[Fact]
	public void OfflineCrystalMenuShowsTheNoticeAndClosingItClosesTheMenu()
	{
		PlayToMain();
		// The network is cut only after reaching the main screen, so the notice comes from opening
		// the menu.
		EngineHost.Reachability = NetworkReachability.NotReachable;
		Assert.True(Ui.Click("btnKakin"));
		EngineHost.RunSeconds(1.5f);
		Assert.NotNull(GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW));
		Assert.Equal("ネットワークに接続されていません。", Popup());

		// Closing the notice also closes the select menu; 1.5 seconds cover both.
		Click("KakinNetworkOut(Clone)/CloseButton", 1.5f);
		Assert.Null(GameObject.Find("KakinNetworkOut(Clone)"));
		Assert.Null(GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW));
		AssertNoErrors();
	}
}
