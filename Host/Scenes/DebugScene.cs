// The "DebugScene" scene (TitleManager.PushDebug): DebugManager on the Canvas with its GameData prefab,
// an input field for each of its if* fields (named as the field, filled with a new game's values) and
// the Start button -> StartGame.
using UnityEngine;
using UnityEngine.UI;

public static class DebugScene
{
	static readonly string[] Fields = {
		"ifYear", "1300", "ifMonth", "1", "ifWeek", "1", "ifBirthYear", "1300", "ifBirthMonth", "1",
		"ifName", "Debug", "ifAge", "12", "ifHeight", "140", "ifWeight", "34", "ifBust", "50",
		"ifWaist", "45", "ifHip", "50", "ifRenown", "0", "ifStr", "10", "ifInt", "10", "ifDex", "10",
		"ifApeal", "10", "ifMoral", "10", "ifFatigue", "0", "ifMoney", "100", "ifStage", "0",
		"ifStep", "0", "ifCrystal", "0", "ifSpeEnd", "0",
	};

	public static DebugManager Build()
	{
		DebugManager debug = null;
		EngineHost.Build(() => {
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			debug = canvas.AddComponent<DebugManager>();
			// Made only when no GameData came from the title: the persistent GameData's parts.
			debug.gameData = Ui.Prefab("GameData", p => {
				p.tag = "GameData";
				p.AddComponent<FileController>();
				p.AddComponent<ItemController>().itemData = Resources.Load<ItemData>("ItemData");
				p.AddComponent<LocalizeData>();
				p.AddComponent<GameData>();
			});
			for (int i = 0; i < Fields.Length; i += 2) {
				InputField f = Ui.Input(Fields[i], canvas);
				f.text = Fields[i + 1];
				typeof(DebugManager).GetField(Fields[i]).SetValue(debug, f);
			}
			Ui.Button("StartButton", canvas, debug.StartGame, "Start");
		});
		return debug;
	}
}
