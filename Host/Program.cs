// The start: does what the Unity player does. Starts the server stand-in, makes the persistent objects,
// builds each scene when it loads, and plays from the title to the main screen like a player.
//   dotnet run --project Host -- <daughter's name>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string girlName = args.Length > 0 ? args[0] : "Hanako";
		EngineHost.Echo = true;
		StandIn.StaticFileServer server = StandIn.StaticFileServer.Start(Path.Combine(HostPlayer.RepoRoot(), "stubs", "server"), 0);
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
			Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
		try {
			HostPlayer.Boot();
			string failure = HostPlayer.PlayToMain(girlName);
			Console.WriteLine("Scenes: " + string.Join(" -> ", HostPlayer.Visited));
			if (failure != null) Console.WriteLine("FAILED: " + failure);
			else Console.WriteLine(HostPlayer.MainScreenReport());
			List<string> errors = EngineHost.Errors.ToList();
			foreach (string e in errors) Console.WriteLine("ERROR logged: " + e);
			return failure == null && errors.Count == 0 ? 0 : 1;
		} finally {
			server.Stop();
		}
	}
}

// The player's part, step by step; tests call the same steps.
public static class HostPlayer
{
	public static List<string> Visited = new List<string>();

	public static string Scene { get { return SceneManager.GetActiveScene().name; } }

	// The repository root: the folder above Host/, wherever the build output lies.
	public static string RepoRoot([CallerFilePath] string thisFile = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(thisFile));
	}

	// Builds a scene's objects when it loads, by its name.
	public static void BuildScene(string name)
	{
		Visited.Add(name);
		switch (name) {
			case "Title": TitleScene.Build(); break;
			case "Loading": LoadingScene.Build(); break;
			case "Opening": OpeningScene.Build(); break;
			case "NameMaking": NameMakingScene.Build(); break;
			case "GameMain": GameMainScene.Build(); break;
			case "DebugScene": DebugScene.Build(); break;
			default: Debug.LogError("Host: no builder for scene " + name); break;
		}
	}

	// The persistent objects, the scene hook, and the Title scene loaded (at the end of one frame).
	public static void Boot()
	{
		Visited.Clear();
		Persistent.Build();
		SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
		SceneManager.LoadScene("Title");
		EngineHost.Step();
	}

	// From the title to the main screen: null when the main screen is up, else what went wrong.
	public static string PlayToMain(string girlName)
	{
		string failure = TapStart();
		if (failure != null) return failure;
		if (!EngineHost.RunUntil(() => Scene != "Loading" || Popup() != null, 60f)) return "Loading did not end";
		if (Popup() != null) return "the download stopped at the popup " + Popup().name;
		if (Scene == "Opening") {
			failure = SkipOpening();
			if (failure != null) return failure;
		}
		if (Scene == "NameMaking") {
			failure = EnterName(girlName);
			if (failure != null) return failure;
		}
		if (!EngineHost.RunUntil(() => Scene == "GameMain", 5f)) return "GameMain did not come (scene " + Scene + ")";
		return SettleMain();
	}

	// Title: the splash ends, the news window (if new) is read and closed, then Start.
	public static string TapStart()
	{
		if (!EngineHost.RunUntil(() => Scene == "Title" && !GameObject.Find("Canvas").transform.Find("attentionSet").gameObject.activeSelf, 10f))
			return "the title did not come up";
		EngineHost.RunSeconds(0.5f);
		GameObject news = GameObject.Find("TitleInfoWindow");
		if (news != null) {
			Button close = news.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == "CloseButton");
			if (close == null) return "the news window has no close button";
			close.onClick.Invoke();
			EngineHost.RunSeconds(0.2f);
		}
		if (!Ui.Click("StartButton")) return "no Start button";
		EngineHost.Step();
		return null;
	}

	// The download's popups (offline, server out, download error), if one is up.
	public static GameObject Popup()
	{
		foreach (string n in new[] { "DownLoadError", "ServerOut(Clone)", "NetworkOutSet(Clone)" }) {
			GameObject g = GameObject.Find(n);
			if (g != null) return g;
		}
		return null;
	}

	// Opening: watch a moment, then Skip.
	public static string SkipOpening()
	{
		EngineHost.RunSeconds(1f);
		if (!Ui.Click("SkipButton")) return "no Skip button in Opening";
		if (!EngineHost.RunUntil(() => Scene == "NameMaking", 2f)) return "NameMaking did not come";
		return null;
	}

	// NameMaking: the name typed into the input field and Next tapped (and a confirm window, if one asks).
	public static string EnterName(string girlName)
	{
		EngineHost.RunSeconds(1.2f);
		GameObject field = GameObject.Find("nameInputField");
		if (field == null) return "no nameInputField";
		field.GetComponent<InputField>().text = girlName;
		if (!Ui.Click("NextButton")) return "no Next button";
		EngineHost.Step();
		if (GameObject.Find("NameErrorWindow") != null) return "the name \"" + girlName + "\" was refused (2-10 characters)";
		if (GameObject.Find("NameWindow") != null) Ui.Click("SubmitButton");
		return null;
	}

	// GameMain: the login bonus board (if today's bonus is due) read and closed, the start filter gone.
	public static string SettleMain()
	{
		// GameManager.Start shows the start filter and makes the login bonus board.
		if (!EngineHost.RunUntil(() => GameObject.Find("startFilter") != null, 2f)) return "GameManager did not start";
		EngineHost.RunUntil(() => GameObject.Find("LoginBonusSet") == null || GameObject.Find("LoginBonusFront(Clone)") != null, 6f);
		if (GameObject.Find("LoginBonusFront(Clone)") != null) {
			EngineHost.RunSeconds(1.5f);
			if (!Ui.Click("LoginBonusFront(Clone)/CloseButton")) return "the login bonus board has no close button";
		}
		if (!EngineHost.RunUntil(() => GameObject.Find("startFilter") == null, 5f)) return "the main screen did not open (start filter stays)";
		EngineHost.RunSeconds(0.5f);
		return null;
	}

	// The main screen's texts as UIManager filled them.
	public static Dictionary<string, string> MainScreenTexts()
	{
		Dictionary<string, string> t = new Dictionary<string, string>();
		GameObject canvas = GameObject.FindGameObjectWithTag("UI");
		if (canvas == null) return t;
		foreach (Text text in canvas.transform.Find("MainUI").GetComponentsInChildren<Text>(true))
			if (!t.ContainsKey(text.name)) t[text.name] = text.text;
		return t;
	}

	public static string MainScreenReport()
	{
		Dictionary<string, string> t = MainScreenTexts();
		Func<string, string> v = k => t.TryGetValue(k, out string s) ? s : "?";
		Func<string, string> m = k => {
			Transform tr = GameObject.FindGameObjectWithTag("UI").transform.Find("MainUI/statusWindow/" + k + "/Text");
			return tr != null ? tr.GetComponent<Text>().text : "?";
		};
		return "== Main screen ==\n"
			+ "Name: " + v("girlsName") + "   Age: " + v("age") + "   Born: " + v("birthYear") + "/" + v("birthMonth") + "\n"
			+ "Year: " + v("year") + "   Month: " + v("month") + "   Week: " + v("week") + "\n"
			+ "Money: " + v("money") + "   Crystals: " + v("crystal") + "   Renown: " + v("famas") + "\n"
			+ "STR " + m("str_meter") + "  INT " + m("int_meter") + "  DEX " + m("dex_meter") + "  APL " + m("apeal_meter")
			+ "  MRL " + m("moral_meter") + "  Fatigue " + m("fatigue_meter") + "  Heart " + v("hartText") + "\n"
			+ "Height " + v("height") + "  Weight " + v("weight") + "  B " + v("bust") + " W " + v("waist") + " H " + v("hip") + "\n"
			+ "Item: " + v("itemName") + "   Bag: " + v("itemCount") + "/" + v("carryMaxCount");
	}
}
