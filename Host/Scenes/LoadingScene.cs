// The "Loading" scene: the FileDownLoader with its gauge and the popups it instantiates
// (offline, server out, download error), under ui_popup_place.
using UnityEngine;
using UnityEngine.UI;

public static class LoadingScene
{
	public static FileDownLoader Build()
	{
		FileDownLoader loader = null;
		EngineHost.Build(() => {
			GameObject canvas = Ui.Node("Canvas", (Transform)null);
			Ui.Image("bg", canvas);
			GameObject popup = Ui.Node("ui_popup_place", canvas);

			// Start renames it "FileDownLoad" (the popups find it so) and puts it under ui_popup_place.
			GameObject go = Ui.Node("FileDownLoader", canvas);
			loader = go.AddComponent<FileDownLoader>();
			loader.gear = Ui.Image("gear", go).gameObject;
			loader.nowLoading = Ui.Image("nowLoading", go);
			loader.fade = Ui.Image("fade", go).gameObject;
			Image fill = Ui.Image("fill", Ui.Image("gauge", go).gameObject);
			fill.fillAmount = 0f;
			loader.fill = fill;

			loader.networkOutSet = Ui.Prefab("NetworkOutSet", w => {
				TitleNetworkOut win = w.AddComponent<TitleNetworkOut>();
				Ui.Text("Text", w, "ネットワークに接続されていません。\n着せ替え、ボイス機能は制限しゲームを開始します。");
				Ui.Button("OKButton", w, win.CloseWindow, "OK");
			});
			loader.serverOut = Ui.Prefab("ServerOut", w => {
				ServerOut win = w.AddComponent<ServerOut>();
				win.text = Ui.Text("Text", w);
				Ui.Button("OKButton", w, win.CloseWindow, "OK");
			});
			loader.errorAlert = Ui.Prefab("DownLoadError", w => {
				DownLoadError win = w.AddComponent<DownLoadError>();
				Ui.Text("Text", w, "ファイルのダウンロードに失敗しました。\nアプリを終了します。");
				Ui.Button("OKButton", w, win.ExitApplication, "OK");
			});
		});
		return loader;
	}
}
