using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The month: the schedule window, the month's event, the month going on.</summary>
public class MonthTests : GameTest
{
	const string BUTTONS = "ScheduleWindow/scroll/scrollBase/";

	static GameData Boot()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		return Data();
	}

	// The main screen's schedule button; the window's buttons ready once the shutter opens.
	static void OpenSchedule()
	{
		Assert.True(Ui.Click("btnSchedule"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(BUTTONS + "3") != null, 3f));
		EngineHost.RunSeconds(0.5f);
	}

	// The window opened, the rows picked onto the calendar and submitted.
	static ScheduleChara PlanMonth(params string[] rows)
	{
		OpenSchedule();
		foreach (string row in rows) Assert.True(Ui.Click(BUTTONS + row));
		EngineHost.Step();
		Assert.Equal(4, GameObject.Find("ScheduleWindow/calendar").GetComponentsInChildren<ScheduleCalendarIcon>().Length);
		ScheduleChara chara = GameObject.Find("ScheduleWindow/ScheduleChara").GetComponent<ScheduleChara>();
		Assert.True(Ui.Click("ScheduleWindow/btnSubmit"));
		return chara;
	}

	static Button MessageBox() { return GameObject.Find("EventWindow/messageBox").GetComponent<Button>(); }

	// The '/'-separated value of a result field for a choice.
	static int Value(string field, int no)
	{
		string[] v = field.Split('/');
		int.TryParse(v[Math.Min(no, v.Length - 1)], out int n);
		return n;
	}

	[Fact]
	public void Month_PlannedAndRun_FromScheduleWindow()
	{
		GameData gd = Boot();
		SaveData.GirlsData g = gd.activeGirl;
		int int0 = g.intelligence, dex0 = g.dextality, mrl0 = g.moral, fat0 = g.fatigue, money0 = gd.money, month0 = gd.month;
		float height0 = g.height;
		object parties0 = gd.saveAdvPartyData.partys;

		// 勉強, 勉強, お手伝い, 休息: the result of each week as ScheduleChara shows it
		ScheduleChara chara = PlanMonth("0", "0", "2", "3");
		// a short tap on a row while the month runs opens no detail
		ScheduleButton study = GameObject.Find(BUTTONS + "0").GetComponent<ScheduleButton>();
		study.ButtonDown();
		study.ButtonUp();
		bool detailShown = false;
		List<ScheduleChara.CHARA_ACTION> results = new List<ScheduleChara.CHARA_ACTION>();
		ScheduleChara.CHARA_ACTION last = chara.action;
		Assert.True(EngineHost.RunUntil(() => {
			detailShown |= GameObject.Find(Constant.GO_SCHEDULE_DETAIL_WINDOW) != null;
			if (chara.action != last && chara.action > ScheduleChara.CHARA_ACTION.WALK) results.Add(chara.action);
			last = chara.action;
			return GameObject.Find("ScheduleWindow") == null;
		}, 15f), string.Join("\n", EngineHost.Logs.Select(l => l.type + ": " + l.message)));
		Assert.Equal(ScheduleChara.CHARA_ACTION.SLEEP, results[3]);
		Assert.False(detailShown);
		Func<int, int> times = w => results[w] == ScheduleChara.CHARA_ACTION.GREAT ? 10 : results[w] == ScheduleChara.CHARA_ACTION.SUCCESS ? 5 : 0;
		EngineHost.RunSeconds(1.5f);

		Assert.Equal(int0 + 2 * (times(0) + times(1)), g.intelligence);
		Assert.Equal(dex0 + times(2), g.dextality);
		Assert.Equal(mrl0 + times(2), g.moral);
		Assert.Equal(Math.Max(0, fat0 + 10 + 10 + 15 - 30), g.fatigue);
		int money = money0 - 100 + (times(2) > 0 ? 100 : 0);
		Assert.Equal(money, gd.money);
		Assert.Equal(height0 + 0.5f, g.height, 3);
		// the next month, on screen; the month's parties made anew
		int month = month0 % 12 + 1;
		Assert.Equal(month, gd.month);
		Dictionary<string, string> screen = HostPlayer.MainScreenTexts();
		Assert.Equal(Constant.WORD_MONTH[month - 1], screen["month"]);
		Assert.Equal(money.ToString("n0"), screen["money"]);
		Assert.NotSame(parties0, gd.saveAdvPartyData.partys);
		Assert.Equal(3, gd.saveAdvPartyData.partys.Count);
		AssertNoErrors();

		// after a restart the save holds the month
		EngineHost.Reset();
		gd = Boot();
		Assert.Equal(month, gd.month);
		Assert.Equal(money, gd.money);
		Assert.Equal(int0 + 2 * (times(0) + times(1)), gd.activeGirl.intelligence);
		Assert.Equal(3, gd.saveAdvPartyData.partys.Count);
		Assert.Equal(Constant.WORD_MONTH[month - 1], HostPlayer.MainScreenTexts()["month"]);
		AssertNoErrors();
	}

	[Fact]
	public void Schedule_RefusesWhatMoneyCannotPay_AndShowsDetailOnLongPress_BackClosesIt()
	{
		GameData gd = Boot();
		gd.money = 60;
		OpenSchedule();
		// 剣術 costs 75 a week: greyed out; 勉強 (50) once, the second one refused with a toast
		Assert.False(Ui.Click(BUTTONS + "1"));
		Assert.True(Ui.Click(BUTTONS + "0"));
		Assert.True(Ui.Click(BUTTONS + "0"));
		EngineHost.Step();
		Assert.Equal("お金が足りません。", Ui.TextOf("Toast(Clone)/toastMessage"));
		Assert.Single(GameObject.Find("ScheduleWindow/calendar").GetComponentsInChildren<ScheduleCalendarIcon>());
		// fewer than four weeks: no run
		Assert.True(Ui.Click("ScheduleWindow/btnSubmit"));
		Assert.False(GameObject.Find("ScheduleWindow").GetComponent<ScheduleManager>().submitFlg);

		// a long press on お手伝い shows its detail, the release closes it
		ScheduleButton chores = GameObject.Find(BUTTONS + "2").GetComponent<ScheduleButton>();
		chores.ButtonDown();
		EngineHost.RunSeconds(0.7f);
		Assert.Equal("お手伝い", Ui.TextOf(Constant.GO_SCHEDULE_DETAIL_WINDOW + "/txtName"));
		Assert.Equal("100 G", Ui.TextOf(Constant.GO_SCHEDULE_DETAIL_WINDOW + "/txtMoney"));
		chores.ButtonUp();
		EngineHost.Step();
		Assert.Null(GameObject.Find(Constant.GO_SCHEDULE_DETAIL_WINDOW));
		Assert.Single(GameObject.Find("ScheduleWindow/calendar").GetComponentsInChildren<ScheduleCalendarIcon>());
		// the back button closes the window unrun
		Assert.True(Ui.Click("btnTop"));
		EngineHost.RunSeconds(1f);
		Assert.Null(GameObject.Find("ScheduleWindow"));
		Assert.Equal(60, gd.money);
		AssertNoErrors();
	}

	[Fact]
	public void SmallEvent_Choice_ChangesStatsAsItsResultSays()
	{
		GameData gd = Boot();
		SaveData.GirlsData g = gd.activeGirl;
		EventData.Sheet sheet = GameObject.Find("GameManager").GetComponent<EventController>().eventData.sheets[0];
		// the tutorial gone and a heart of 90: the month's small event always fires
		UnityEngine.Object.Destroy(GameObject.Find("TutorialSet"));
		g.hart = 90;
		int month0 = gd.month;
		PlanMonth("0", "0", "0", "0");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("EventWindow") != null, 15f));
		int str = g.strength, intel = g.intelligence, dex = g.dextality, apl = g.appeal, mrl = g.moral, fat = g.fatigue, money = gd.money;

		// the first page, shown whole by a tap, tells which event fired
		EngineHost.Step();
		MessageBox().onClick.Invoke();
		string page = GameObject.Find("EventWindow/messageBox/Text").GetComponent<Text>().text;
		EventData.Param row = sheet.list.Single(r => r.message.Split(',')[0].Replace("[娘]", g.name) == page);
		for (int i = 0; i < 10 && GameObject.Find("EventWindow/EventChoices(Clone)") == null; i++) {
			MessageBox().onClick.Invoke();
			EngineHost.Step();
		}
		Assert.Equal(row.choices.Split('/')[1], Ui.TextOf("EventChoices(Clone)/choices_2/choices_2_txt"));
		Assert.True(Ui.Click("EventChoices(Clone)/choices_2"));
		EngineHost.RunSeconds(0.1f);
		MessageBox().onClick.Invoke();
		Assert.Equal(row.Result_Message.Split('/')[1], Ui.TextOf("EventWindow/messageBox/Text"));

		Assert.Equal(str + Value(row.result_str, 1), g.strength);
		Assert.Equal(intel + Value(row.result_int, 1), g.intelligence);
		Assert.Equal(dex + Value(row.result_dex, 1), g.dextality);
		Assert.Equal(apl + Value(row.result_apl, 1), g.appeal);
		Assert.Equal(mrl + Value(row.result_mrl, 1), g.moral);
		Assert.Equal(Math.Max(0, fat + Value(row.result_fatigue, 1)), g.fatigue);
		Assert.Equal(money + Value(row.result_money, 1), gd.money);
		Assert.Equal(90 + Value(row.result_Likability, 1), g.hart);

		// the last tap closes the window and the month goes on
		MessageBox().onClick.Invoke();
		EngineHost.RunSeconds(1.5f);
		Assert.Null(GameObject.Find("EventWindow"));
		Assert.Equal(month0 % 12 + 1, gd.month);
		AssertNoErrors();
	}

	[Fact]
	public void EventWithoutChoices_GivesItsMoneyAndItem_NotIntoAFullBag()
	{
		GameData gd = Boot();
		EventController events = GameObject.Find("GameManager").GetComponent<EventController>();
		EventData.Param thanks = events.eventData.sheets[0].list[11];	// お手伝いのお礼: moral +1, 30 G, item 8
		int money = gd.money, mrl = gd.activeGirl.moral, month0 = gd.month;
		Action run = () => {
			events.EventOccurs(thanks);
			EngineHost.Step();
			for (int i = 0; i < 6 && Ui.TextOf("EventWindow/messageBox/Text") != thanks.Result_Message; i++) {
				MessageBox().onClick.Invoke();
				EngineHost.Step();
			}
			MessageBox().onClick.Invoke();
			EngineHost.RunSeconds(1.5f);
			Assert.Null(GameObject.Find("EventWindow"));
		};

		run();
		Assert.Equal(money + 30, gd.money);
		Assert.Equal(mrl + 1, gd.activeGirl.moral);
		Assert.Equal("花束", ((SaveData.MyItemData)Assert.Single(gd.itemList)).itemDetail.item_name);
		Assert.True(gd.itemCompAry[7]);
		Assert.Equal("1", HostPlayer.MainScreenTexts()["itemCount"]);
		Assert.Equal(month0 % 12 + 1, gd.month);

		// a full bag keeps the item out; the money still comes
		gd.maxCarry = 1;
		run();
		Assert.Equal(money + 60, gd.money);
		Assert.Single(gd.itemList);
		AssertNoErrors();

		EngineHost.Reset();
		gd = Boot();
		Assert.Equal(money + 60, gd.money);
		Assert.Single(gd.itemList);
		AssertNoErrors();
	}

	[Fact]
	public void Birthday_MovesTheDaughterToHerNextStage()
	{
		GameData gd = Boot();
		SaveData.GirlsData g = gd.activeGirl;
		// her 14th birthday next month, intelligence her best
		g.age = 13;
		g.birthMonth = gd.month % 12 + 1;
		g.intelligence = 50;
		GameObject chara0 = GameObject.Find("chara");

		GameObject.Find("GameManager").GetComponent<GameManager>().PassTime();
		EngineHost.RunSeconds(1.5f);

		Assert.Equal(14, g.age);
		Assert.Equal(2, g.stage_1);
		Assert.Equal(2, g.step);
		Assert.Equal(Constant.GROWTH_STAGE.STAGE1, g.GetStage());
		Assert.True(gd.unlockStageData[0, 1]);
		GameObject chara = GameObject.Find("chara");
		Assert.NotNull(chara);
		Assert.NotSame(chara0, chara);
		AssertNoErrors();
	}
}
