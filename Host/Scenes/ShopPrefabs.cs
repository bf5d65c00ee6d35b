// The shop window (UIManager.ShopSet: ShopManager, named "ShopWindow", with its buy and sell sheets, rows,
// pager and popups) and the bag window (UIManager.ItemSet: ItemManager, named "ItemWindow", with its all
// and equip sheets, rows and the item alerts), wired as the inspector would.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class ShopPrefabs
{
	public static void Register(UIManager ui)
	{
		ItemData data = Resources.Load<ItemData>("ItemData");
		ui.ShopSet = ShopWindow(data);
		ui.ItemSet = ItemWindow();
	}

	public static GameObject ShopWindow(ItemData data)
	{
		GameObject buySet = Ui.Prefab("BuySet", p => {
			ShopBuySet set = p.AddComponent<ShopBuySet>();
			set.itemData = data;
			set.itemList = Row("shopEquipItem", true, true, BuyRow);
			set.itemOtherList = Row("shopOtherItem", false, true, BuyRow);
			set.scrollBase = Ui.Node("buyItemScrollBase", p);
		});
		GameObject sellSet = Ui.Prefab("SellSet", p => {
			ShopSellSet set = p.AddComponent<ShopSellSet>();
			set.itemData = data;
			set.equipItemList = Row("sellEquipItem", true, true, SellRow);
			set.othreItemList = Row("sellOtherItem", false, true, SellRow);
			GameObject scrollBase = Ui.Node("sellItemScrollBase", p);
			Ui.Node("sellItemScroll", scrollBase);
			Button prev = Ui.Button("previous", scrollBase, null, "前へ");
			prev.onClick.AddListener(prev.gameObject.AddComponent<ShopPagerButton>().PreviousPage);
			Button next = Ui.Button("next", scrollBase, null, "次へ");
			next.onClick.AddListener(next.gameObject.AddComponent<ShopPagerButton>().NextPage);
		});
		return Ui.Prefab("ShopSet", p => {
			ShopManager shop = p.AddComponent<ShopManager>();
			shop.buySet = buySet;
			shop.sellSet = sellSet;
			shop.shortageAlert = Popup<ShopAlert>("ShopShortageAlert", (a, t) => a.text = t, null, a => a.SelectNO);
			shop.buyAlert = Popup<ShopAlert>("ShopBuyAlert", (a, t) => a.text = t, a => a.BuyItemOK, a => a.SelectNO);
			shop.sellAlert = Popup<ShopAlert>("ShopSellAlert", (a, t) => a.text = t, a => a.SellItemOK, a => a.SelectNO);
			shop.tabBuyImage = Ui.Button("tabBuy", p, shop.SelectWindowBuy, "買う").GetComponent<Image>();
			shop.tabSellImage = Ui.Button("tabSell", p, shop.SelectWindowSell, "売る").GetComponent<Image>();
			shop.tabBuySprites = new Sprite[] { Ui.Sprite("UI/tab_buy_on"), Ui.Sprite("UI/tab_buy_off") };
			shop.tabSellSprites = new Sprite[] { Ui.Sprite("UI/tab_sell_on"), Ui.Sprite("UI/tab_sell_off") };
			shop.baseTrans = Ui.Node("base", p).transform;
		});
	}

	public static GameObject ItemWindow()
	{
		return Ui.Prefab("ItemSet", p => {
			ItemManager bag = p.AddComponent<ItemManager>();
			bag.allSet = Ui.Prefab("AllSet", s => { s.AddComponent<ItemAllSet>(); Ui.Node("scrollBase", s); });
			bag.equipSet = Ui.Prefab("EquipSet", s => { s.AddComponent<ItemEquipSet>(); Ui.Node("scrollBase", s); });
			bag.itemList = Row("itemEquipItem", true, false, null);
			bag.itemOtherList = Row("itemOtherItem", false, false, null);
			bag.equipAlert = Popup<ItemAlert>("ItemEquipAlert", (a, t) => a.text = t, a => a.EquipItemOK, a => a.SelectNO);
			bag.useAlert = Popup<ItemAlert>("ItemUseAlert", (a, t) => a.text = t, a => a.UseItemOK, a => a.SelectNO);
			Ui.Button("tabAll", p, bag.SelectWindowAll, "すべて");
			Ui.Button("tabEquip", p, bag.SelectWindowEquip, "装備");
			bag.baseTrans = Ui.Node("base", p).transform;
		});
	}

	// The shop's rows: ShopProcess on the row's root, whose tap it sends to the window.
	static void BuyRow(GameObject row, Button b)
	{
		row.AddComponent<ShopItemData>();
		b.onClick.AddListener(row.AddComponent<ShopProcess>().BuyItem);
	}

	static void SellRow(GameObject row, Button b)
	{
		b.onClick.AddListener(row.AddComponent<ShopProcess>().SellItem);
	}

	// A list row: a Button on the root, the icon and name, then the five stats and the hidden "E" mark
	// (equipment) or the description, and the price in the shop.
	static GameObject Row(string name, bool equip, bool price, Action<GameObject, Button> wire)
	{
		return Ui.Prefab(name, p => {
			p.AddComponent<Image>();
			Button b = p.AddComponent<Button>();
			Ui.Image("icon", p);
			Ui.Text("itemName", p);
			if (equip) {
				foreach (string s in new[] { "str_num", "int_num", "dex_num", "apl_num", "mrl_num" }) Ui.Text(s, p);
				Ui.Image("equiped", p).enabled = false;
			} else {
				Ui.Text("description", p);
			}
			if (price) Ui.Text("price", p);
			wire?.Invoke(p, b);
		});
	}

	// A popup: its message text, an OK button (confirmations) and a Cancel or Close button.
	static GameObject Popup<T>(string name, Action<T, Text> setText, Func<T, UnityAction> ok, Func<T, UnityAction> no) where T : Component
	{
		return Ui.Prefab(name, p => {
			Ui.Image("bg", p);
			T alert = p.AddComponent<T>();
			setText(alert, Ui.Text("text", p));
			if (ok != null) Ui.Button("OKButton", p, ok(alert), "OK");
			Ui.Button(ok != null ? "NOButton" : "CloseButton", p, no(alert), ok != null ? "キャンセル" : "閉じる");
		});
	}
}
