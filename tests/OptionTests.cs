/*
 * Runs the option window end to end: sound flags kept in PlayerPrefs, opened links, serial codes,
 * a cloud backup written to the folder named by NCMB_DIR, a restore on a separate data folder
 * named by GAME_DATA_DIR, and a new daughter. The helpers chain: Backup opens the options and
 * returns the ID and code, Restore restarts on another folder and types them in, and Saved resets
 * and reads the save back as a restarted game would.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The option window's sound switches and links, serial codes, the cloud backup and the
/// title's restore, and a new daughter from the options.
/// </summary>
public class OptionTests : GameTest
{
	static void ToMain(string girlName = "Hanako")
	{
		HostPlayer.Boot();
		Assert.Null(HostPlayer.PlayToMain(girlName));
	}

	static void OpenOption()
	{
		Assert.True(Ui.Click("btnOption"));
		// Waits up to 3 seconds for the window, then one more second before its buttons are used.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("OptionWindow") != null, 3f));
		EngineHost.RunSeconds(1f);
	}

	static void Click(string name)
	{
		Assert.True(Ui.Click(name), "no button " + name);
		// One frame is enough for a toggle to take effect and its sprite to change.
		EngineHost.Step();
	}

	static string SpriteOf(string button) { return GameObject.Find(button).GetComponent<Image>().sprite.name; }

	// The sources of the SoundManager playing one of these clips.
	static int Playing(AudioClip[] clips)
	{
		// Counts the SoundManager's sources now playing any clip from the given array; 0 means
		// none of them is playing.
		return SoundManager.Instance.GetComponents<AudioSource>().Count(s => s.isPlaying && clips.Contains(s.clip));
	}

	// A daughter past her first month (GameManager.PassTime clears the first-play flag), so that Start
	// goes on to the main screen, not to the opening and NameMaking.
	static void PastFirstMonth()
	{
		// The flag is cleared and saved, so a later Boot reads a save that goes straight to the
		// main screen.
		Data().saveData.firstFlg = false;
		Data().Save();
	}

	// The save as a restarted game reads it.
	static SaveData Saved()
	{
		// Resetting first makes the save come from storage, not from the live GameData.
		EngineHost.Reset();
		return FileController.Load<SaveData>("PocketGirl");
	}

	[Fact]
	public void SoundSwitches_StopAndRefuseSound_AndLinksOpen()
	{
		ToMain();
		OpenOption();
		SoundManager sm = SoundManager.Instance;
		Assert.Equal(1, Playing(sm.BGM));
		Assert.Equal("option_off", SpriteOf("btnVoice"));		// voice is off until switched on

		Click("btnSound");
		Click("btnSe");
		Assert.Equal("option_off", SpriteOf("btnSound"));
		Assert.Equal(0, Playing(sm.BGM));
		sm.PlayBGM(SoundManager.ENUM_BGM.MAIN);
		sm.PlaySE(SoundManager.ENUM_SE.BUTTON);
		sm.PlayVoice(SoundManager.ENUM_VOICE.chara0cv_0);
		// With sound and SE off and voice still off, play calls for BGM, SE and voice all leave
		// every source silent.
		Assert.Equal(0, Playing(sm.BGM) + Playing(sm.SE) + Playing(sm.Voice));

		Click("btnSound");
		Click("btnVoice");
		// Switching sound back on starts the BGM again with no play call.
		Assert.Equal(1, Playing(sm.BGM));
		sm.PlayVoice(SoundManager.ENUM_VOICE.chara0cv_0);
		Assert.Equal(1, Playing(sm.Voice));

		Click("btnHelp");
		Click("btnTwitter");
		Click("btnMail");
		Assert.Equal(new[] { Constant.URL_HELP, Constant.URL_TWITTER, Constant.URL_MAIL }, EngineHost.OpenedUrls.ToArray());
		AssertNoErrors();

		// The flags are kept, and a new option window shows them.
		EngineHost.Reset();
		// The flags survive Reset in PlayerPrefs as sound 1, SE 0, voice 1; the -1 default would
		// expose a missing key.
		Assert.Equal(new[] { 1, 0, 1 }, new[] { "pokega_sound_flg", "pokega_se_flg", "pokega_voice_flg" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		ToMain();
		OpenOption();
		Assert.Equal(new[] { "option_on", "option_off", "option_on" }, new[] { "btnSound", "btnSe", "btnVoice" }.Select(SpriteOf));
		AssertNoErrors();
	}

	// The serial code window, fetched codes loaded; the code typed and OK tapped: the reward window's text.
	static string Redeem(string code)
	{
		// The window is opened only when absent, so repeated Redeem calls reuse it.
		if (GameObject.Find("SerialCodeWindow(Clone)") == null) {
			Click("btnSerial");
			EngineHost.RunSeconds(1f);
		}
		GameObject.Find("ifSerial").GetComponent<InputField>().text = code;
		Click("OKButton");
		string message = Ui.TextOf("RewardWindow(Clone)/message");
		Click("RewardWindow(Clone)/CloseButton");
		return message;
	}

	[Fact]
	public void SerialCode_Good_PaysShowsAndSaves()
	{
		ToMain();
		OpenOption();
		int money = Data().money, crystal = Data().crystal;
		// Each reward message begins with a newline.
		Assert.Equal("\nクリスタルを10個手に入れました！", Redeem("WELCOME10"));
		Assert.Equal("\n500Goldを手に入れました！", Redeem("GOLD500"));
		Assert.Equal(crystal + 10, Data().crystal);
		AssertNoErrors();
		SaveData saved = Saved();
		Assert.Equal(money + 500, saved.money);
		Assert.Equal(crystal + 10, saved.crystal);
	}

	[Fact]
	public void SerialCode_UsedUnknownOrEmpty_Refused()
	{
		ToMain();
		OpenOption();
		// The first SPRING5 pays; the crystal count is taken afterwards, so the refused tries must
		// change nothing.
		Redeem("SPRING5");
		int crystal = Data().crystal;
		Assert.Equal(SerialData.GOTCODE_MESSAGE, Redeem("SPRING5"));
		Assert.Equal(SerialData.BADCODE_MESSAGE, Redeem("NOSUCHCODE"));
		// An empty code gets the same message as an unknown one.
		Assert.Equal(SerialData.BADCODE_MESSAGE, Redeem(""));
		Assert.Equal(crystal, Data().crystal);
		AssertNoErrors();
	}

	// The transfer window: the ID made as it opens, Yes tapped, the backup's message. Returns { id, code }.
	static string[] Backup()
	{
		OpenOption();
		Click("btnTransfer");
		// The ID is made as the window opens; this waits up to 2 seconds for it.
		Assert.True(EngineHost.RunUntil(() => !string.IsNullOrEmpty(Data().dbTransferID), 2f));
		Click("YesButton");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("btnsStep2") != null, 2f));
		string text = Ui.TextOf("txtMessage");
		Assert.StartsWith("データのバックアップが成功しました。", text);
		Assert.Contains("引き継ぎID：" + Data().dbTransferID, text);
		Assert.Contains("引き継ぎコード：" + Data().dbTransferCode, text);
		return new[] { Data().dbTransferID, Data().dbTransferCode };
	}

	[Fact]
	public void Backup_ShowsIdAndCode_SavedHereAndInTheCloud()
	{
		ToMain();
		string[] idCode = Backup();
		// The code is ten characters of digits and lowercase letters.
		Assert.Matches("^[0-9a-z]{10}$", idCode[1]);
		AssertNoErrors();
		// The cloud record is a JSON file under SaveData in the NCMB_DIR folder, named by the ID,
		// and must hold the code.
		string record = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("NCMB_DIR"), "SaveData", idCode[0] + ".json"));
		Assert.Contains("\"code\":\"" + idCode[1] + "\"", record);
		SaveData saved = Saved();
		Assert.Equal(idCode, new[] { saved.dbTransferID, saved.dbTransferCode });
	}

	// A restart on the data folder given, the title up, the restore window: ID and code typed, its answer.
	static string Restore(string folder, string id, string code)
	{
		EngineHost.Reset();
		// The data folder is switched before Boot, so the restore runs on a device with none of
		// this save.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
		HostPlayer.Boot();
		Assert.True(EngineHost.RunUntil(() => !GameObject.Find("Canvas/attentionSet"), 10f));
		Click("RestoreButton");
		GameObject.Find("inpID").GetComponent<InputField>().text = id;
		// Spaces around the code check that the restore still accepts input padded this way.
		GameObject.Find("inpCD").GetComponent<InputField>().text = " " + code + " ";
		Click("TransferButton");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiSet2") != null, 2f));
		string text = Ui.TextOf("RestoreWindow(Clone)/txtMessage");
		Click("uiSet2/CloseButton");
		return text;
	}

	[Fact]
	public void Restore_OnAnotherDevice_StartLoadsTheDaughter()
	{
		ToMain("Hanako");
		PastFirstMonth();
		string[] idCode = Backup();
		string other = Directory.CreateTempSubdirectory("game-test-").FullName;
		Assert.StartsWith("引き継ぎが成功しました。", Restore(other, idCode[0], idCode[1]));
		// The name passed is never used: the restored save goes straight to the main screen and
		// NameMaking is not visited.
		Assert.Null(HostPlayer.PlayToMain("Wrong"));
		Assert.DoesNotContain("NameMaking", HostPlayer.Visited);
		Assert.Equal("Hanako", HostPlayer.MainScreenTexts()["girlsName"]);
		AssertNoErrors();
	}

	[Fact]
	public void Restore_WrongCode_FailsAndLeavesTheSave()
	{
		ToMain("Hanako");
		PastFirstMonth();
		string[] idCode = Backup();
		string other = Directory.CreateTempSubdirectory("game-test-").FullName;
		// A second device with its own daughter is set up in the folder that the restore will use.
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", other);
		ToMain("Jiro");
		PastFirstMonth();
		string save = PlayerPrefs.GetString("PocketGirl");
		Assert.StartsWith("引き継ぎが失敗しました。", Restore(other, idCode[0], "wrongcode0"));
		// A failed restore leaves the save's PlayerPrefs string exactly as it was.
		Assert.Equal(save, PlayerPrefs.GetString("PocketGirl"));
		Assert.Null(HostPlayer.PlayToMain("Wrong"));
		Assert.Equal("Jiro", HostPlayer.MainScreenTexts()["girlsName"]);
		AssertNoErrors();
	}

	[Fact]
	public void NewDaughter_AfterTwoConfirmations_NameMakingThenSaved()
	{
		ToMain("Hanako");
		OpenOption();
		Click("btnReset");
		Click("NoButton");
		// No closes the reset window and nothing changes.
		Assert.Null(GameObject.Find("ResetWindow"));
		Click("btnReset");
		Click("YesButton");
		Assert.Equal("今の娘の育成は終わります。本当によろしいですか？", Ui.TextOf("ResetWindow/Text"));
		Click("YesButton");
		Assert.Equal("NameMaking", HostPlayer.Scene);
		Assert.Null(HostPlayer.EnterName("Jiro"));
		Assert.True(EngineHost.RunUntil(() => HostPlayer.Scene == "GameMain", 5f));
		Assert.Null(HostPlayer.SettleMain());
		Assert.Equal("Jiro", HostPlayer.MainScreenTexts()["girlsName"]);
		AssertNoErrors();
		SaveData saved = Saved();
		Assert.Equal("Jiro", saved.girl.name);
		SaveData.GirlsData old = (SaveData.GirlsData)saved.girlsArray[0];
		// The old daughter stays in the list with ending 99 and endFlg set.
		Assert.Equal(new object[] { "Hanako", 99, true }, new object[] { old.name, old.ending, old.endFlg });
		Assert.Equal(2, saved.girlsArray.Count);
	}
}
