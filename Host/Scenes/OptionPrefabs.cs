// The option window (UIManager.OptionSet, OptionManager names it "OptionWindow") and its sub-windows:
// the two reset confirmations, the serial code window with its reward window, the data transfer window.
// The title's restore window is in TitleScene.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the option window prefab and the sub-window prefabs it stores in fields. OptionManager is
/// added first so each button can bind to its handler, and it receives the on/off sound sprites.
/// The sub-windows are built once while the option prefab is built. The two reset confirmations
/// share one builder and differ only in their text, and the serial code window holds its reward
/// window prefab.
/// </summary>
public static class OptionPrefabs
{
	public static GameObject OptionWindow()
	{
		return Ui.Prefab("OptionSet", w => {
			OptionManager opt = w.AddComponent<OptionManager>();
			Ui.Image("bg", w);
			// Index 0 is the on sprite and index 1 the off sprite.
			opt.soundSprites = new Sprite[] { Ui.Sprite("UI/option_on"), Ui.Sprite("UI/option_off") };
			opt.btnSound = Ui.Button("btnSound", w, opt.TapBGMButton, "BGM").gameObject;
			opt.btnSe = Ui.Button("btnSe", w, opt.TapSEButton, "SE").gameObject;
			opt.btnVoice = Ui.Button("btnVoice", w, opt.TapVOICEButton, "ボイス").gameObject;
			opt.btnHelp = Ui.Button("btnHelp", w, opt.TapHelpButton, "ヘルプ").gameObject;
			opt.btnSerial = Ui.Button("btnSerial", w, opt.TapSerial, "シリアルコード").gameObject;
			opt.btnReset = Ui.Button("btnReset", w, opt.TapReset, "新しい娘").gameObject;
			Ui.Button("btnTransfer", w, opt.TapTransfer, "引き継ぎ");
			Ui.Button("btnTwitter", w, opt.OpenTwitter, "Twitter");
			Ui.Button("btnMail", w, opt.MailSupport, "お問い合わせ");
			// ResetWindow is called twice, making two separate prefabs that are both named
			// ResetWindow. They differ only in text and in the field that holds them.
			opt.resetWindowPref = ResetWindow("新しい娘を育てますか？");
			opt.resetWindow2Pref = ResetWindow("今の娘の育成は終わります。本当によろしいですか？");
			opt.serialWindowPref = SerialWindow();
			opt.transferWindowPref = TransferWindow();
		});
	}

	static GameObject ResetWindow(string text)
	{
		return Ui.Prefab("ResetWindow", w => {
			ResetWindow win = w.AddComponent<ResetWindow>();
			Ui.Text("Text", w, text);
			Ui.Button("YesButton", w, win.SelectYes, "はい");
			Ui.Button("NoButton", w, win.SelectNo, "いいえ");
		});
	}

	static GameObject SerialWindow()
	{
		// The reward window is built first so the serial window's builder can store it in
		// rewardWindowPref.
		GameObject reward = Ui.Prefab("RewardWindow", w => {
			RewardWindow win = w.AddComponent<RewardWindow>();
			win.message = Ui.Text("message", w);
			Ui.Button("CloseButton", w, win.TapClose, "閉じる");
		});
		return Ui.Prefab("SerialCodeWindow", w => {
			SerialCodeWindow win = w.AddComponent<SerialCodeWindow>();
			Ui.Text("Text", w, "シリアルコードを入力してください。");
			win.ifSerial = Ui.Input("ifSerial", w);
			Ui.Button("OKButton", w, win.TapOK, "OK");
			Ui.Button("CancelButton", w, win.TapCancel, "キャンセル");
			win.rewardWindowPref = reward;
		});
	}

	static GameObject TransferWindow()
	{
		return Ui.Prefab("DataTransferWindow", w => {
			DataTransferWindow win = w.AddComponent<DataTransferWindow>();
			win.txtMessage = Ui.Text("txtMessage", w, "データをバックアップして引き継ぎIDとコードを発行しますか？");
			// btnsStep1 holds the yes/no pair and btnsStep2 holds a single close button. All the
			// close buttons call OnClickClose.
			win.btnsStep1 = Ui.Node("btnsStep1", w);
			Ui.Button("YesButton", win.btnsStep1, win.OnClickYes, "はい");
			Ui.Button("CloseButton", win.btnsStep1, win.OnClickClose, "いいえ");
			win.btnsStep2 = Ui.Inactive(Ui.Node("btnsStep2", w));
			Ui.Button("CloseButton", win.btnsStep2, win.OnClickClose, "閉じる");
		});
	}
}
