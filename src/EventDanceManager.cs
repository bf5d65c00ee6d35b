/*
 * Runs the dance event that stands in for the event window. Awake renames the object and finds the
 * hidden EventWindow under ui_front_place. Start begins the dance music and the walk-in,
 * StartDance makes the character dance, and EndDance shows the event window again and applies
 * choice 0.
 */
using UnityEngine;

/// <summary>
/// ダンスのイベント（"EventDanceWindow"）。娘が真ん中まで歩いて踊り、踊り終わったら
/// イベントウィンドウに戻して結果（0番）を反映する。
/// </summary>
public class EventDanceManager : MonoBehaviour {

	public EventDanceAction danceChara;

	private GameObject eventWindow;
	private EventManager eventManager;

	void Awake() {
		name = "EventDanceWindow";
		// EventWindowは非表示になるので親から探す
		eventWindow = GameObject.Find("ui_front_place").transform.Find("EventWindow").gameObject;
		eventManager = eventWindow.GetComponent<EventManager>();
	}

	void Start() {
		SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.EVENT_DANCE, 0.6f, true);
		danceChara.MoveStartPosition();
	}

	// 真ん中に着いたら踊る
	public void StartDance() {
		danceChara.Dance();
	}

	// 踊り終わったらイベントへ戻る
	public void EndDance() {
		// The window is shown again before ChoiseResult, because that call may start a result
		// message on its typewriter; Destroy is deferred, so the call after it still runs.
		eventWindow.SetActive(true);
		Destroy(gameObject);
		eventManager.ChoiseResult(0);
	}
}
