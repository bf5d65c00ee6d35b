using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main screen's extras.</summary>
public class MainScreenTests : GameTest
{

	static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	static bool Logged(string message) { return EngineHost.Logs.Any(l => l.message == message); }

	// To the main screen; played: the first month and the tutorials are over (saved, the game started again).
	static void ToMain(bool played = false)
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		if (!played) return;
		Data().saveData.firstFlg = false;
		Data().saveData.tutoFlg_adv = false;
		Data().SaveAllData();
		EngineHost.Reset();
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
	}

	// The main screen opened again (as at the next start of the game).
	static void ReopenMain()
	{
		SceneManager.LoadScene("GameMain");
		EngineHost.Step();
		Assert.Null(HostPlayer.SettleMain());
	}

	// The save as the next start of the game reads it.
	static GameData Saved()
	{
		EngineHost.Reset();
		Persistent.Build();
		Data().Load();
		return Data();
	}

	// ---- login bonus ----

	[Fact]
	public void LoginBonusStampsTheDayPaysAndClosesToTheMainScreen()
	{
		ToMain();
		PlayerPrefs.DeleteKey("lastYear");	// no login saved yet: a first login
		int money = Data().money;
		SceneManager.LoadScene("GameMain");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("LoginBonusFront(Clone)") != null, 6f));
		Animator stamp = Find<Animator>("LoginBonusSet/hanko1");
		Assert.Equal(new[] { "Active" }, stamp.triggers);
		Assert.Null(GameObject.Find("LoginBonusSet/hanko2"));
		LoginBonusFront front = Find<LoginBonusFront>("LoginBonusFront(Clone)");
		Assert.Same(front.bonusImages[0], front.icon.sprite);
		Assert.True(Ui.Click("LoginBonusFront(Clone)/CloseButton"));	// too early: the text is still coming
		EngineHost.Step();
		Assert.NotNull(GameObject.Find("LoginBonusFront(Clone)"));

		EngineHost.RunSeconds(1.5f);
		Assert.True(Ui.Click("LoginBonusFront(Clone)/CloseButton"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("startFilter") == null, 5f));
		Assert.Null(GameObject.Find("LoginBonusSet"));
		Assert.Equal((money + 500).ToString("n0"), HostPlayer.MainScreenTexts()["money"]);
		Assert.Equal(1, PlayerPrefs.GetInt("BonusCount"));
		AssertNoErrors();
		Assert.Equal(money + 500, Saved().money);
	}

	// The last login saved as the code saves it, then the main screen opened: what was paid (money, crystals).
	static (int, int) LoginAfter(DateTime last, int streak)
	{
		PlayerPrefs.SetInt("lastYear", last.Year);
		PlayerPrefs.SetInt("lastMonth", last.Month);
		PlayerPrefs.SetInt("lastDay", last.Day);
		PlayerPrefs.SetInt("lastWeek", (int)last.DayOfWeek);
		PlayerPrefs.SetInt("BonusCount", streak);
		int money = Data().money, crystal = Data().crystal;
		ReopenMain();
		return (Data().money - money, Data().crystal - crystal);
	}

	[Fact]
	public void LoginBonusGoesOnDayByDayAndStartsAgainAfterAGapOrInANewWeek()
	{
		ToMain();
		DateTime today = DateTime.Today;
		// The week runs Monday to Sunday: on a Monday even yesterday lies in last week.
		DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
		var day1 = (500, 0);
		Assert.Equal(monday == today ? day1 : (1000, 0), LoginAfter(today.AddDays(-1), 1));
		Assert.Equal(monday == today ? day1 : (0, 3), LoginAfter(today.AddDays(-1), 6));	// day 7: crystals
		Assert.Equal(today.AddDays(-6) < monday ? day1 : (2000, 0), LoginAfter(today.AddDays(-6), 2));
		Assert.Equal(day1, LoginAfter(monday.AddDays(-1), 4));	// last week's Sunday
		Assert.Equal(day1, LoginAfter(today.AddDays(-7), 3));
		Assert.Equal(1, PlayerPrefs.GetInt("BonusCount"));
		Assert.Equal(today.Day, PlayerPrefs.GetInt("lastDay"));
		AssertNoErrors();
	}

	[Fact]
	public void NoLoginBonusTwiceADayNorWhenTheClockWentBack()
	{
		ToMain();
		Assert.Equal((0, 0), LoginAfter(DateTime.Today, 1));
		DateTime tomorrow = DateTime.Today.AddDays(1);
		Assert.Equal((0, 0), LoginAfter(tomorrow, 1));
		Assert.Equal(tomorrow.Day, PlayerPrefs.GetInt("lastDay"));
		AssertNoErrors();
	}

	// ---- notice board ----

	[Fact]
	public void NoticeBoardMarksANewNoticeAndShowsIt()
	{
		ToMain();
		Animator button = Find<Animator>("InfoButton");
		Assert.Equal("NewInfo", button.triggers.Last());
		Assert.True(Ui.Click("InfoButton"));
		EngineHost.Step();
		Assert.Equal("今月のお知らせ\r\n武闘会は毎年秋に開かれます。\r\n娘の力を上げて優勝をめざしましょう。\r\n",
			Ui.TextOf("InfoBoardWindow/paper/messageText"));
		Assert.Equal("Normal", button.triggers.Last());
		Assert.True(Ui.Click("InfoBoardWindow/paper/CloseButton"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("InfoBoardWindow"));

		// Read once: the next month's check leaves the button as it is.
		button.triggers.Clear();
		Find<InfoBoardManager>("InfoBoard").CheckNewInfo();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { "Normal" }, button.triggers);
		AssertNoErrors();
	}

	[Fact]
	public void WithoutANoticeTheBoardShowsTheAdAndItsLink()
	{
		ToMain();
		// A server with the ad files only.
		string root = Path.Combine(dataDir, "server");
		string source = Path.Combine(HostPlayer.RepoRoot(), "stubs", "server");
		foreach (string file in Directory.GetFiles(source, "android_koukoku_*", SearchOption.AllDirectories)) {
			string target = Path.Combine(root, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		StaticFileServer adServer = StaticFileServer.Start(root, 0);
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + adServer.Port);
		try {
			Find<InfoBoardManager>("InfoBoard").CheckNewInfo();
			EngineHost.RunSeconds(0.5f);
		} finally {
			adServer.Stop();
		}
		Assert.True(Ui.Click("InfoButton"));
		EngineHost.Step();
		Assert.Equal("広告のお知らせです。\r\nタップするとページを開きます。\r\n", Ui.TextOf("InfoBoardWindow/koukokuSet/koukokuMsgText"));
		Assert.True(Ui.Click("InfoBoardWindow/koukokuSet/YesButton"));
		Assert.True(Logged("OpenURL: https://example.com/"));
		Assert.True(Ui.Click("InfoBoardWindow/koukokuSet/NoButton"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("InfoBoardWindow"));
		AssertNoErrors();
	}

	// ---- tapping the daughter ----

	// Taps there until her heart moves and, with voice, she is heard (an idle reaction of hers refuses
	// a tap, which is then tried again; max taps at most); returns the heart's change at each tap.
	static List<int> Tap(string button, int face, string line, bool voice, int max = 60)
	{
		CharactorTap chara = Find<CharactorTap>("chara");
		AudioClip clip = SoundManager.Instance.Voice[face];	// step 0
		List<int> changes = new List<int>();
		bool heard = !voice;
		for (int i = 0; i < max && (changes.All(c => c == 0) || !heard); i++) {
			int hart = Data().activeGirl.hart;
			Assert.True(Ui.Click("chara/" + button));
			if (chara.charactorBaseFace.sprite.name == "face_0_" + face) {
				Assert.Equal(line, Ui.TextOf("CharactorSet/MessageSet/msgText"));
				heard |= Persistent.SoundObj.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip == clip);
				changes.Add(Data().activeGirl.hart - hart);
			}
			EngineHost.RunSeconds(4.1f);
		}
		Assert.True(heard);
		return changes;
	}

	[Fact]
	public void TappingTheDaughterChangesHerFaceSpeaksAndMovesHerAffection()
	{
		ToMain(played: true);
		PlayerPrefs.SetInt("pokega_voice_flg", 1);
		List<int> head = Tap("headButton", 1, "えへへ、くすぐったい。", true);
		Assert.Contains(1, head);
		Assert.All(head, c => Assert.InRange(c, 0, 1));
		int hart = Data().activeGirl.hart;
		Assert.Equal(hart.ToString(), Ui.TextOf("hartText"));
		Assert.All(Tap("otherButton", 3, "なあに？", false, 3), c => Assert.Equal(0, c));
		Assert.Equal(-Math.Min(2, hart), Tap("bustButton", 2, "もう！どこ触ってるの！", false).Last());
		hart = Data().activeGirl.hart;
		Assert.Equal(hart.ToString(), Ui.TextOf("hartText"));
		AssertNoErrors();
		Assert.Equal(hart, Saved().activeGirl.hart);
	}

	// ---- tutorial ----

	[Fact]
	public void TutorialTellsTheFirstPlayThenTheAdventureAndEnds()
	{
		ToMain();
		Assert.Equal("ようこそ！今日からあなたがHanakoの親代わりです。", Ui.TextOf("TutorialSet/messageWindow/messageText"));
		for (int i = 0; i < 12; i++) Assert.True(Ui.Click("TutorialSet/messageWindow"));
		Assert.Null(GameObject.Find("TutorialSet/messageWindow"));	// waits for the first month to end
		Assert.NotNull(GameObject.Find("TutorialSet"));

		// After the first month the adventure part is told stage by stage as a real adventure deals its cards;
		// the battle of stage 1 and the chest of stage 2 deal a second time, which moves nothing on.
		Data().saveData.firstFlg = false;
		Data().SaveAllData();
		ReopenMain();
		Assert.Equal("冒険に出られるようになりました！冒険ボタンから仲間を選んで出発しましょう。", Ui.TextOf("TutorialSet/messageWindow/messageText"));
		Assert.True(Ui.Click("TutorialSet/messageWindow"));
		Assert.True(EngineHost.RunUntil(() => Data().advAvailableFlg, 2f));
		Assert.True(Ui.Click("btnAdventure"));
		EngineHost.RunSeconds(1.5f);
		Assert.True(Ui.Click(Constant.GO_MAIN_ADVENTURE_WINDOW + "/partyListBase/party_0"));
		Assert.True(Ui.Click(Constant.GO_MAIN_ADVENTURE_WINDOW + "/StartButton"));
		EngineHost.Step();
		string[] balloons = { "カードを1枚選んでください。敵や宝箱が出てきます。", null, "敵に勝つと名声やお金が手に入ります。", null,
			"最後のステージです。ボスに気をつけて！" };
		int deal = 0;
		Assert.NotNull(PlayStages(() => {
			Assert.Equal(balloons[deal], Ui.TextOf("TutorialSet/messageWindow/messageText"));
			if (balloons[deal++] != null) Assert.True(Ui.Click("TutorialSet/messageWindow"));
		}, Constant.ADV_CARDSET_1_TYPE.ENEMY, Constant.ADV_CARDSET_2_1_TYPE.VICTORY,
			Constant.ADV_CARDSET_1_TYPE.TREASURE, Constant.ADV_CARDSET_2_2_TYPE.ITEM, Constant.ADV_CARDSET_1_TYPE.NONE));
		Assert.Equal("おつかれさまでした！冒険は時間をおくとまた行けます。", Ui.TextOf("TutorialSet/messageWindow/messageText"));
		Assert.True(Ui.Click("TutorialSet/messageWindow"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("TutorialSet"));
		AssertNoErrors();
		Assert.False(Saved().saveData.tutoFlg_adv);
	}

	// ---- review prompt ----

	[Fact]
	public void ReviewPromptFromAge14UntilTheDaughterIsReviewed()
	{
		ToMain(played: true);
		GameManager gm = Find<GameManager>("GameManager");
		GameObject reviewBtn = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().reviewBtnSet;
		Data().activeGirl.age = 14;
		Data().activeGirl.birthMonth = Data().month;	// the prompt comes the month after her birthday month
		gm.PassTime();
		EngineHost.Step();
		Assert.NotNull(GameObject.Find("ui_popup_place/ReviewWindow"));
		Assert.True(reviewBtn.activeSelf);
		Assert.True(Ui.Click("ReviewWindow/LaterButton"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("ReviewWindow"));

		Assert.True(Ui.Click("btnReview"));
		EngineHost.Step();
		Assert.True(Ui.Click("ReviewWindow/ReviewButton"));
		EngineHost.Step();
		Assert.True(Logged("OpenURL: " + Constant.REVIEW_URL_ANDROID));
		Assert.Null(GameObject.Find("ReviewWindow"));
		Assert.False(reviewBtn.activeSelf);

		// Reviewed: no prompt any more.
		Data().activeGirl.birthMonth = Data().month;
		gm.PassTime();
		EngineHost.Step();
		Assert.Null(GameObject.Find("ReviewWindow"));
		Assert.False(reviewBtn.activeSelf);
		AssertNoErrors();
		Assert.True(Saved().systemData.GetReviewFlg());
	}

	// ---- clock ----

	[Fact]
	public void ClockHandsShowTheTime()
	{
		ToMain();
		EngineHost.RunSeconds(1.1f);
		DateTime now = DateTime.Now;
		Transform clock = GameObject.Find("Clock").transform;
		Func<string, float, float> off = (hand, deg) => {
			float d = (clock.Find(hand).localRotation.eulerAngles.z + deg) % 360f;
			return Math.Min(Math.Abs(d), 360f - Math.Abs(d));
		};
		Assert.InRange(off("SecondHand", now.Second * 6f), 0f, 12.1f);
		Assert.InRange(off("MinuteHand", now.Minute * 6f), 0f, 6.1f);
		Assert.InRange(off("HourHand", now.Hour * 30f + now.Minute * 0.5f), 0f, 0.6f);
		AssertNoErrors();
	}

	// ---- ads and the reward portal ----

	[Fact]
	public void AdsFollowTheServersChoiceAndTheFirstInterstitialComesAfterAMonth()
	{
		ToMain(played: true);
		AdController ads = Persistent.AdObj.GetComponent<AdController>();
		Assert.Equal(("admob", "adfuri", "admob", 10), (ads.scheduleAd, ads.adventureAd, ads.firstAd, ads.viewCount));
		Assert.True(Logged("Admobでるよ"));	// the banner
		Find<GameManager>("GameManager").PassTime();
		EngineHost.RunSeconds(1f);
		Assert.True(Logged("AdMob interstitial shown (stand-in)"));
		Assert.True(Logged("SessionM LogAction: pokega_reward"));

		// The reward portal: no rewards waiting, so its icon is hidden; a tap opens the portal.
		Assert.False(Find<Image>("RakutenButton").enabled);
		Assert.True(Ui.Click("RakutenButton"));
		Assert.True(Logged("SessionM ShowPortal"));
		AssertNoErrors();
	}

	[Fact]
	public void NoAdsOnceTheyAreBoughtOff()
	{
		PlayerPrefs.SetInt("koukokuflg", 1);
		ToMain(played: true);
		Assert.Null(GameObject.Find("AdmobManager"));
		Assert.Null(GameObject.Find("InterstatialManager"));
		Find<GameManager>("GameManager").PassTime();
		EngineHost.RunSeconds(1f);
		Assert.False(Logged("Admobでるよ"));
		Assert.False(Logged("AdMob interstitial shown (stand-in)"));
		AssertNoErrors();
	}
}
