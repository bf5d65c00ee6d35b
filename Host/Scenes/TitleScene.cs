// The "Title" scene: Canvas with TitleManager (TitleResetWindow sends ProcReset to "Canvas"), the splash,
// the attention note, the buttons and the windows TitleManager instantiates.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the title scene inside EngineHost.Build. A root Canvas carries TitleManager, the
/// background and logo art, the start, restore, reset and debug buttons, the attention and logo
/// groups, and the window prefabs TitleManager keeps. TitleManager is added before any button so
/// each button can bind to one of its methods. Each window builder adds its window component before
/// the buttons that call it. ExitWindowPrefab is public and is reused by GameMainScene.
/// </summary>
public static class TitleScene
{
	public static TitleManager Build()
	{
		// title stays null if the callback has not run when Build returns.
		TitleManager title = null;
		EngineHost.Build(() => {
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			title = canvas.AddComponent<TitleManager>();
			Ui.Image("bg", canvas);
			Ui.Image("titleLogo", canvas);
			title.versionTxt = Ui.Text("versionTxt", canvas);

			// startImg keeps the start button's Image rather than the button itself.
			title.startImg = Ui.Button("StartButton", canvas, title.PushStart).GetComponent<Image>();
			Ui.Button("RestoreButton", canvas, title.OnClickRestore, "引き継ぎ");
			Ui.Button("ResetButton", canvas, title.PushReset, "リセット");
			Ui.Inactive(Ui.Button("DebugButton", canvas, title.PushDebug, "Debug").gameObject);
			Ui.Node("TitleInfoPlace", canvas);
			Ui.Node("ui_popup_place", canvas);

			// The attention and logo groups are created after the buttons, so as later siblings
			// they draw above them.
			title.attentionSet = Ui.Node("attentionSet", canvas);
			Ui.Image("bg", title.attentionSet);
			Ui.Text("Text", title.attentionSet, "この物語はフィクションです。");

			title.logoSet = Ui.Node("logoSet", canvas);
			title.logoBg = Ui.Image("logoBg", title.logoSet).gameObject;
			title.logo = Ui.Image("logo", title.logoSet).gameObject;

			title.InfoWindowPref = InfoWindowPrefab();
			title.resetWindowPref = ResetWindowPrefab();
			// The reset end message has a component and a text but no button.
			title.resetEndMsgPref = Ui.Prefab("TitleResetEndMsg", w => {
				w.AddComponent<TitleResetEndMsg>();
				Ui.Text("Text", w, "データを削除しました。");
			});
			title.restoreWindowPref = RestoreWindowPrefab();
			title.releaseVersionWindow = Ui.Prefab("RelaseVersionWindow", w => {
				RelaseVersionWindow win = w.AddComponent<RelaseVersionWindow>();
				Ui.Text("Text", w, "新しいバージョンがあります。");
				Ui.Button("VersionUpButton", w, win.GotoVersionUp);
				Ui.Button("CloseButton", w, win.CloseWindow);
			});
			// This uses the same builder as GameMainScene, so both scenes get identical exit
			// windows.
			title.exitWindow = ExitWindowPrefab();
		});
		return title;
	}

	// TitleInfoWindow: the news text and two button sets, shown by the news URL file.
	public static GameObject InfoWindowPrefab()
	{
		return Ui.Prefab("TitleInfoWindow", w => {
			TitleInfoWindow win = w.AddComponent<TitleInfoWindow>();
			Ui.Image("bg", w);
			win.infoText = Ui.Text("infoText", w);
			// There are two alternative button sets: the first has only a close button, and the
			// second has a download and a close button. Every close button calls OnClickClose.
			win.closeButtonSet1 = Ui.Inactive(Ui.Node("closeButtonSet1", w));
			Ui.Button("CloseButton", win.closeButtonSet1, win.OnClickClose, "閉じる");
			win.closeButtonSet2 = Ui.Inactive(Ui.Node("closeButtonSet2", w));
			Ui.Button("DownloadButton", win.closeButtonSet2, win.OnClickDownload, "ダウンロード");
			Ui.Button("CloseButton", win.closeButtonSet2, win.OnClickClose, "閉じる");
		});
	}

	public static GameObject ResetWindowPrefab()
	{
		return Ui.Prefab("TitleResetWindow", w => {
			TitleResetWindow win = w.AddComponent<TitleResetWindow>();
			Ui.Text("Text", w, "データをすべて削除しますか？");
			Ui.Button("YesButton", w, win.SelectYes, "はい");
			Ui.Button("NoButton", w, win.SelectNo, "いいえ");
		});
	}

	public static GameObject RestoreWindowPrefab()
	{
		return Ui.Prefab("RestoreWindow", w => {
			RestoreWindow win = w.AddComponent<RestoreWindow>();
			win.txtMessage = Ui.Text("txtMessage", w, "引き継ぎIDと引き継ぎコードを入力してください。");
			// uiSet1 holds the ID and code inputs with the transfer and close buttons, and uiSet2
			// holds only a close button.
			win.uiSet1 = Ui.Node("uiSet1", w);
			win.inpID = Ui.Input("inpID", win.uiSet1);
			win.inpCD = Ui.Input("inpCD", win.uiSet1);
			Ui.Button("TransferButton", win.uiSet1, win.OnClickTransfer, "引き継ぐ");
			Ui.Button("CloseButton", win.uiSet1, win.OnClickClose, "閉じる");
			win.uiSet2 = Ui.Inactive(Ui.Node("uiSet2", w));
			Ui.Button("CloseButton", win.uiSet2, win.OnClickClose, "閉じる");
		});
	}

	// The Back key's exit window (Title and GameMain), under ui_popup_place; its script names it "ExitWindow".
	public static GameObject ExitWindowPrefab()
	{
		return Ui.Prefab("ExitWindow", w => {
			ExitWindow win = w.AddComponent<ExitWindow>();
			Ui.Text("Text", w, "ゲームを終了しますか？");
			Ui.Button("YesButton", w, win.SelectYes, "はい");
			Ui.Button("NoButton", w, win.SelectNo, "いいえ");
		});
	}
}
