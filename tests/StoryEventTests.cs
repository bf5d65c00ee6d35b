using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The story events: the birthday present, the tournament, the dance, the pre-ending and the ending.</summary>
public class StoryEventTests : GameTest
{
	const string BUTTONS = "ScheduleWindow/scroll/scrollBase/";

	GameData gd;
	SaveData.GirlsData g;

	// The main screen, its tutorial gone (events wait while it is up).
	void Boot(string name = "Hanako")
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain(name));
		gd = Data();
		g = gd.activeGirl;
		UnityEngine.Object.Destroy(GameObject.Find("TutorialSet"));
		EngineHost.Step();
	}

	// A month of rest (休息 ×4) planned and submitted from the schedule window; its run takes 10 s.
	static void RunMonth()
	{
		Assert.True(Ui.Click("btnSchedule"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(BUTTONS + "3") != null, 3f));
		EngineHost.Step();
		for (int i = 0; i < 4; i++) Assert.True(Ui.Click(BUTTONS + "3"));
		EngineHost.Step();
		Assert.True(Ui.Click("ScheduleWindow/btnSubmit"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ScheduleWindow") == null, 15f));
	}

	static EventController Events { get { return GameObject.Find("GameManager").GetComponent<EventController>(); } }
	static EventData.Param Row(int i) { return Events.eventData.sheets[0].list[i]; }

	// Taps the message up (the event window's or the battle's) until done.
	static bool TapUntil(Func<bool> done, float maxSeconds = 10f)
	{
		return EngineHost.RunUntil(() => {
			if (done()) return true;
			GameObject box = GameObject.Find("messageBox");
			if (box != null) box.GetComponent<Button>().onClick.Invoke();
			return false;
		}, maxSeconds);
	}

	static string Message() { return Ui.TextOf("EventWindow/messageBox/Text"); }

	// To the month's end: the rest of the event (and any small event after it, first choice) tapped on.
	void PlayOn(int month)
	{
		Assert.True(TapUntil(() => {
			if (Ui.Click("EventChoices(Clone)/choices_1")) return false;
			return gd.month == month && GameObject.Find("EventWindow") == null;
		}, 30f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(Constant.WORD_MONTH[month - 1], HostPlayer.MainScreenTexts()["month"]);
	}

	// The save, read back in a fresh run of the engine.
	GameData RestartToMain()
	{
		EngineHost.Reset();
		Boot();
		return gd;
	}

	[Fact]
	public void Birthday_GoldPresent_InHerBirthMonth()
	{
		Boot();
		g.age = 13;
		g.birthMonth = gd.month;
		gd.money = 1500;
		g.hart = 10;
		int next = gd.month % 12 + 1;
		RunMonth();
		Assert.True(TapUntil(() => GameObject.Find("BirthEvent") != null));
		// no present, and the gold she can be given: 500 and 1000 of 1500
		Transform rows = GameObject.Find("BirthEvent/scrollBase/scroll").transform;
		Assert.Equal(new[] { "0", "500", "1000" }, rows.Cast<Transform>().Select(t => t.name).ToArray());
		Assert.True(Ui.Click("scroll/1000"));
		EngineHost.Step();
		Assert.Equal("【1000G】\r\nをプレゼントします。\r\nよろしいですか？", Ui.TextOf("PresentAlert(Clone)/Text"));
		Assert.True(Ui.Click("PresentAlert(Clone)/OKButton"));
		// a second tap before the popup closes gives nothing more
		EngineHost.Step();
		Assert.True(Ui.Click("PresentAlert(Clone)/OKButton"));
		EngineHost.RunSeconds(0.5f);
		Assert.Null(GameObject.Find("BirthEvent"));
		Assert.Null(GameObject.Find("PresentAlert(Clone)"));
		Assert.True(TapUntil(() => Message() == "ありがとう！", 3f));
		Assert.Equal(500, gd.money);
		Assert.Equal(13, g.hart);
		PlayOn(next);
		Assert.Equal("500", HostPlayer.MainScreenTexts()["money"]);
		AssertNoErrors();
		Assert.Equal(500, RestartToMain().money);
	}

	[Fact]
	public void Birthday_ItemPresent_LeavesTheBag()
	{
		Boot();
		g.hart = 10;
		ItemData.Param bear = Resources.Load<ItemData>("ItemData").sheets[0].list.Single(p => p.item_cd == 9);
		gd.GetComponent<ItemController>().LootItemToBag(new SaveData.MyItemData { itemDetail = bear });
		long itemNo = gd.uniqueItemNo;
		int next = gd.month % 12 + 1;
		Events.EventOccurs(Row(17));
		Assert.True(TapUntil(() => GameObject.Find("BirthEvent") != null));
		Assert.True(Ui.Click("scroll/" + itemNo));
		EngineHost.Step();
		Assert.Equal("【くまのぬいぐるみ】\r\nをプレゼントします。\r\nよろしいですか？", Ui.TextOf("PresentAlert(Clone)/Text"));
		Assert.True(Ui.Click("PresentAlert(Clone)/OKButton"));
		Assert.True(TapUntil(() => Message() == "わあ、うれしい！", 3f));
		Assert.DoesNotContain(gd.itemList.Cast<SaveData.MyItemData>(), i => i.itemNo == itemNo);
		Assert.Equal(15 + bear.favor, g.hart);
		PlayOn(next);
		AssertNoErrors();
		Assert.Empty(RestartToMain().itemList);
	}

	// At 12 the semifinal needs str+int+dex 70 and the final 120: result 0 won, 1 lost the final, 2 lost the semifinal.
	[Theory]
	[InlineData(130, 0, "[娘]は優勝した！")]
	[InlineData(100, 1, "決勝で負けてしまった。")]
	[InlineData(50, 2, "準決勝で負けてしまった。")]
	public void Tournament_WonOrLost_ByHerNumbers(int total, int result, string page)
	{
		Boot();
		g.strength = total; g.intelligence = 0; g.dextality = 0;
		g.birthMonth = 6;
		gd.month = 12;
		int renown = g.renown;
		RunMonth();
		Assert.True(TapUntil(() => GameObject.Find("EventChoices(Clone)") != null));
		Assert.Equal("武闘会に出る", Ui.TextOf("EventChoices(Clone)/choices_1/choices_1_txt"));
		Assert.True(Ui.Click("EventChoices(Clone)/choices_1"));
		Assert.True(TapUntil(() => GameObject.Find("EventBattleWindow") != null));
		Assert.False(GameObject.Find("ui_front_place").transform.Find("EventWindow").gameObject.activeSelf);
		Assert.True(TapUntil(() => GameObject.Find("EventBattleWindow") == null, 40f));
		Assert.True(TapUntil(() => Message() == page.Replace("[娘]", g.name), 3f));
		Assert.Equal(total + new[] { 5, 3, 1 }[result], g.strength);
		Assert.Equal(renown + new[] { 30, 10, 0 }[result], g.renown);
		if (result == 0) Assert.Equal("武闘会で優勝しました", UnityEngine.Object.FindObjectOfType<ToastMessage>().toastMessage.text);
		PlayOn(1);
		AssertNoErrors();
		int str = g.strength, ren = g.renown;
		Assert.Equal(ren, RestartToMain().activeGirl.renown);
		Assert.Equal(str, g.strength);
	}

	[Fact]
	public void Dance_ToItsEnd()
	{
		Boot();
		int apl = g.appeal, month = gd.month;
		float hart = g.hart;
		Events.EventOccurs(Row(0));
		Assert.True(TapUntil(() => GameObject.Find("EventChoices(Clone)") != null));
		Assert.True(Ui.Click("EventChoices(Clone)/choices_2"));
		Assert.True(TapUntil(() => GameObject.Find("EventDanceWindow") != null));
		Assert.False(GameObject.Find("ui_front_place").transform.Find("EventWindow").gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("EventDanceWindow") == null, 15f));
		Assert.True(TapUntil(() => Message() == "楽しく踊れた！", 3f));
		Assert.Equal(apl + 5, g.appeal);
		Assert.Equal(Math.Min(100f, hart + 2), g.hart);
		PlayOn(month % 12 + 1);
		AssertNoErrors();
	}

	// Age 21 in October with strength 100: the knights' row, the one with no condition and the skip row; the choice
	// sets her ending, which she reaches at her 22nd birthday in December.
	[Fact]
	public void PreEnding_Choice_ThenTheEndingAt22_StartsANewDaughter()
	{
		Boot();
		g.age = 21; g.birthMonth = 12; g.strength = 100;
		gd.month = 10;
		string name = g.name;
		RunMonth();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ui_popup_place/PreEvent") != null, 2f));
		Transform rows = GameObject.Find("PreEvent/scrollBase").transform;
		Assert.Equal(new[] { "騎士団からの誘い", "旅の誘い", "特殊エンディング用イベントを見ない" },
			rows.Cast<Transform>().Select(t => t.GetComponent<PreEventProcess>().preEventText.text).ToArray());
		rows.GetChild(0).GetComponent<Button>().onClick.Invoke();
		EngineHost.Step();
		Assert.Equal("【騎士団からの誘い】\r\nのイベントを見ます。\r\nよろしいですか？", Ui.TextOf("PreEventAlert(Clone)/Text"));
		Assert.True(Ui.Click("PreEventAlert(Clone)/OKButton"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("PreEvent"));
		Assert.True(TapUntil(() => Message() == "騎士の道を選んだ。"));
		Assert.Equal(16, g.specialEnding);
		PlayOn(11);
		// the month before her birthday: the dark screen before the ending
		Assert.NotNull(GameObject.Find("ui_popup_place/EndingBeforeMonth(Clone)"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("EndingBeforeMonth(Clone)") == null, 8f));

		RunMonth();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ui_front_place/EndingSet") != null, 2f));
		EngineHost.Step();
		Assert.Equal(name + "は騎士団に入った。", Ui.TextOf("EndingSet/msgButton/Text"));
		Assert.True(gd.unlockEndingData[16]);
		Assert.Equal(2, gd.girlAryData.Count);
		Assert.Equal(16, ((SaveData.GirlsData)gd.girlAryData[0]).ending);
		Assert.Equal(12, gd.activeGirl.age);
		for (int i = 0; i < 2; i++) Assert.True(Ui.Click("msgButton"));
		Assert.Equal("エンディング 16", Ui.TextOf("EndingSet/msgButton/Text"));
		Assert.True(Ui.Click("msgButton"));
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "NameMaking", 2f));
		Assert.Null(HostPlayer.EnterName("Momoko"));
		Assert.Null(HostPlayer.SettleMain());
		Assert.Equal("Momoko", HostPlayer.MainScreenTexts()["girlsName"]);
		AssertNoErrors();

		gd = RestartToMain();
		Assert.True(gd.unlockEndingData[16]);
		Assert.Equal(2, gd.girlAryData.Count);
		Assert.True(((SaveData.GirlsData)gd.girlAryData[0]).endFlg);
	}

	// With intelligence instead: the scholar's row; a "no" keeps the list, the skip row sets no ending.
	[Fact]
	public void PreEnding_ListFollowsHerStats_SkipAfterACancelledPickSetsNoEnding()
	{
		Boot();
		g.age = 21; g.birthMonth = 12; g.intelligence = 100;
		gd.month = 10;
		RunMonth();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("PreEvent") != null, 2f));
		Transform rows = GameObject.Find("PreEvent/scrollBase").transform;
		Assert.Equal("学者からの手紙", rows.GetChild(0).GetComponent<PreEventProcess>().preEventText.text);
		// An event picked and cancelled, then the skip row: no event runs.
		rows.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.True(Ui.Click("PreEventAlert(Clone)/NOButton"));
		EngineHost.RunSeconds(0.5f);
		Assert.Null(GameObject.Find("PreEventAlert(Clone)"));
		Assert.NotNull(GameObject.Find("PreEvent"));
		rows.GetChild(2).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("特殊エンディング用イベントを見ずに進みます。\r\nよろしいですか？", Ui.TextOf("PreEventAlert(Clone)/Text"));
		Assert.True(Ui.Click("PreEventAlert(Clone)/OKButton"));
		PlayOn(11);
		Assert.Equal(0, g.specialEnding);
		AssertNoErrors();
	}
}
