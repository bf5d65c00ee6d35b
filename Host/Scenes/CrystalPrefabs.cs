// The crystal prefabs: the crystal menu (UIManager.KakinSelectSet, KakinSelectWindow) with its
// crystal item shop (KakinShopManager, KakinShopSet, KakinShopAlert, KoukokuRestartWindow), the reform and
// clothes windows, the crystal shop (CrystalShop: the Unity IAP products, the daily reward movie with its
// CrystalRewardWindow, the Tapjoy offer wall), and the gold reward movie's button and window
// (UIManager.goldRewardButtonPref/goldRewardWindowPref -> RewardMovieManager).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the crystal menu prefab and the gold reward movie's button and window prefabs on UIManager.
/// Register builds one offline notice first and hands that same prefab to both the menu and its
/// item shop. The menu prefab holds four sub-window prefabs, built once by the private helpers, and
/// its four buttons open them. Those helpers build the shop rows, the alerts and the reform and
/// clothes rows. The crystal shop's purchase buttons pass their own index to
/// CrystalShop.OnClickPurchase.
/// </summary>
public static class CrystalPrefabs
{
	public static void Register(UIManager ui, RewardMovieManager movie)
	{
		// Built once, so the menu (networkOutSet here) and the item shop (its own networkOutSet)
		// point at the same prefab object.
		GameObject networkOut = NetworkOut();
		ui.KakinSelectSet = Ui.Prefab("KakinSelectSet", p => {
			KakinSelectWindow w = p.AddComponent<KakinSelectWindow>();
			w.networkOutSet = networkOut;
			w.kakinShopWindowPref = KakinShopWindow(networkOut);
			w.reformWindowPref = ReformWindow();
			w.clothesWindowPref = ClothesWindow();
			w.crystalShopWindowPref = CrystalShopWindow();
			Ui.Button("btnKakinShop", p, w.OpenKakinShopWindow, "アイテム");
			Ui.Button("btnReform", p, w.OpenKakinReformWindow, "お部屋");
			Ui.Button("btnClothes", p, w.OpenKakinClothesWindow, "衣装");
			Ui.Button("btnCrystal", p, w.OpenKakinWindow, "原石を買う");
		});
		// The button's tap goes to UIManager.OnClickGoldRewardButton; the window's Watch button
		// goes to RewardMovieManager.
		ui.goldRewardButtonPref = Ui.Prefab("GoldRewardButton", p => {
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(ui.OnClickGoldRewardButton);
		});
		ui.goldRewardWindowPref = Ui.Prefab("GoldRewardWindow", p => {
			Ui.Text("message", p, "動画を見て2000Goldをもらいますか？");
			Ui.Button("WatchButton", p, movie.OnClickShowMovie_Gold, "見る");
			Ui.Button("CloseButton", p, () => Object.Destroy(p), "閉じる");
		});
	}

	// The offline notice of the crystal menu and its item shop: closing it closes the menus too.
	static GameObject NetworkOut()
	{
		return Ui.Prefab("KakinNetworkOut", p => {
			NetworkOutWindow win = p.AddComponent<NetworkOutWindow>();
			Ui.Text("Text", p, "ネットワークに接続されていません。");
			Ui.Button("CloseButton", p, win.CloseKakin, "閉じる");
		});
	}

	static GameObject KakinShopWindow(GameObject networkOut)
	{
		return Ui.Prefab("KakinShopSet", p => {
			KakinShopManager shop = p.AddComponent<KakinShopManager>();
			shop.networkOutSet = networkOut;
			// The shortage alert gets only a Close button; the buy alert gets OK and Cancel (see
			// Alert's confirm flag).
			shop.shortageAlert = Alert("KakinShortageAlert", false);
			shop.buyAlert = Alert("KakinBuyAlert", true);
			shop.koukokuRestartWindow = Ui.Prefab("KoukokuRestartWindow", r => {
				KoukokuRestartWindow win = r.AddComponent<KoukokuRestartWindow>();
				Ui.Text("Text", r, "広告を削除しました。アプリを再起動してください。");
				Ui.Button("CloseButton", r, win.CloseWindow, "閉じる");
			});
			GameObject list = Ui.Node("kakinShopSet", p);
			KakinShopSet set = list.AddComponent<KakinShopSet>();
			set.itemData = Resources.Load<ItemData>("ItemData");
			// The equip row shows five stat numbers and the other row a description (the bool
			// passed to Row).
			set.equipItemList = Row("kakinEquipItem", true);
			set.othreItemList = Row("kakinOtherItem", false);
			set.scrollBase = Ui.Node("kakinItemScrollBase", list);
			Ui.Button("ReturnButton", p, shop.ReturnKakinselect, "戻る");
		});
	}

	// A crystal shop row: its item (ShopItemData), and a tap that hands the row to the shop window.
	static GameObject Row(string name, bool equip)
	{
		return Ui.Prefab(name, p => {
			p.AddComponent<Image>();
			p.AddComponent<ShopItemData>();
			Ui.Image("icon", p);
			Ui.Text("itemName", p);
			if (equip) {
				foreach (string s in new[] { "str_num", "int_num", "dex_num", "apl_num", "mrl_num" }) Ui.Text(s, p);
			} else {
				Ui.Text("description", p);
			}
			Ui.Text("price", p);
			// The shop window is looked up by name only when the row is tapped. The row itself is
			// sent as the argument of BuyKakinItemProcess, so the window can read that row's
			// ShopItemData.
			p.AddComponent<Button>().onClick.AddListener(() => GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW).SendMessage("BuyKakinItemProcess", p));
		});
	}

	// KakinShopAlert: the message ("Text") and OK (confirm) or just Close.
	static GameObject Alert(string name, bool confirm)
	{
		return Ui.Prefab(name, p => {
			KakinShopAlert alert = p.AddComponent<KakinShopAlert>();
			alert.text = Ui.Text("Text", p);
			if (confirm) Ui.Button("OKButton", p, alert.BuyKakinItemOK, "OK");
			// One call covers both kinds. With confirm true it makes "NOButton" labelled Cancel
			// beside OK; otherwise it makes a lone "CloseButton". Either one calls SelectNO.
			Ui.Button(confirm ? "NOButton" : "CloseButton", p, alert.SelectNO, confirm ? "キャンセル" : "閉じる");
		});
	}

	static GameObject ReformWindow()
	{
		return Ui.Prefab("KakinReformSet", p => {
			KakinReformWindow w = p.AddComponent<KakinReformWindow>();
			// Reform and clothes rows come from ListRow, which adds no tap listener; the window
			// wires it.
			w.reformList = ListRow("reformItem");
			w.scrollBase = Ui.Node("scrollBase", p);
			w.shortageAlert = Alert("KakinShortageAlert", false);
			w.confirmSet = Ui.Node("confirmSet", p);
			// The confirm message and its OK/NO buttons sit under confirmSet, not directly under
			// the window, so showing or hiding confirmSet takes them all along.
			w.confirmText = Ui.Text("Text", w.confirmSet);
			Ui.Button("OKButton", w.confirmSet, w.BuyReformOK, "OK");
			Ui.Button("NOButton", w.confirmSet, w.BuyReformNO, "キャンセル");
			Ui.Button("ReturnButton", p, w.ReturnKakinselect, "戻る");
		});
	}

	static GameObject ClothesWindow()
	{
		return Ui.Prefab("KakinClothesSet", p => {
			KakinClothesWindow w = p.AddComponent<KakinClothesWindow>();
			w.clothesList = ListRow("clothesItem");
			w.scrollBase = Ui.Node("scrollBase", p);
			w.shortageAlert = Alert("KakinShortageAlert", false);
			w.confirmSet = Ui.Node("confirmSet", p);
			w.confirmText = Ui.Text("Text", w.confirmSet);
			Ui.Button("OKButton", w.confirmSet, w.BuyClothesOK, "OK");
			Ui.Button("NOButton", w.confirmSet, w.BuyClothesNO, "キャンセル");
			Ui.Button("ReturnButton", p, w.ReturnKakinselect, "戻る");
		});
	}

	// A reform or clothes row (the window wires its tap).
	static GameObject ListRow(string name)
	{
		return Ui.Prefab(name, p => {
			p.AddComponent<Image>();
			p.AddComponent<Button>();
			Ui.Image("icon", p);
			Ui.Text("itemName", p);
			Ui.Text("price", p);
			// The "equiped" marker starts with its Image disabled.
			Ui.Image("equiped", p).enabled = false;
		});
	}

	// The crystal shop: four products with their store prices, the daily movie, Tapjoy, close.
	static GameObject CrystalShopWindow()
	{
		// The reward window is built before the shop so it can be assigned to crystalRewardWindow
		// below.
		GameObject reward = Ui.Prefab("CrystalRewardWindow", p => {
			CrystalRewardWindow w = p.AddComponent<CrystalRewardWindow>();
			Ui.Text("Text", p, "クリスタルの原石を1つプレゼント！");
			Ui.Button("CloseButton", p, w.OnClickClose, "受け取る");
		});
		return Ui.Prefab("CrystalShopSet", p => {
			CrystalShop shop = p.AddComponent<CrystalShop>();
			// The counts give the buttons' names and labels, and the array's length sizes
			// priceTexts.
			int[] counts = { 10, 55, 120, 400 };
			shop.priceTexts = new Text[counts.Length];
			for (int i = 0; i < counts.Length; i++) {
				// The loop index is copied so that each listener captures its own value. The
				// button for 55 calls OnClickPurchase(1); capturing i itself would make every
				// button see 4 once the loop ends.
				int no = i;
				Button b = Ui.Button("btnCrystal_" + counts[i], p, () => shop.OnClickPurchase(no), "原石 x" + counts[i]);
				// Each price Text is a child of its button, and priceTexts[i] lines up with
				// counts[i].
				shop.priceTexts[i] = Ui.Text("price", b.gameObject);
			}
			shop.movieCrystalSet = Ui.Node("movieCrystalSet", p);
			Ui.Button("MovieButton", shop.movieCrystalSet, shop.OnClickMovieCrystal, "動画を見て原石1つ");
			shop.crystalRewardWindow = reward;
			Ui.Button("TapjoyButton", p, shop.OnClickTapjoy, "無料で原石をもらう");
			Ui.Button("CloseButton", p, shop.OnClickClose, "閉じる");
			// The load filter is stored as its GameObject rather than its Image.
			shop.loadFilter = Ui.Image("loadFilter", p).gameObject;
		});
	}
}
