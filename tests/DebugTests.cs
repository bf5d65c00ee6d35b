using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The debug tools: a game started from the debug scene with typed values, the event launcher and the
/// album unlock on the main screen, and the tester message that ends the daughter.
/// </summary>
public class DebugTests : GameTest
{
	// Title -> its (hidden) Debug button -> DebugScene.
	static void OpenDebugScene()
	{
		HostPlayer.Boot();
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "Title" && !GameObject.Find("Canvas").transform.Find("attentionSet").gameObject.activeSelf, 10f));
		GameObject.Find("Canvas").transform.Find("DebugButton").gameObject.SetActive(true);
		Assert.True(Ui.Click("DebugButton"));
		EngineHost.Step();
		Assert.Equal("DebugScene", HostPlayer.Scene);
	}

	// The values typed in the debug scene, Start -> the main screen settled.
	static GameData StartDebugGame(params string[] typed)
	{
		OpenDebugScene();
		for (int i = 0; i < typed.Length; i += 2) GameObject.Find(typed[i]).GetComponent<InputField>().text = typed[i + 1];
		Assert.True(Ui.Click("StartButton"));
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "GameMain", 5f));
		Assert.Null(HostPlayer.SettleMain());
		return Data();
	}

	[Fact]
	public void DebugSceneStartsGameWithTypedValues()
	{
		GameData gd = StartDebugGame("ifYear", "1305", "ifMonth", "7", "ifName", "Tester", "ifAge", "16", "ifStr", "321",
			"ifMoney", "4567", "ifRenown", "89", "ifStage", "1", "ifStep", "3", "ifSpeEnd", "17");

		Dictionary<string, string> t = HostPlayer.MainScreenTexts();
		Assert.Equal("Tester", t["girlsName"]);
		Assert.Equal("1 3 0 5", t["year"]);
		Assert.Equal(Constant.WORD_MONTH[6], t["month"]);
		Assert.Equal("5,067", t["money"]);		// with the first login bonus (500)
		Assert.Equal("89", t["famas"]);
		Assert.Equal("16", t["age"]);
		Assert.Equal(3, gd.activeGirl.step);
		Assert.True(gd.unlockStageData[0, 2]);
		Assert.Equal(17, gd.activeGirl.specialEnding);
		AssertNoErrors();
	}

	// The tester's switch: the hidden debug buttons shown (AlbumDebug.Start runs on the next frame).
	static void ShowDebugButtons()
	{
		GameObject.FindGameObjectWithTag("UI").transform.Find("debugSet").gameObject.SetActive(true);
		EngineHost.Step();
	}

	[Fact]
	public void EventFromDebugListRunsThroughEventOccurs()
	{
		GameData gd = StartDebugGame("ifFatigue", "30");
		ShowDebugButtons();
		Assert.True(Ui.Click("EventDebugButton"));
		EngineHost.Step();
		Assert.Equal(18, GameObject.Find("EventDebug/scrollBase").transform.childCount);	// every row has an event_type
		Assert.Equal("休息\n12", Ui.TextOf("EventDebug/scrollBase/12/Text"));

		Assert.True(Ui.Click("EventDebug/scrollBase/12"));	// お昼寝: fatigue -10, no choices
		EngineHost.Step();
		Assert.Null(GameObject.Find("EventDebug"));
		Assert.NotNull(GameObject.Find("EventWindow"));
		Assert.True(EngineHost.RunUntil(() => !Ui.Click("EventWindow/messageBox"), 10f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(20, gd.activeGirl.fatigue);
		Assert.Equal(2, gd.month);		// the event's end let the month go on
		Assert.Equal(Constant.WORD_MONTH[1], HostPlayer.MainScreenTexts()["month"]);
		AssertNoErrors();
	}

	[Fact]
	public void AlbumDebugUnlocksAllAndTesterMessageEndsTheDaughter()
	{
		GameData gd = StartDebugGame("ifAge", "13", "ifBirthMonth", "2");	// next month is her 14th birthday
		ShowDebugButtons();
		Assert.True(Ui.Click("AlbumDebugButton"));
		foreach (bool[] flags in new[] { gd.itemCompAry, gd.unlockEndingData, gd.costumeAry, gd.reformAry })
			Assert.All(flags, Assert.True);
		foreach (bool b in gd.unlockStageData) Assert.True(b);

		// A tester build (GameManager.TestFlg) shows the tester message at the first growth stage.
		GameManager gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		gm.TestFlg = true;
		SaveData.GirlsData tested = gd.activeGirl;
		gm.PassTime();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ui_popup_place/TestFilter(Clone)") != null, 2f));
		Assert.True(Ui.Click("TestFilter(Clone)/OKButton"));
		EngineHost.Step();
		Assert.Equal("NameMaking", HostPlayer.Scene);
		Assert.True(tested.endFlg);
		Assert.Equal(99, tested.ending);
		Assert.Equal(2, gd.girlAryData.Count);
		Assert.Equal(12, gd.activeGirl.age);
		AssertNoErrors();
	}

	[Fact]
	public void EmptyDebugFieldStopsTheStartInTheDebugScene()
	{
		OpenDebugScene();
		GameObject.Find("ifMoney").GetComponent<InputField>().text = "";
		Assert.True(Ui.Click("StartButton"));
		EngineHost.RunSeconds(1f);
		Assert.Equal("DebugScene", HostPlayer.Scene);	// int.Parse threw before the scene load
		Assert.Contains(EngineHost.Errors, e => e.Contains("FormatException"));
	}
}
