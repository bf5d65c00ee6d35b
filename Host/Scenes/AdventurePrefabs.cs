// The adventure's prefabs: the adventure window (UIManager.AdventureSet, AdventureManager), the
// AdventureProc prefab with everything it deals and shows (cards, battle set, monster, chest, the girl's
// mini characters, messages, effects, the result window), and the reward movie button and window that
// reset the adventure's wait (UIManager.advRewardButtonPref/advRewardWindowPref -> RewardMovieManager).
using UnityEngine;
using UnityEngine.UI;

public static class AdventurePrefabs
{
	public static void Register(UIManager ui, RewardMovieManager movie)
	{
		ui.AdventureSet = AdventureWindowPrefab(ProcPrefab());
		ui.advRewardButtonPref = Ui.Prefab("AdvRewardButton", p => {
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(ui.OnClickAdvRewardButton);
		});
		ui.advRewardWindowPref = Ui.Prefab("AdvRewardWindow", p => {
			Ui.Text("message", p, "動画を見て冒険の待機時間をリセットしますか？");
			Ui.Button("WatchButton", p, movie.OnClickShowMovie_Adventure, "見る");
			Ui.Button("CloseButton", p, () => Object.Destroy(p), "閉じる");
		});
	}

	// The party list: a row a party (made by AdventureManager), the message and the start button.
	public static GameObject AdventureWindowPrefab(GameObject procPref)
	{
		GameObject row = Ui.Prefab("partyButton", p => {
			p.AddComponent<Image>();
			p.AddComponent<Button>();
			Ui.Text("partyName", p);
			Ui.Text("objective", p);
			Ui.Text("recruit", p);
		});
		return Ui.Prefab("AdventureSet", p => {
			AdventureManager adv = p.AddComponent<AdventureManager>();
			adv.advProcPref = procPref;
			adv.partyButtonPref = row;
			adv.partyListBase = Ui.Node("partyListBase", p).transform;
			adv.msgText = Ui.Text("msgText", p);
			Ui.Button("StartButton", p, adv.StartAdventure, "出発");
		});
	}

	// AdventureProc with its result data, the stage map, the card places and the action scene.
	public static GameObject ProcPrefab()
	{
		GameObject card = Ui.Prefab("Card", p => {
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(p.AddComponent<AdventureCard>().OnClickCard);
		});
		GameObject monster = Ui.Prefab("Monster", p => { p.AddComponent<Image>(); p.AddComponent<AdventureMonster>(); });
		GameObject chest = Ui.Prefab("Chest", p => { p.AddComponent<Image>(); p.AddComponent<AdventureChest>(); });
		GameObject selectMsg = Ui.Prefab("msgPlzSelectCard", p => Ui.Text("SelectCardMsg", p, "カードを選んでください"));
		GameObject result = ResultWindowPrefab();
		return Ui.Prefab("AdventureProc", p => {
			p.AddComponent<Image>();
			p.AddComponent<AdventureResultData>().itemData = Resources.Load<ItemData>("ItemData");
			AdventureProc proc = p.AddComponent<AdventureProc>();
			Ui.Image("stageMap", p);
			proc.advStageChara = Chara("advStageChara", p);
			proc.advStageChara.transform.localPosition = new Vector3(96.2f, 56f, 0f);
			Ui.Node("SelectCardSet", p);
			proc.cardSet = Ui.Node("CardSet", p);
			proc.actionSet = Ui.Inactive(Ui.Node("actionSet", p));
			proc.actionSet.AddComponent<AdventureBattleSet>();
			Ui.Image("scrollBg", proc.actionSet).transform.localPosition = new Vector3(-192.5f, -130.5f, 0f);
			proc.actionChara = Chara("actionChara", proc.actionSet);
			proc.actionChara.transform.localPosition = new Vector3(-120f, 0f, 0f);
			Ui.Node("actionObjDaiza", proc.actionSet).transform.localPosition = new Vector3(100f, 0f, 0f);

			proc.cardPref = card;
			proc.monster = monster;
			proc.chest = chest;
			proc.actionEnemySprite = new Sprite[] { Ui.Sprite("Adventure/enemy_01"), Ui.Sprite("Adventure/enemy_02") };
			proc.actionBossSprite = Ui.Sprite("Adventure/boss_01");
			proc.msgPlzSelectCardPref = selectMsg;
			proc.resultWindow = result;
			proc.advStartEffect = Effect("advStartEffect", "冒険に出発！");
			proc.msgWinEffect = Effect("msgWinEffect", "勝利！");
			proc.msgLoseEffect = Effect("msgLoseEffect", "敗北…");
			proc.msgItemEffect = Effect("msgItemEffect", "アイテムを手に入れた！");
			proc.msgMoneyEffect = Effect("msgMoneyEffect", "お金を手に入れた！");
			proc.msgTrapEffect = Effect("msgTrapEffect", "罠だった！");
			proc.goldSplashEffect = Effect("goldSplashEffect", null);
			proc.itemSplashEffect = Effect("itemSplashEffect", null);
			proc.chest_ItemPref = Effect("chest_Item", null);
			proc.chest_trapEffect = Effect("chest_trapEffect", null);
		});
	}

	// The result window: what the adventure earned, and OK back to the main screen.
	public static GameObject ResultWindowPrefab()
	{
		return Ui.Prefab("AdventureResult", p => {
			p.AddComponent<Image>();
			AdventureResultWindow w = p.AddComponent<AdventureResultWindow>();
			w.battleText = Ui.Text("battleText", p);
			w.moneyText = Ui.Text("moneyText", p);
			w.statusText = Ui.Text("statusText", p);
			w.itemText = Ui.Text("itemText", p);
			Ui.Button("OKButton", p, w.CloseResult, "OK");
		});
	}

	// The girl's mini character: AdventureChara moving itself, its sprite on the child "charaImg".
	static GameObject Chara(string name, GameObject parent)
	{
		GameObject go = Ui.Node(name, parent);
		go.AddComponent<AdventureChara>().charaImg = Ui.Image("charaImg", go);
		return go;
	}

	// A message or effect shown once over the scene (an image, with its text when it has one).
	static GameObject Effect(string name, string text)
	{
		return Ui.Prefab(name, p => {
			p.AddComponent<Image>();
			if (text != null) Ui.Text("Text", p, text);
		});
	}
}
