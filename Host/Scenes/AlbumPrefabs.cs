// The album window (UIManager.AlbumSet, AlbumManager) with its four sheets (stages, endings, items,
// past daughters), their page buttons, the detail windows, the history list rows, the status window
// and the ending replay.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the album prefab tree. AlbumSet wires four tab buttons to AlbumManager's window
/// selectors, gives it an on/off sprite pair per tab, and assigns one sheet prefab per tab, each
/// made by its own static method. Every sheet builder follows the same order: add the sheet
/// component, then create the buttons whose listeners are that component's methods, then build the
/// detail window prefab. The component must exist before any listener can be bound to it. Card
/// makes the one card template each paged sheet uses, and the history sheet also nests the status
/// window and the ending replay prefabs.
/// </summary>
public static class AlbumPrefabs
{
	// The album's card buttons (AlbumCardButton reads the number the page puts in the name).
	static GameObject Card(string name, System.Func<AlbumCardButton, UnityEngine.Events.UnityAction> tap)
	{
		return Ui.Prefab(name, p => {
			p.AddComponent<Image>();
			// The listener comes from tap applied to the AlbumCardButton added on this same
			// object, so each card's button calls its own component; for example, c =>
			// c.TapStageButton yields that card's TapStageButton.
			p.AddComponent<Button>().onClick.AddListener(tap(p.AddComponent<AlbumCardButton>()));
		});
	}

	/// <summary>
	/// Returns a two-element array with the on sprite at index 0 and the off sprite at index 1; for
	/// example, Tab("items") loads Album/tab_items_on and then Album/tab_items_off.
	/// </summary>
	static Sprite[] Tab(string n) { return new[] { Ui.Sprite("Album/tab_" + n + "_on"), Ui.Sprite("Album/tab_" + n + "_off") }; }

	public static GameObject AlbumSet()
	{
		return Ui.Prefab("AlbumSet", p => {
			AlbumManager album = p.AddComponent<AlbumManager>();
			// The order here (items, stage, history, ending) fixes the indices of album.tabs, and
			// it differs from the order in which the sheet prefabs are assigned below.
			album.tabs = new[] {
				Ui.Button("tabItems", p, album.SelectWindowItems).GetComponent<Image>(),
				Ui.Button("tabStage", p, album.SelectWindowStage).GetComponent<Image>(),
				Ui.Button("tabHistory", p, album.SelectWindowHistory).GetComponent<Image>(),
				Ui.Button("tabEnding", p, album.SelectWindowEnding).GetComponent<Image>(),
			};
			album.itemTabSprite = Tab("items");
			album.stageTabSprite = Tab("stage");
			album.historyTabSprite = Tab("history");
			album.endingTabSprite = Tab("ending");
			Ui.Node("SetBase", p);
			album.stageSetPref = StageSet();
			album.endingSetPref = EndingSet();
			album.itemsSetPref = ItemsSet();
			album.historySetPref = HistorySet();
		});
	}

	static GameObject StageSet()
	{
		return Ui.Prefab("AlbumStageSet", p => {
			AlbumStageSet set = p.AddComponent<AlbumStageSet>();
			Ui.Node("stageBtnBase", p);
			// The card is built as its own prefab, not as a child of p, so the sheet holds a
			// template rather than a live card; albStageButon keeps the field's spelling.
			set.albStageButon = Card("albStageButton", c => c.TapStageButton);
			set.btnPrev = Ui.Button("btnPrev", p, set.SelectPrevButton).gameObject;
			set.btnNext = Ui.Button("btnNext", p, set.SelectNextButton).gameObject;
			set.lblAge = Ui.Text("lblAge", p);
			// The detail window is a separate prefab as well, and its close button is bound to the
			// AlbumStageDetail added on the line above it.
			set.stageDetailWindow = Ui.Prefab("AlbumStageDetail", w => {
				AlbumStageDetail d = w.AddComponent<AlbumStageDetail>();
				d.charaImg = Ui.Image("charaImg", w);
				Ui.Button("btnClose", w, d.CloseStageDetail);
			});
		});
	}

	static GameObject EndingSet()
	{
		return Ui.Prefab("AlbumEndingSet", p => {
			AlbumEndingSet set = p.AddComponent<AlbumEndingSet>();
			Ui.Node("endingBtnBase", p);
			set.albEndingButon = Card("albEndingButton", c => c.TapEndingButton);
			set.btnPrev = Ui.Button("btnPrev", p, set.SelectPrevButton).gameObject;
			set.btnNext = Ui.Button("btnNext", p, set.SelectNextButton).gameObject;
			// The ending sheet and the items sheet each load Album/card_back into their own
			// cardBackSprite.
			set.cardBackSprite = Ui.Sprite("Album/card_back");
			set.lblComp = Ui.Text("lblComp", p);
			set.endingDetailWindow = Ui.Prefab("AlbumEndingDetail", w => {
				AlbumEndingDetail d = w.AddComponent<AlbumEndingDetail>();
				// The ending sheet keeps EndingData on its detail window, and EndingReplay loads
				// the same asset again for the replay window.
				d.endingData = Resources.Load<EndingData>("EndingData");
				d.endingImg = Ui.Image("endingImg", w);
				d.nameTxt = Ui.Text("nameTxt", w);
				d.endingTxt = Ui.Text("endingTxt", w);
				Ui.Button("btnClose", w, d.CloseEndingDetail);
			});
		});
	}

	static GameObject ItemsSet()
	{
		return Ui.Prefab("AlbumItemsSet", p => {
			AlbumItemsSet set = p.AddComponent<AlbumItemsSet>();
			// Unlike the ending sheet, ItemData is held by the sheet component, not by its detail
			// window.
			set.itemData = Resources.Load<ItemData>("ItemData");
			Ui.Node("itemBtnBase", p);
			set.albItemButon = Card("albItemButton", c => c.TapItemButton);
			set.btnPrev = Ui.Button("btnPrev", p, set.SelectPrevButton).gameObject;
			set.btnNext = Ui.Button("btnNext", p, set.SelectNextButton).gameObject;
			set.cardBackSprite = Ui.Sprite("Album/card_back");
			set.lblComp = Ui.Text("lblComp", p);
			set.itemDetailWindow = Ui.Prefab("AlbumItemDetail", w => {
				AlbumItemDetail d = w.AddComponent<AlbumItemDetail>();
				d.itemImg = Ui.Image("itemImg", w);
				d.nameTxt = Ui.Text("nameTxt", w);
				d.itemTxt = Ui.Text("itemTxt", w);
				Ui.Button("btnClose", w, d.CloseItemDetail);
			});
		});
	}

	static GameObject HistorySet()
	{
		return Ui.Prefab("AlbumHistorySet", p => {
			AlbumHistorySet set = p.AddComponent<AlbumHistorySet>();
			// There are two independent pagers, history and musume, each with a back and a forward
			// button; their places and before/after texts are filled below.
			set.btnHistoryBack = Ui.Button("btnHistoryBack", p, set.TapHistoryBack).gameObject;
			set.btnHistoryFoward = Ui.Button("btnHistoryFoward", p, set.TapHistoryFoward).gameObject;
			set.btnMusumeBack = Ui.Button("btnMusumeBack", p, set.TapMusumeBack).gameObject;
			set.btnMusumeFoward = Ui.Button("btnMusumeFoward", p, set.TapMusumeFoward).gameObject;
			set.historyPlace1 = Ui.Node("historyPlace1", p);
			set.historyPlace2 = Ui.Node("historyPlace2", p);
			set.musumePlace = Ui.Node("musumePlace", p);
			set.endingPlace = Ui.Node("endingPlace", p);
			// The history row is a template whose button calls the row's own HistoryButton. Its
			// charaBg, name and selectFrame children are created here but not stored in any field.
			set.historyPlacePiece = Ui.Prefab("historyPiece", r => {
				HistoryButton hb = r.AddComponent<HistoryButton>();
				r.AddComponent<Image>();
				r.AddComponent<Button>().onClick.AddListener(hb.TapHistoryButton);
				Ui.Image("charaBg", r);
				Ui.Text("name", r);
				Ui.Image("selectFrame", r);
			});
			// The musume and ending pieces are plain Image templates with no script or button.
			set.musumePlacePiece = Ui.Prefab("musumePiece", r => r.AddComponent<Image>());
			set.musumeEndingPiece = Ui.Prefab("musumeEndingPiece", r => r.AddComponent<Image>());
			set.historyBeforText = Ui.Text("historyBeforText", p);
			set.historyAfterText = Ui.Text("historyAfterText", p);
			set.musumeBeforText = Ui.Text("musumeBeforText", p);
			set.musumeAfterText = Ui.Text("musumeAfterText", p);
			set.charaName = Ui.Text("charaName", p);
			Ui.Button("btnStatus", p, set.SelectOpenStatusWindow);
			// The replay button is created with no listener. It then gets one bound to an
			// EndingButton added to its own object, so the component has to be added before its
			// method can be referenced.
			Button replay = Ui.Button("btnEndingReplay", p, null);
			replay.onClick.AddListener(replay.gameObject.AddComponent<EndingButton>().SelectEndingButton);
			// Both window prefabs are built once, when the history sheet prefab is built.
			set.statusWindowPref = StatusWindow();
			set.endingReviewPref = EndingReplay();
		});
	}

	static GameObject StatusWindow()
	{
		return Ui.Prefab("HistoryStatusWindow", w => {
			HistoryStatusWindow s = w.AddComponent<HistoryStatusWindow>();
			s.charaImage = Ui.Image("charaImage", w);
			s.txtName = Ui.Text("txtName", w);
			s.txtBirthYear = Ui.Text("txtBirthYear", w);
			s.txtBirthMonth = Ui.Text("txtBirthMonth", w);
			s.txtAge = Ui.Text("txtAge", w);
			s.txtHeight = Ui.Text("txtHeight", w);
			s.txtWeight = Ui.Text("txtWeight", w);
			s.txtBust = Ui.Text("txtBust", w);
			s.txtWaist = Ui.Text("txtWaist", w);
			s.txtHip = Ui.Text("txtHip", w);
			s.txtStr = Ui.Text("txtStr", w);
			s.txtInt = Ui.Text("txtInt", w);
			s.txtDex = Ui.Text("txtDex", w);
			s.txtApl = Ui.Text("txtApl", w);
			s.txtMrl = Ui.Text("txtMrl", w);
			s.txtFame = Ui.Text("txtFame", w);
			// This is the window's only button, and it runs CloseStatusWindw on the window's own
			// component.
			Ui.Button("btnClose", w, s.CloseStatusWindw);
		});
	}

	static GameObject EndingReplay()
	{
		return Ui.Prefab("AlbumEndingReplay", w => {
			AlbumEndingReplay r = w.AddComponent<AlbumEndingReplay>();
			r.endingData = Resources.Load<EndingData>("EndingData");
			r.endingImg = Ui.Image("endingImg", w);
			GameObject box = Ui.Node("messageBox", w);
			// The typewriter sits on messageBox itself, so the Image and Button added after it
			// belong to the same object, and a tap on the box calls PushMsgBox.
			r.typeWriter = box.AddComponent<AlbumEndingReplayTypeWriter>();
			r.typeWriter.text = Ui.Text("messageText", box);
			r.typeWriter.stringTime = 0.05f;
			box.AddComponent<Image>();
			box.AddComponent<Button>().onClick.AddListener(r.typeWriter.PushMsgBox);
			// The ending name text gets its own node, separate from the message box.
			r.endingNameSet = Ui.Node("endingNameSet", w);
			r.endingNameText = Ui.Text("endingNameText", r.endingNameSet);
			Ui.Button("btnClose", w, r.CloseEndingReplay);
		});
	}
}
