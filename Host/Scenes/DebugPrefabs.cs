// The debug parts of GameMain: the tester message (GameManager.testFilterPref, shown at the first growth
// when TestFlg is on) and, in "debugSet" (hidden, as the title's DebugButton is), the event debug button
// with its window and the album debug button.
using UnityEngine;
using UnityEngine.UI;

public static class DebugPrefabs
{
	public static void Register(GameManager gm, GameObject canvas)
	{
		gm.testFilterPref = TesterMessagePrefab();
		GameObject set = Ui.Inactive(Ui.Node("debugSet", canvas));
		Button ev = Ui.Button("EventDebugButton", set, null, "Event");
		EventDebug eventDebug = ev.gameObject.AddComponent<EventDebug>();
		eventDebug.eventDebug = EventDebugWindowPrefab();
		ev.onClick.AddListener(eventDebug.CerateEventDebugWindow);
		Button album = Ui.Button("AlbumDebugButton", set, null, "Album");
		album.onClick.AddListener(album.gameObject.AddComponent<AlbumDebug>().PushDebug);
	}

	// EventDebugManager names it "EventDebug": a button (EventButton, tap -> GoEvent) a listed event.
	public static GameObject EventDebugWindowPrefab()
	{
		GameObject button = Ui.Prefab("EventButton", p => {
			EventButton b = p.AddComponent<EventButton>();
			p.AddComponent<Image>();
			p.AddComponent<Button>().onClick.AddListener(b.GoEvent);
			b.text = Ui.Text("Text", p);
		});
		return Ui.Prefab("EventDebugWindow", p => {
			EventDebugManager m = p.AddComponent<EventDebugManager>();
			Ui.Image("bg", p);
			m.eventData = Resources.Load<EventData>("EventData");
			m.eventButton = button;
			m.scrollBase = Ui.Node("scrollBase", p);
		});
	}

	public static GameObject TesterMessagePrefab()
	{
		return Ui.Prefab("TestFilter", p => {
			TesterMessage msg = p.AddComponent<TesterMessage>();
			p.AddComponent<Image>();
			Ui.Text("Text", p, "テストプレイはここまでです。ありがとうございました。");
			Ui.Button("OKButton", p, msg.SelectOK, "OK");
		});
	}
}
