/*
 * Drives the game through its start-up flow in an engine host and checks scenes, screen texts,
 * saved data and popups. Each test boots through HostPlayer, moves time on with
 * EngineHost.RunUntil, RunSeconds or Step, and reads state through GameObject.Find, Ui and Data().
 * Tests that need an altered server copy the stub server's files, edit chosen ones, serve the copy
 * and point GAME_SERVER at it before Boot, stopping it in finally. Tests that restart call
 * EngineHost.Reset before a second Boot, and the saved data from the first run is still there.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>From the title to the main screen.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void FirstPlayGoesThroughOpeningAndNameMakingToTheMainScreen()
	{
		// RunUntil returns false if the window has not appeared within 10 seconds, and the Assert
		// turns that into a failure.
		HostPlayer.Boot();
		// The title's news window shows the server's news.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("TitleInfoWindow") != null, 10f));
		// The text is read half a second after the window is found, not at once.
		EngineHost.RunSeconds(0.5f);
		Assert.Contains("バージョン1.0.0を公開しました。", GameObject.Find("TitleInfoWindow").GetComponent<TitleInfoWindow>().infoText.text);
		// PlayToMain returns null on success, so any other value describes what went wrong.
		// TapStart, SkipOpening and EnterName follow the same rule.
		Assert.Null(HostPlayer.PlayToMain("Hanako"));

		// Visited lists scenes in the order they were entered, so a first play must pass through
		// Opening and NameMaking in this order.
		Assert.Equal(new[] { "Title", "Loading", "Opening", "NameMaking", "GameMain" }, HostPlayer.Visited);
		Assert.Equal("Hanako", HostPlayer.MainScreenTexts()["girlsName"]);
		// The voices came down with download.zip and were handed to the SoundManager.
		Assert.True(File.Exists(Path.Combine(dataDir, "download", Constant.CHARACTOR_VOICE_NAME[0])));
		// One voice must have been loaded for each entry of CHARACTOR_VOICE_NAME.
		Assert.Equal(Constant.CHARACTOR_VOICE_NAME.Length, SoundManager.Instance.Voice.Length);
		AssertNoErrors();
	}

	[Fact]
	public void SavedGameGoesFromStartStraightToTheMainScreen()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		// The first month has been played.
		Data().saveData.firstFlg = false;
		// The money value is distinctive, so the main screen's "777" can only have come from the
		// save.
		Data().money = 777;
		Data().SaveAllData();

		EngineHost.Reset();
		HostPlayer.Boot();
		// "Other" differs from the saved name. Seeing Hanako afterwards shows the save was used
		// and no new name was taken.
		Assert.Null(HostPlayer.PlayToMain("Other"));

		Assert.Equal(new[] { "Title", "Loading", "GameMain" }, HostPlayer.Visited);
		Assert.Equal("Hanako", HostPlayer.MainScreenTexts()["girlsName"]);
		Assert.Equal("777", HostPlayer.MainScreenTexts()["money"]);
		AssertNoErrors();
	}

	[Fact]
	public void NameOutsideTwoToTenCharactersIsRefused()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.TapStart());
		EngineHost.RunUntil(() => HostPlayer.Scene == "Opening", 30f);
		Assert.Null(HostPlayer.SkipOpening());

		// All three names are refused: an empty one, one letter padded by spaces (three characters
		// raw) and eleven letters. After the error window's OK, the scene must still be
		// NameMaking.
		foreach (string name in new[] { "", " A ", "ABCDEFGHIJK" }) {
			Assert.NotNull(HostPlayer.EnterName(name));
			Assert.True(Ui.Click("NameErrorWindow/OKButton"));
			EngineHost.RunSeconds(0.5f);
			Assert.Equal("NameMaking", HostPlayer.Scene);
		}
		// Exactly ten letters is the upper bound and is accepted.
		Assert.Null(HostPlayer.EnterName("ABCDEFGHIJ"));
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "GameMain", 5f));
		Assert.Equal("ABCDEFGHIJ", Data().activeGirl.name);
		AssertNoErrors();
	}

	// A copy of the server's files, some of them edited, served in the server's place.
	StaticFileServer ServeCopyWith(params (string fileName, System.Func<string, string> edit)[] edits)
	{
		string root = Path.Combine(dataDir, "server");
		string source = Path.Combine(HostPlayer.RepoRoot(), "stubs", "server");
		// Every file is copied with its folder layout relative to stubs/server. File.Copy throws
		// if a target already exists.
		foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(root, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		foreach (var (fileName, edit) in edits) {
			// The first file of that name anywhere in the copy is edited. Indexing [0] throws if
			// no such file exists.
			string edited = Directory.GetFiles(root, fileName, SearchOption.AllDirectories)[0];
			File.WriteAllText(edited, edit(File.ReadAllText(edited)));
		}
		// The server is started with port 0, and the port it actually uses is read back from
		// copy.Port.
		StaticFileServer copy = StaticFileServer.Start(root, 0);
		System.Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + copy.Port);
		return copy;
	}

	[Fact]
	public void FileWhoseHashNeverMatchesShowsTheDownloadErrorAfterThreeTries()
	{
		// the download list names another hash
		StaticFileServer badServer = ServeCopyWith(("download_zip_info.txt", text => "download.zip,00000000000000000000000000000000"));
		try {
			HostPlayer.Boot();
			Assert.Null(HostPlayer.TapStart());
			// The popup must come within 30 seconds, which covers all the download tries.
			Assert.True(EngineHost.RunUntil(() => HostPlayer.Popup() != null, 30f));
			Assert.Equal("DownLoadError", HostPlayer.Popup().name);
			// Two more seconds still in Loading show that the error keeps the game on that scene.
			EngineHost.RunSeconds(2f);
			Assert.Equal("Loading", HostPlayer.Scene);
		} finally {
			badServer.Stop();
		}
	}

	[Fact]
	public void ServerTextsEndingInALineBreakStillDownload()
	{
		// the download folder's address ends in a newline, the download list in CRLF
		StaticFileServer copy = ServeCopyWith(("android_download_server.txt", text => text + "\n"),
			("download_zip_info.txt", text => text + "\r\n"));
		try {
			HostPlayer.Boot();
			Assert.Null(HostPlayer.PlayToMain("Hanako"));
			Assert.True(File.Exists(Path.Combine(dataDir, "download", Constant.CHARACTOR_VOICE_NAME[0])));
			AssertNoErrors();
		} finally {
			copy.Stop();
		}
	}

	[Fact]
	public void OfflineStartShowsTheNetworkPopup()
	{
		// Reachability is set before Boot, so the game sees no network from the start.
		EngineHost.Reachability = NetworkReachability.NotReachable;
		HostPlayer.Boot();
		Assert.Null(HostPlayer.TapStart());
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Popup() != null, 10f));
		Assert.Equal("NetworkOutSet(Clone)", HostPlayer.Popup().name);
		// No download.zip in dataDir shows that no download was made.
		Assert.False(File.Exists(Path.Combine(dataDir, "download.zip")));
	}

	[Fact]
	public void TitleResetClearsTheSave()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		Assert.True(PlayerPrefs.HasKey("PocketGirl"));

		EngineHost.Reset();
		HostPlayer.Boot();
		EngineHost.RunSeconds(4f);
		Assert.True(Ui.Click("ResetButton"));
		EngineHost.RunSeconds(0.5f);
		// The window may be found with or without the (Clone) suffix, and || stops at the first
		// click that succeeds.
		Assert.True(Ui.Click("TitleResetWindow(Clone)/YesButton") || Ui.Click("TitleResetWindow/YesButton"));
		EngineHost.RunSeconds(0.5f);

		Assert.False(PlayerPrefs.HasKey("PocketGirl"));
		Assert.NotNull(GameObject.Find("TitleResetEndMsg(Clone)") ?? GameObject.Find("TitleResetEndMsg"));
		AssertNoErrors();
	}

	[Fact]
	public void BackKeyOnTheMainScreenAsksOnceBeforeQuitting()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));

		// Two presses, each followed by a Step, must still leave exactly one ExitWindow under
		// ui_popup_place.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Transform popups = GameObject.Find("ui_popup_place").transform;
		Assert.Single(popups.Cast<Transform>(), t => t.name == "ExitWindow");
		Assert.True(Ui.Click("ExitWindow/NoButton"));
		EngineHost.Step();
		Assert.Null(GameObject.Find("ExitWindow"));
		Assert.False(EngineHost.QuitCalled);

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.True(Ui.Click("ExitWindow/YesButton"));
		// QuitCalled is already set by the click itself, with no Step in between.
		Assert.True(EngineHost.QuitCalled);
		AssertNoErrors();
	}

	[Fact]
	public void StatusButtonSlidesTheStatusPanelInAndOut()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain("Hanako"));
		Transform panel = GameObject.FindGameObjectWithTag("UI").transform.Find("MainUI/statusWindow");
		// The panel's starting y is taken as its hidden position.
		float hidden = panel.localPosition.y;

		Assert.True(Ui.Click("btnStatus"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, panel.localPosition.y);
		Assert.True(Ui.Click("btnStatus"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(hidden, panel.localPosition.y);
		// A hidden y of zero would make the round trip above prove nothing.
		Assert.NotEqual(0f, hidden);

		// a menu pushes the shown panel back; the status button then shows it again at one tap
		Assert.True(Ui.Click("btnStatus"));
		EngineHost.RunSeconds(1f);
		// Opening the item menu must move the shown panel back to its hidden y.
		Assert.True(Ui.Click("btnItem"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(hidden, panel.localPosition.y);
		Assert.True(Ui.Click("btnStatus"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, panel.localPosition.y);
		AssertNoErrors();
	}

	[Fact]
	public void OpeningWatchedToItsEndGoesOnToNameMaking()
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.TapStart());
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "Opening", 30f));
		// the pictures and the scrolling text run for 87 s, then the name input comes
		Assert.False(EngineHost.RunUntil(() => HostPlayer.Scene != "Opening", 80f));
		Assert.NotEqual(0, GameObject.Find("imgField").transform.childCount);
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "NameMaking", 10f));
		AssertNoErrors();
	}

	[Fact]
	public void ServerOutLetsAFirstPlayStartWithoutTheDownload()
	{
		// nothing answers at the server's address
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		System.Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
		HostPlayer.Boot();
		Assert.Null(HostPlayer.TapStart());
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Popup() != null, 10f));
		Assert.Equal("ServerOut(Clone)", HostPlayer.Popup().name);
		Assert.Contains("着せ替え、ボイス機能は制限しゲームを開始します。", Ui.TextOf("ServerOut(Clone)/Text"));

		Assert.True(Ui.Click("ServerOut(Clone)/OKButton"));
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "Opening", 2f));
		// After starting past the server popup, clothesFlg stays false.
		Assert.False(Data().clothesFlg);
		AssertNoErrors();
	}
}
