using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// An adventure from the main screen's button, through the card stages, to the result
/// window and the save; the cool-down after it, and its reset by the reward movie.
/// </summary>
public class AdventureTests : GameTest
{
	GameData gd;
	UIManager ui;

	// From the title to the main screen as a player, with the month's first parties made.
	void PlayToMain()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		gd = Data();
		ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();
		Assert.Equal(3, gd.saveAdvPartyData.partys.Count);
	}

	// The first party (its objective and recruit set), picked in the window the menu opens.
	GameObject OpenWindowAndPick(Constant.ADV_OBJECTIVE objective, Constant.ADV_RECRUIT recruit, bool byButton = true)
	{
		SaveAdvPartyData.PartyData party = (SaveAdvPartyData.PartyData)gd.saveAdvPartyData.partys[0];
		party.objective = (int)objective;
		party.recruit = (int)recruit;
		if (byButton) Assert.True(Ui.Click("btnAdventure"));
		else ui.Click_Menu2();
		EngineHost.RunSeconds(1.5f);
		GameObject window = GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW);
		Assert.NotNull(window);
		Assert.Equal(party.partyDetail.name, window.transform.Find("partyListBase/party_0/partyName").GetComponent<Text>().text);
		Assert.Equal(party.GetObjectiveString(), window.transform.Find("partyListBase/party_0/objective").GetComponent<Text>().text);
		Click(window, "partyListBase/party_0");
		return window;
	}

	static void Click(GameObject window, string path)
	{
		window.transform.Find(path).GetComponent<Button>().onClick.Invoke();
	}

	static string MsgOf(GameObject window)
	{
		return window.GetComponent<AdventureManager>().msgText.text;
	}

	static string TextIn(GameObject window, string name)
	{
		return window.transform.Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void AdventureRunsToTheResultSavesTheGainsAndTheRewardMovieResetsTheWait()
	{
		PlayToMain();
		Assert.True(EngineHost.RunUntil(() => gd.advAvailableFlg, 2f));
		int money = gd.money, intelligence = gd.activeGirl.intelligence, renown = gd.activeGirl.renown;
		int bag = gd.itemList.Count;

		GameObject window = OpenWindowAndPick(Constant.ADV_OBJECTIVE.TREASURE, Constant.ADV_RECRUIT.MAG);
		Assert.StartsWith("【", MsgOf(window));
		Click(window, "StartButton");
		Assert.False(ui.btnAdventure.GetComponent<Button>().enabled);
		EngineHost.Step();
		Assert.Null(GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW));

		// An enemy beaten, an item from a chest, the boss beaten (stage 0: rate 1, no doubling for renown).
		GameObject result = PlayStages(null, Constant.ADV_CARDSET_1_TYPE.ENEMY, Constant.ADV_CARDSET_2_1_TYPE.VICTORY,
			Constant.ADV_CARDSET_1_TYPE.TREASURE, Constant.ADV_CARDSET_2_2_TYPE.ITEM,
			Constant.ADV_CARDSET_1_TYPE.BOSS, Constant.ADV_CARDSET_2_1_TYPE.VICTORY);
		Assert.Equal("勝利 2回　敗北 0回", TextIn(result, "battleText"));
		Assert.Equal("+130 Gold", TextIn(result, "moneyText"));
		Assert.Equal("名声 +8\r\n知力 +7", TextIn(result, "statusText"));
		ItemData.Param item = ((SaveData.MyItemData)gd.itemList[bag]).itemDetail;
		Assert.Equal("【" + item.item_name + "】", TextIn(result, "itemText"));

		Click(result, "OKButton");
		EngineHost.Step();
		Assert.Null(GameObject.Find(Constant.GO_ADV_PROC_WINDOW));
		Assert.Null(GameObject.Find("AdventureResultWindow"));
		EngineHost.RunSeconds(1.1f);
		Assert.False(gd.advAvailableFlg);
		Assert.True(ui.btnAdvTime.enabled);
		Assert.False(Ui.Click("btnAdventure"));

		// The reward movie (Adfurikun stand-in: FINISH) sets the last adventure a day back.
		Assert.True(Ui.Click("AdvRewardButton"));
		Assert.True(Ui.Click("AdvRewardWindow/WatchButton"));
		EngineHost.RunSeconds(1.1f);
		Assert.Null(GameObject.Find("AdvRewardWindow"));
		Assert.Null(GameObject.Find("AdvRewardButton"));
		Assert.Equal("冒険待機時間がリセットされました！", Ui.TextOf("Toast(Clone)/toastMessage"));
		Assert.True(gd.advAvailableFlg);
		Assert.True(ui.btnAdventure.GetComponent<Button>().enabled);
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(money + 130, saved.money);
		Assert.Equal(intelligence + 7, saved.activeGirl.intelligence);
		Assert.Equal(renown + 8, saved.activeGirl.renown);
		Assert.Equal(bag + 1, saved.itemList.Count);
		Assert.Equal(item.item_cd, ((SaveData.MyItemData)saved.itemList[bag]).itemDetail.item_cd);
		// The reset is kept too: no wait after a restart.
		Assert.True(saved.advLastDate < System.DateTime.Now.AddSeconds(-Constant.ADV_CHARGE_TIME));
	}

	[Fact]
	public void LostBattlesOnlyTireTheGirl()
	{
		PlayToMain();
		Assert.True(EngineHost.RunUntil(() => gd.advAvailableFlg, 2f));
		int money = gd.money, fatigue = gd.activeGirl.fatigue;
		GameObject window = OpenWindowAndPick(Constant.ADV_OBJECTIVE.MONSTER, Constant.ADV_RECRUIT.FIG);
		Click(window, "StartButton");
		EngineHost.Step();

		GameObject result = PlayStages(null, Constant.ADV_CARDSET_1_TYPE.ENEMY, Constant.ADV_CARDSET_2_1_TYPE.LOSE,
			Constant.ADV_CARDSET_1_TYPE.NONE,
			Constant.ADV_CARDSET_1_TYPE.BOSS, Constant.ADV_CARDSET_2_1_TYPE.LOSE);
		Assert.Equal("勝利 0回　敗北 2回", TextIn(result, "battleText"));
		Assert.Equal("+0 Gold", TextIn(result, "moneyText"));
		Assert.Equal("疲労度 +20", TextIn(result, "statusText"));
		Assert.Equal("なし", TextIn(result, "itemText"));
		AssertNoErrors();

		GameData saved = Reload();
		Assert.Equal(money, saved.money);
		Assert.Equal(fatigue + 20, saved.activeGirl.fatigue);
	}

	[Fact]
	public void CoolDownRefusesASecondAdventureUntilItsTimeHasPassed()
	{
		PlayToMain();
		// Just back from an adventure.
		gd.advLastDate = DateTime.Now;
		gd.advAvailableFlg = false;
		EngineHost.RunSeconds(1.1f);
		Assert.False(Ui.Click("btnAdventure"));
		Assert.Matches("^5 9   [0-5] [0-9]$", ui.btnAdvTime.text);

		// The window, as if it had been opened before the wait began.
		GameObject window = OpenWindowAndPick(Constant.ADV_OBJECTIVE.MONSTER, Constant.ADV_RECRUIT.FIG, false);
		Assert.Equal("冒険の準備中です。\r\nしばらくお待ちください。", MsgOf(window));
		Click(window, "StartButton");
		EngineHost.Step();
		Assert.Null(GameObject.Find(Constant.GO_ADV_PROC_WINDOW));

		// The hour (adv_charge_time.txt: 3600 s) has passed.
		gd.advLastDate = DateTime.Now.AddSeconds(-3601);
		EngineHost.RunSeconds(1.1f);
		Assert.True(gd.advAvailableFlg);
		Assert.False(ui.btnAdvTime.enabled);
		Click(window, "partyListBase/party_0");
		Click(window, "StartButton");
		EngineHost.Step();
		Assert.NotNull(GameObject.Find(Constant.GO_ADV_PROC_WINDOW));
		AssertNoErrors();

		GameData saved = Reload();
		Assert.False(saved.advAvailableFlg);
		Assert.InRange((DateTime.Now - saved.advLastDate).TotalSeconds, 0, 60);
	}
}
