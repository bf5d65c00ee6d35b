// The story events' prefabs in GameMain: the birthday present window, the tournament and the dance (registered
// at the Resources paths of their EventData rows, "Prefabs/Event/..."), the pre-ending list with its confirm
// popup (EventController.preEndingEventSet), the month-before-the-ending fade (GameManager.endingBeforeMonth)
// and the ending (GameManager.endingSet).
using UnityEngine;
using UnityEngine.UI;

public static class StoryEventPrefabs
{
	public const string DIR = "Prefabs/Event/";

	public static void Register(GameManager gm, EventController events)
	{
		BirthPrefab();
		BattlePrefab();
		DancePrefab();
		events.preEndingEventSet = PreEventPrefab();
		gm.endingBeforeMonth = Ui.Prefab("EndingBeforeMonth", p => {
			BeforeEndingManager b = p.AddComponent<BeforeEndingManager>();
			b.img = p.AddComponent<Image>();
			b.text = Ui.Text("Text", p, "もうすぐ娘の22才の誕生日……");
		});
		gm.endingSet = Ui.Prefab("EndingSet", p => {
			EndingManager e = p.AddComponent<EndingManager>();
			e.endingData = Resources.Load<EndingData>("EndingData");
			e.bgImage = Ui.Image("bg", p);
			Button b = Ui.Button("msgButton", p, e.PushMsgBox);
			e.text = b.transform.Find("Text").GetComponent<Text>();
		});
	}

	// EventBirthManager ("BirthEvent"): the rows (gold or item, PresentProcess) in scroll inside scrollBase with
	// its page buttons, and the PresentAlert confirm popup.
	public static GameObject BirthPrefab()
	{
		GameObject gold = PresentRow("presentGoldList", true);
		GameObject item = PresentRow("presentItemList", false);
		GameObject alert = Ui.Prefab("PresentAlert", p => {
			PresentAlert a = p.AddComponent<PresentAlert>();
			a.text = Ui.Text("Text", p);
			Ui.Button("OKButton", p, a.SelectItemOK, "はい");
			Ui.Button("NOButton", p, a.SelectNO, "いいえ");
		});
		return Ui.Prefab("EventBirthSet", p => {
			EventBirthManager bm = p.AddComponent<EventBirthManager>();
			Ui.Image("bg", p);
			Ui.Text("title", p, "プレゼントを選んでください");
			bm.scrollBase = Ui.Node("scrollBase", p);
			bm.scroll = Ui.Node("scroll", bm.scrollBase);
			PresentPagerButton prev = Ui.Button("previous", bm.scrollBase, null, "前へ").gameObject.AddComponent<PresentPagerButton>();
			prev.GetComponent<Button>().onClick.AddListener(prev.PreviousPage);
			PresentPagerButton next = Ui.Button("next", bm.scrollBase, null, "次へ").gameObject.AddComponent<PresentPagerButton>();
			next.GetComponent<Button>().onClick.AddListener(next.NextPage);
			bm.presentGoldList = gold;
			bm.presentItemList = item;
			bm.presentAlert = alert;
		}, DIR + "EventBirthSet");
	}

	static GameObject PresentRow(string name, bool gold)
	{
		return Ui.Prefab(name, p => {
			PresentProcess pp = p.AddComponent<PresentProcess>();
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(gold ? pp.PresentGold : pp.PresentItem);
			Ui.Image("icon", p);
			Ui.Text("itemName", p);
		});
	}

	// EventBattleManager ("EventBattleWindow"): the stage (actionSet with actionObjDaiza for the opponent and the
	// mask holding actionChara), its own messageBox, the opponent and the effect prefabs.
	public static GameObject BattlePrefab()
	{
		GameObject opponent = Ui.Prefab("opponent", p => {
			p.AddComponent<EventOpponentAction>().charaImg = Ui.Image("charaImg", p);
		});
		GameObject hit = Ui.Prefab("attackEffect", p => p.AddComponent<Image>());
		return Ui.Prefab("EventBattleSet", p => {
			EventBattleManager bm = p.AddComponent<EventBattleManager>();
			bm.eventData = Resources.Load<EventData>("EventData");
			Ui.Image("bg", p);
			GameObject stage = Ui.Node("actionSet", p);
			Ui.Node("actionObjDaiza", stage);
			bm.maskObj = Ui.Node("mask", stage);
			GameObject chara = Ui.Node("actionChara", bm.maskObj);
			chara.transform.localPosition = new Vector3(-300f, -44.2f, 0f);	// walks in from the left
			EventAction action = chara.AddComponent<EventAction>();
			action.charaImg = Ui.Image("charaImg", chara);
			action.effectPrefs = hit;
			bm.messageBox = MonthPrefabs.MessageBox(p, null);
			bm.opponent = opponent;
			bm.winEffect = Ui.Prefab("winEffect", w => w.AddComponent<Image>());
			bm.loseEffect = Ui.Prefab("loseEffect", w => w.AddComponent<Image>());
		}, DIR + "EventBattleSet");
	}

	// EventDanceManager ("EventDanceWindow") with the dancing daughter.
	public static GameObject DancePrefab()
	{
		return Ui.Prefab("EventDanceSet", p => {
			EventDanceManager dm = p.AddComponent<EventDanceManager>();
			Ui.Image("bg", p);
			GameObject chara = Ui.Node("danceChara", p);
			chara.transform.localPosition = new Vector3(-300f, -30f, 0f);
			EventDanceAction da = chara.AddComponent<EventDanceAction>();
			da.charaImg = Ui.Image("charaImg", chara);
			da.walkSprite = new Sprite[4];
			for (int i = 0; i < 4; i++) da.walkSprite[i] = Ui.Sprite("MiniChara/Dance/walk_" + i);
			da.normalSprite = Ui.Sprite("MiniChara/Dance/normal");
			da.dance1Sprite = Ui.Sprite("MiniChara/Dance/dance1");
			da.dance2Sprite = Ui.Sprite("MiniChara/Dance/dance2");
			dm.danceChara = da;
		}, DIR + "EventDanceSet");
	}

	// PreEventManager ("PreEvent"): a row a pre-ending event (PreEventProcess) and the PreEventAlert popup.
	public static GameObject PreEventPrefab()
	{
		GameObject row = Ui.Prefab("preEventList", p => {
			PreEventProcess pp = p.AddComponent<PreEventProcess>();
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(pp.SelectEvent);
			pp.preEventText = Ui.Text("Text", p);
		});
		GameObject alert = Ui.Prefab("PreEventAlert", p => {
			PreEventAlert a = p.AddComponent<PreEventAlert>();
			a.text = Ui.Text("Text", p);
			Ui.Button("OKButton", p, a.SelectOK, "はい");
			Ui.Button("NOButton", p, a.SelectNO, "いいえ");
		});
		return Ui.Prefab("PreEventSet", p => {
			PreEventManager pm = p.AddComponent<PreEventManager>();
			Ui.Image("bg", p);
			Ui.Text("title", p, "どのイベントを見ますか？");
			pm.scrollBase = Ui.Node("scrollBase", p);
			pm.preEventList = row;
			pm.preEventgAlert = alert;
		});
	}
}
