/*
 * Drives the album screen end to end against a prepared save. OpenAlbum writes that save through
 * GameData and ItemController, resets and boots the host, plays to the main screen and clicks the
 * album button. Each test then switches tabs, taps buttons and reads sprite names and label texts.
 * Tap asserts that a button is enabled before it invokes onClick and then advances half a second,
 * so a locked button fails the test instead of being pressed anyway. Every test closes what it
 * opened and ends with AssertNoErrors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The album from the main screen's album button, with a save holding two past
/// daughters (endings 2 and 3), an unlocked stage, and found items.
/// </summary>
public class AlbumTests : GameTest
{
	// The save as the game keeps it: two daughters ended through EndGirlData, their endings
	// unlocked, stage 2 unlocked, items 1 and 5 found; then the game played to the main screen.
	GameObject OpenAlbum()
	{
		Persistent.Build();
		GameData gd = Data();
		gd.New();
		gd.saveData.firstFlg = false;
		gd.saveData.tutoFlg_adv = false;
		string[] names = { "Alice", "Beatrice", "Carol" };
		// Each pass fills activeGirl and hands it to EndGirlData with ending 2 + i, so Alice ends
		// with 2 and Beatrice with 3. The year advances 22 per daughter, which the history test
		// expects to read back as 1300 to 1322 for Alice and 1344 for Carol.
		for (int i = 0; i < 2; i++) {
			gd.activeGirl.name = names[i];
			gd.activeGirl.age = 22;
			// Alice gets step 11, strength 120 and height 158, the values the status popup is
			// later checked against (chara_11, "120", "158.0").
			gd.activeGirl.step = 11 + i;
			gd.activeGirl.stage_1 = 1;
			gd.activeGirl.strength = 120 + i;
			gd.activeGirl.height = 158;
			gd.year += 22;
			gd.unlockEndingData[2 + i] = true;
			gd.EndGirlData(2 + i);
		}
		// Named after the loop, so Carol is the daughter still being raised when the save is
		// written and has no ending.
		gd.activeGirl.name = names[2];
		// The stage test expects this unlock to appear as btnStage_2 on the album's second page.
		gd.unlockStageData[0, 1] = true;
		ItemController items = Persistent.GameDataObj.GetComponent<ItemController>();
		foreach (int cd in new[] { 1, 5 }) {
			SaveData.MyItemData item = new SaveData.MyItemData();
			// Item codes count from 1 and the sheet list from 0, so code 5 takes list[4], the row
			// the item test compares against.
			item.itemDetail = items.itemData.sheets[0].list[cd - 1];
			items.LootItemToBag(item);
		}
		gd.SaveAllData();

		// The reset comes after SaveAllData, so the boot below starts from the save just written.
		EngineHost.Reset();
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		Assert.True(Ui.Click("btnAlbum"));
		// Gives the album window 1.5 seconds to open before it is looked up by name.
		EngineHost.RunSeconds(1.5f);
		GameObject album = GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW);
		Assert.NotNull(album);
		return album;
	}

	static GameObject Sheet<T>() where T : Component
	{
		// Takes the first live component of type T anywhere in the scene, so only one sheet of
		// each kind may exist.
		return Object.FindObjectOfType<T>().gameObject;
	}

	static void Tap(GameObject sheet, string path)
	{
		Button b = sheet.transform.Find(path).GetComponent<Button>();
		Assert.True(b.enabled);
		b.onClick.Invoke();
		EngineHost.RunSeconds(0.5f);
	}

	static string Txt(GameObject go, string path) { return go.transform.Find(path).GetComponent<Text>().text; }
	static string Img(GameObject go, string path) { return go.transform.Find(path).GetComponent<Image>().sprite.name; }

	static GameObject Detail() { return GameObject.Find("ui_popup_place/" + Constant.GO_ALBUM_DETAIL_WINDOW); }

	// The detail window closes by its button.
	static void Close(GameObject window)
	{
		// A single step is enough here, and the window must then be gone under its own name.
		window.transform.Find("btnClose").GetComponent<Button>().onClick.Invoke();
		EngineHost.Step();
		Assert.Null(GameObject.Find(window.name));
	}

	[Fact]
	public void StagePageShowsUnlockedAndLockedStagesAndTheDetail()
	{
		OpenAlbum();
		GameObject stages = Sheet<AlbumStageSet>();
		// The stage page opens at the 12歳 page; btnNext moves it to the 14歳 page, where the stage
		// buttons are checked.
		Assert.Equal("12歳", Txt(stages, "lblAge"));
		Tap(stages, "btnNext");
		Assert.Equal("14歳", Txt(stages, "lblAge"));
		Assert.Equal("stage_2", Img(stages, "stageBtnBase/btnStage_2"));
		Assert.Equal("stage_1_s", Img(stages, "stageBtnBase/btnStage_1"));
		// Stage 1 shows its _s sprite and a disabled button, so it is checked without Tap, which
		// would fail on the enabled assertion.
		Assert.False(stages.transform.Find("stageBtnBase/btnStage_1").GetComponent<Button>().enabled);
		Tap(stages, "stageBtnBase/btnStage_2");
		GameObject detail = Detail();
		Assert.Equal("chara_02", Img(detail, "charaImg"));
		Close(detail);
		Assert.True(Ui.Click("btnTop"));		// back to the main screen
		EngineHost.RunSeconds(1.5f);
		Assert.Null(GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW));
		AssertNoErrors();
	}

	[Fact]
	public void EndingPageShowsThePercentageAndTheEndingText()
	{
		GameObject album = OpenAlbum();
		GameObject stages = Sheet<AlbumStageSet>();
		Tap(album, "tabEnding");
		GameObject endings = Sheet<AlbumEndingSet>();
		Assert.Equal(0f, endings.transform.localPosition.x);
		Assert.False(stages.activeSelf);		// slid out and hidden
		Assert.Equal("7", Txt(endings, "lblComp"));		// 2 of 30, rounded up
		// Ending 0 is still locked and shows the card back; ending 3 sits on the second page,
		// reached by btnNext.
		Assert.Equal("card_back", Img(endings, "endingBtnBase/btnEnding_0"));
		Tap(endings, "btnNext");
		Assert.Equal("card_back", Img(endings, "endingBtnBase/btnEnding_1"));
		Assert.Equal("ending_03", Img(endings, "endingBtnBase/btnEnding_3"));
		Tap(endings, "endingBtnBase/btnEnding_3");
		GameObject detail = Detail();
		Assert.Equal("ending_03", Img(detail, "endingImg"));
		Assert.Equal("エンディング 3", Txt(detail, "nameTxt"));
		Assert.Equal("娘は腕のいい職人になった。\r\n店はいつも大にぎわい。", Txt(detail, "endingTxt"));
		Close(detail);
		Tap(album, "tabStage");
		Assert.True(stages.activeSelf);
		Assert.Equal(0f, stages.transform.localPosition.x);
		Assert.False(endings.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void ItemPageShowsFoundItemsThePercentageAndTheDetail()
	{
		GameObject album = OpenAlbum();
		Tap(album, "tabItems");
		GameObject items = Sheet<AlbumItemsSet>();
		Assert.Equal("16", Txt(items, "lblComp"));		// 2 of 12, rounded down
		Assert.Equal(12, items.transform.Find("itemBtnBase").childCount);
		// All 12 item buttons fit on one page, so the next-page button is hidden.
		Assert.False(items.transform.Find("btnNext").gameObject.activeSelf);
		Assert.Equal("card_back", Img(items, "itemBtnBase/btnItem_2"));
		Assert.Equal("item_05", Img(items, "itemBtnBase/btnItem_5"));
		Tap(items, "itemBtnBase/btnItem_5");
		GameObject detail = Detail();
		// Name and description are read from the sheet row rather than written as literals, so the
		// check follows the item data.
		ItemData.Param row = items.GetComponent<AlbumItemsSet>().itemData.sheets[0].list[4];
		Assert.Equal(row.item_name, Txt(detail, "nameTxt"));
		Assert.Equal(row.description, Txt(detail, "itemTxt"));
		Assert.Equal("item_05", Img(detail, "itemImg"));
		Close(detail);
		AssertNoErrors();
	}

	[Fact]
	public void HistoryListsPastDaughtersWithStatusAndTheEndingReplay()
	{
		GameObject album = OpenAlbum();
		Tap(album, "tabHistory");
		GameObject history = GameObject.Find(Constant.GO_ALBUM_HISTORY_WINDOW);
		// In the list, Alice and Beatrice appear cut to three letters followed by "...".
		Assert.Equal("Ali...", Txt(history, "historyPlace1/historyList_0000/name"));
		Assert.Equal("Bea...", Txt(history, "historyPlace1/historyList_0001/name"));
		Assert.Equal("Carol", Txt(history, "charaName"));	// the daughter now raised, last in the list
		Assert.True(history.transform.Find("historyPlace1/historyList_0002/selectFrame").GetComponent<Image>().enabled);
		Assert.Equal("1344年", Txt(history, "historyAfterText"));	// the newest: Carol's birth
		Tap(history, "btnEndingReplay");		// Carol has no ending yet: nothing to replay
		Assert.Null(GameObject.Find(Constant.GO_ALBUM_ENDING_WINDOW));

		// Selecting Alice moves the select frame from entry 0002 to 0000 and replaces the shown
		// dates and ending sprite with hers.
		Tap(history, "historyPlace1/historyList_0000");
		Assert.Equal("Alice", Txt(history, "charaName"));
		Assert.Equal("1300年", Txt(history, "musumeBeforText"));
		Assert.Equal("1322年", Txt(history, "musumeAfterText"));
		Assert.Equal("ending_2", history.transform.Find("endingPlace").GetChild(0).GetComponent<Image>().sprite.name);
		Assert.True(history.transform.Find("historyPlace1/historyList_0000/selectFrame").GetComponent<Image>().enabled);
		Assert.False(history.transform.Find("historyPlace1/historyList_0002/selectFrame").GetComponent<Image>().enabled);

		Tap(history, "btnStatus");
		GameObject status = GameObject.Find("ui_popup_place/HistoryStatusWindow(Clone)");
		Assert.Equal("Alice", Txt(status, "txtName"));
		Assert.Equal("22", Txt(status, "txtAge"));
		Assert.Equal("120", Txt(status, "txtStr"));
		Assert.Equal("158.0", Txt(status, "txtHeight"));
		Assert.Equal("chara_11", Img(status, "charaImage"));
		Tap(status, "btnClose");
		Assert.Null(GameObject.Find("HistoryStatusWindow(Clone)"));

		Tap(history, "btnEndingReplay");
		GameObject replay = GameObject.Find("ui_popup_place/" + Constant.GO_ALBUM_ENDING_WINDOW);
		GameObject nameSet = replay.transform.Find("endingNameSet").gameObject;
		Text typed = replay.transform.Find("messageBox/messageText").GetComponent<Text>();
		Assert.StartsWith("Alice", typed.text);
		Assert.NotEqual("Aliceは町の学校の先生になった。", typed.text);	// still typing
		// Two seconds lets the typing finish before the full line is compared.
		EngineHost.RunSeconds(2f);
		Assert.Equal("Aliceは町の学校の先生になった。", typed.text);
		// A tap after the full first line brings the second line; the name set stays hidden until
		// the tap after the last line.
		Tap(replay, "messageBox");
		EngineHost.RunSeconds(2f);
		Assert.Equal("子どもたちに慕われている。", typed.text);
		Assert.False(nameSet.activeSelf);
		Tap(replay, "messageBox");
		Assert.True(nameSet.activeSelf);
		Assert.Equal("エンディング 2", Txt(replay, "endingNameSet/endingNameText"));
		Tap(replay, "btnClose");
		Assert.Null(GameObject.Find(Constant.GO_ALBUM_ENDING_WINDOW));
		AssertNoErrors();
	}
}
