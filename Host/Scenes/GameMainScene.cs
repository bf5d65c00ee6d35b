// The "GameMain" scene: the main screen (UIManager on the Canvas, tag "UI"), the GameManager object
// (GameManager, EventController, AdventurePartyMaker; tag "GameManager"), the InfoBoard, MovieController
// and RakutenReward objects, the named places, and the prefabs the start of the main screen makes,
// with the character prefabs registered at Constant.CHARA_PREFAB + "chara" + step.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the main game scene inside one EngineHost.Build callback. The character prefabs are
/// registered first, then the Canvas with UIManager, the main UI tree, the named places and the
/// menu prefabs, and then the tagged GameManager, InfoBoard, MovieController and reward objects.
/// Later steps depend on earlier ones: the info board and the reward component find their buttons
/// under MainUI/upperRight by path, so BuildMainUi must run first and keep those names. Helpers in
/// other files receive the built components and fill further UIManager, GameManager and
/// EventController fields.
/// </summary>
public static class GameMainScene
{
	public const int CHARA_STEPS = 16;	// step 0 (child) and the three stages' steps 1-15

	public static GameManager Build()
	{
		// gm is assigned inside the callback and returned after EngineHost.Build, so the result is
		// null if the callback has not run by the time Build returns.
		GameManager gm = null;
		EngineHost.Build(() => {
			// Character prefabs are registered before any object in the scene is built.
			RegisterCharaPrefabs();

			// The cast selects the Transform-parent overload; a bare null would be ambiguous
			// between the GameObject and Transform parent overloads.
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			canvas.tag = "UI";
			UIManager ui = canvas.AddComponent<UIManager>();

			GameObject bg = Ui.Node("BG", canvas);
			Image bgBack = Ui.Image("bgBack", bg);
			Image mainBack = Ui.Image("mainBack", bg);
			// Taps on bgButton go to UIManager.Click_Background. It is built under BG before
			// CharactorSet, so it is an earlier sibling and draws behind the character.
			Ui.Button("bgButton", bg, ui.Click_Background);
			Ui.Node("CharactorSet", canvas);

			// MainUI is created before the places that follow, so it draws beneath the window,
			// shutter, popup and front places, which are later siblings.
			BuildMainUi(canvas, ui);

			ui.windowPlaceTransform = Ui.Node("ui_window_place", canvas).transform;
			Ui.Node("shutter_place", canvas);
			Ui.Node("Set_UI", canvas);
			Ui.Node("ui_popup_place", canvas);
			Ui.Node("ui_front_place", canvas);
			// startFilter is switched off right after it is created, and GameManager receives its
			// GameObject below.
			Image startFilter = Ui.Image("startFilter", canvas);
			startFilter.gameObject.SetActive(false);

			ui.shutter = Ui.Prefab("Shutter", p => p.AddComponent<Image>());
			// The array order is fixed: index 0 is the down effect and index 1 is the up effect.
			ui.hartEffect = new GameObject[] {
				Ui.Prefab("hartDownEffect", p => p.AddComponent<Image>()),
				Ui.Prefab("hartUpEffect", p => p.AddComponent<Image>()),
			};
			// The menu windows (UIManager.StatusSet is read by nothing); the crystal menu, the reward
			// movie prefabs and the month's, adventure's and events' windows are registered further down.
			ui.OptionSet = OptionPrefabs.OptionWindow();
			ui.AlbumSet = AlbumPrefabs.AlbumSet();
			ShopPrefabs.Register(ui);	// ui.ShopSet, ui.ItemSet
			MainScreenPrefabs.Register(ui);	// ui.reviewWindowPref, the interstitial objects

			// GameManager (+ EventController and the month's party maker)
			GameObject manager = new GameObject("GameManager");
			manager.tag = "GameManager";
			gm = manager.AddComponent<GameManager>();
			gm.mainBack = mainBack;
			gm.bgBack = bgBack;
			gm.startFilter = startFilter.gameObject;
			gm.tutorialSet = TutorialPrefab();
			gm.loginBonusSetPref = LoginBonusPrefab();
			gm.toast = ToastPrefab();
			gm.exitWindow = TitleScene.ExitWindowPrefab();
			DebugPrefabs.Register(gm, canvas);
			// EventController goes on the same GameManager object. Its eventData is loaded before
			// the controller is handed to MonthPrefabs and StoryEventPrefabs.
			EventController events = manager.AddComponent<EventController>();
			events.eventData = Resources.Load<EventData>("EventData");
			MonthPrefabs.Register(ui, events);	// ui.ScheduleSet, events.eventSet
			StoryEventPrefabs.Register(gm, events);	// Prefabs/Event/*, preEndingEventSet, endingSet, endingBeforeMonth
			// The party maker gets its data in the same statement, and no reference to it is kept
			// here.
			manager.AddComponent<AdventurePartyMaker>().advPartyData = Resources.Load<AdvPartyData>("AdvPartyData");

			GameObject info = new GameObject("InfoBoard");
			info.tag = "InfoBoard";
			InfoBoardManager board = info.AddComponent<InfoBoardManager>();
			// The path matches the tree built by BuildMainUi. If MainUI, upperRight or InfoButton
			// is renamed, Find returns null and this line throws.
			board.button = canvas.transform.Find("MainUI/upperRight/InfoButton").gameObject;
			board.infoBoardPref = InfoBoardPrefab();
			// BuildMainUi created the info button with no listener, so the listener is attached
			// here, once the board exists.
			board.button.GetComponent<Button>().onClick.AddListener(board.SelectInfoButton);

			GameObject movie = new GameObject("MovieController");
			movie.tag = "MovieController";
			// One RewardMovieManager is shared, and AdventurePrefabs and CrystalPrefabs both
			// receive the same component.
			movie.AddComponent<RewardMovieManager>();
			AdventurePrefabs.Register(ui, movie.GetComponent<RewardMovieManager>());
			CrystalPrefabs.Register(ui, movie.GetComponent<RewardMovieManager>());	// KakinSelectSet, gold reward movie

			GameObject rakuten = new GameObject("RakutenReward");
			rakuten.tag = "RakutenReward";
			RewardTop reward = rakuten.AddComponent<RewardTop>();
			reward.sessionM = Ui.Inactive(new GameObject("SessionM")).AddComponent<SessionM>();
			// SetParent with false keeps the child's local transform values under the reward
			// object.
			reward.sessionM.transform.SetParent(rakuten.transform, false);
			// The reward button is found by the same path scheme as the info button. Its badge is
			// the Text that BuildMainUi created disabled.
			Transform rakutenBtn = canvas.transform.Find("MainUI/upperRight/RakutenButton");
			reward.image = rakutenBtn.GetComponent<Image>();
			reward.badge = rakutenBtn.Find("badge").GetComponent<Text>();
			rakutenBtn.GetComponent<Button>().onClick.AddListener(reward.OnClickRakutenBtn);
		});
		return gm;
	}

	// The status bar, the menus, the status panel and the item area that UIManager reads.
	static void BuildMainUi(GameObject canvas, UIManager ui)
	{
		GameObject main = Ui.Node("MainUI", canvas);

		GameObject upperLeft = Ui.Animated("upperLeft", main);
		ui.upperLeft = upperLeft;
		ui.girlsName = Ui.Text("girlsName", upperLeft);
		ui.year = Ui.Text("year", upperLeft);
		ui.month = Ui.Text("month", upperLeft);
		ui.week = Ui.Text("week", upperLeft);
		ui.money = Ui.Text("money", upperLeft);
		ui.crystal = Ui.Text("crystal", upperLeft);
		ui.famastxt = Ui.Text("famas", upperLeft);

		GameObject upperRight = Ui.Animated("upperRight", main);
		ui.upperRight = upperRight;
		Ui.Button("btnStatus", upperRight, ui.ToggleStatus);
		// InfoButton and the reward button get no listener here; Build attaches their listeners
		// once the handler objects exist.
		Ui.Button("InfoButton", upperRight, null).gameObject.AddComponent<Animator>();
		Text badge = Ui.Text("badge", Ui.Button("RakutenButton", upperRight, null).gameObject);
		badge.enabled = false;
		GameObject clock = Ui.Node("Clock", upperRight);
		Ui.Image("HourHand", clock);
		Ui.Image("MinuteHand", clock);
		Ui.Image("SecondHand", clock);
		RealTimeClock rtc = clock.AddComponent<RealTimeClock>();
		// useRealTime is set right after the component is added.
		rtc.useRealTime = true;

		ui.upperPipe = Ui.Animated("upperPipe", main);

		GameObject centerLeft = Ui.Animated("centerLeft", main);
		ui.centerLeft = centerLeft;
		ui.itemIcon = Ui.Image("itemIcon", centerLeft);
		ui.itemName = Ui.Text("itemName", centerLeft);
		ui.itemCount = Ui.Text("itemCount", centerLeft);
		ui.carryMaxCount = Ui.Text("carryMaxCount", centerLeft);

		// The status panel sits hidden above the screen (y 287) until ToggleStatus slides it down.
		GameObject status = Ui.Node("statusWindow", main);
		status.transform.localPosition = new Vector3(0f, 287f, 0f);
		ui.statusWindow = status;
		// The six stat meters range from 0 to 1000, while fatigue and the heart meter range from 0
		// to 100. A value of 500 fills a stat meter halfway but is clamped to the top of the
		// fatigue meter.
		ui.ren_meter = Ui.Slider("ren_meter", status, 0f, 1000f).gameObject;
		ui.str_meter = Ui.Slider("str_meter", status, 0f, 1000f).gameObject;
		ui.int_meter = Ui.Slider("int_meter", status, 0f, 1000f).gameObject;
		ui.dex_meter = Ui.Slider("dex_meter", status, 0f, 1000f).gameObject;
		ui.apeal_meter = Ui.Slider("apeal_meter", status, 0f, 1000f).gameObject;
		ui.moral_meter = Ui.Slider("moral_meter", status, 0f, 1000f).gameObject;
		ui.fatigue_meter = Ui.Slider("fatigue_meter", status, 0f, 100f).gameObject;
		ui.hartMeter = Ui.Slider("hartMeter", status, 0f, 100f).gameObject;
		// hartText is a child of the heart meter's object, not of the status panel.
		Ui.Text("hartText", ui.hartMeter);
		ui.birthYear = Ui.Text("birthYear", status);
		ui.birthMonth = Ui.Text("birthMonth", status);
		ui.age = Ui.Text("age", status);
		ui.height = Ui.Text("height", status);
		ui.weight = Ui.Text("weight", status);
		ui.bust = Ui.Text("bust", status);
		ui.waist = Ui.Text("waist", status);
		ui.hip = Ui.Text("hip", status);
		ui.bar_plus = Ui.Sprite("UI/bar_plus");
		ui.bar_minus = Ui.Sprite("UI/bar_minus");

		GameObject under = Ui.Animated("underPanel", main);
		ui.underPanel = under;
		// The menu buttons map to Click_Menu1, 2, 4, 5, 6, 7 and 8; no button here uses
		// Click_Menu3.
		Ui.Button("btnSchedule", under, ui.Click_Menu1);
		Button adv = Ui.Button("btnAdventure", under, ui.Click_Menu2);
		adv.gameObject.AddComponent<Animator>();
		ui.btnAdventure = adv.gameObject;
		// btnAdvTime is a text on the adventure button, and the two sprites that follow are its
		// normal and charge faces.
		ui.btnAdvTime = Ui.Text("btnAdvTime", adv.gameObject);
		ui.btnAdvNormal = Ui.Sprite("UI/btn_adventure");
		ui.btnAdvCharge = Ui.Sprite("UI/btn_adventure_charge");
		Ui.Button("btnAlbum", under, ui.Click_Menu4);
		Ui.Button("btnOption", under, ui.Click_Menu5);
		Ui.Button("btnItem", under, ui.Click_Menu6);
		Ui.Button("btnShop", under, ui.Click_Menu7);
		Ui.Button("btnKakin", under, ui.Click_Menu8);

		ui.btnTop = Ui.Button("btnTop", main, ui.Click_Top).gameObject;
		ui.reviewBtnSet = Ui.Inactive(Ui.Node("reviewBtnSet", main));
		Ui.Button("btnReview", ui.reviewBtnSet, ui.SelectReviewBtn);
	}

	// The daughter: CharactorTap with her body and face, and the head, bust and other tap areas.
	public static void RegisterCharaPrefabs()
	{
		// Both data assets are loaded once and shared by all sixteen character prefabs.
		CharaTapData tapData = Resources.Load<CharaTapData>("CharaTapData");
		CharaFaceData faceData = Resources.Load<CharaFaceData>("CharaFaceData");
		// One MessageSet prefab is built once, and every character prefab points to it through
		// charaMessagePref.
		GameObject message = Ui.Prefab("MessageSet", p => {
			p.tag = "MessageSet";
			Ui.Image("msgBg", p);
			Ui.Text("msgText", p);
		});
		// Steps run from 0 to 15; for example, step 3 yields a prefab named chara3 registered at
		// Constant.CHARA_PREFAB + "chara3".
		for (int step = 0; step < CHARA_STEPS; step++) {
			Ui.Prefab("chara" + step, p => {
				CharactorTap chara = p.AddComponent<CharactorTap>();
				chara.tapData = tapData;
				chara.faceData = faceData;
				chara.charactorBaseBody = Ui.Image("body", p);
				chara.charactorBaseFace = Ui.Image("face", p);
				// The anyButton order is fixed: head at index 0, bust at 1 and other at 2.
				chara.anyButton = new Button[] {
					Ui.Button("headButton", p, chara.TapHead),
					Ui.Button("bustButton", p, chara.TapBust),
					Ui.Button("otherButton", p, chara.TapOther),
				};
				chara.charaMessagePref = message;
			}, Constant.CHARA_PREFAB + "chara" + step);
		}
	}

	// The tutorial (tag "Tutorial", GameManager names it "TutorialSet"): a speech box tapped to go on.
	public static GameObject TutorialPrefab()
	{
		return Ui.Prefab("tutorialSet", p => {
			p.tag = "Tutorial";
			TutorialManager tuto = p.AddComponent<TutorialManager>();
			tuto.messageData = Resources.Load<TutorialMessageData>("TutorialMessageData");
			// messageWindow is the button that calls NextMessage, and the speaker and message
			// texts are created as its children.
			tuto.messageWindow = Ui.Button("messageWindow", p, tuto.NextMessage).gameObject;
			tuto.speakerText = Ui.Text("speakerText", tuto.messageWindow);
			tuto.messageText = Ui.Text("messageText", tuto.messageWindow);
		});
	}

	// The login bonus board: seven stamps (hidden until stamped) and today's reward board.
	public static GameObject LoginBonusPrefab()
	{
		// The front prefab is built first because the LoginBonusSet builder stores it as
		// todayBonusWindowPref.
		GameObject today = Ui.Prefab("LoginBonusFront", p => {
			LoginBonusFront front = p.AddComponent<LoginBonusFront>();
			front.bonusImages = new Sprite[7];
			// Index i loads bonus_(i+1); for example, index 2 loads LoginBonus/bonus_3.
			for (int i = 0; i < 7; i++) front.bonusImages[i] = Ui.Sprite("LoginBonus/bonus_" + (i + 1));
			front.icon = Ui.Image("icon", p);
			front.textAnime = Ui.Animated("bonusText", p).GetComponent<Animator>();
			Ui.Text("Text", front.textAnime.gameObject, "ログインボーナス！");
			Ui.Button("CloseButton", p, front.CloseLoginBonus, "閉じる");
		});
		return Ui.Prefab("LoginBonusSet", p => {
			LoginBonus bonus = p.AddComponent<LoginBonus>();
			Ui.Image("bg", p);
			bonus.loginBonus = new GameObject[7];
			// Stamps are named hanko1 to hanko7, so loginBonus[i] holds stamp i+1.
			for (int i = 0; i < 7; i++) bonus.loginBonus[i] = Ui.Inactive(Ui.Animated("hanko" + (i + 1), p));
			bonus.todayBonusWindowPref = today;
		});
	}

	public static GameObject ToastPrefab()
	{
		return Ui.Prefab("Toast", p => {
			ToastMessage toast = p.AddComponent<ToastMessage>();
			// The toast's background Image sits on the root object itself, not on a child.
			toast.toastBg = p.AddComponent<Image>();
			toast.toastMessage = Ui.Text("toastMessage", p);
		});
	}

	// The notice board InfoBoardManager opens: the notice, or the ad panel with its link.
	public static GameObject InfoBoardPrefab()
	{
		return Ui.Prefab("InfoBoard", p => {
			InfoBoard board = p.AddComponent<InfoBoard>();
			// The notice text and its close button are children of the paper image. The ad message
			// and its two buttons form the separate koukokuSet branch.
			board.paparObj = Ui.Image("paper", p).gameObject;
			board.messageText = Ui.Text("messageText", board.paparObj);
			Ui.Button("CloseButton", board.paparObj, board.CloseWindow, "閉じる");
			board.koukokuSet = Ui.Inactive(Ui.Node("koukokuSet", p));
			board.koukokuMsgText = Ui.Text("koukokuMsgText", board.koukokuSet);
			Ui.Button("YesButton", board.koukokuSet, board.SelectYes, "見る");
			Ui.Button("NoButton", board.koukokuSet, board.SelectNo, "閉じる");
		});
	}
}
