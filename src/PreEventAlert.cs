/*
 * Asks the player to confirm a pre-ending event choice. The text is set by SetSelectEvent or
 * SetNotSelectEvent, OK hands control to the PreEventManager on the PreEvent object, and both
 * buttons destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エンディング前イベントの確認ポップアップ。OKでPreEventManager.SelectEventProcessへ。
/// </summary>
public class PreEventAlert : MonoBehaviour {

	public Text text;

	void Start () {
		// Forces the popup to unit scale when it appears.
		this.transform.localScale = Vector3.one;
	}

	public void SetSelectEvent(EventData.Param param){
		text.text = "【" + param.event_name + "】" + "\r\n" + "のイベントを見ます。" + "\r\n" + "よろしいですか？";
	}

	public void SetNotSelectEvent(){
		text.text = "特殊エンディング用イベントを見ずに進みます。" + "\r\n" + "よろしいですか？";
	}

	public void SelectOK() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		GameObject.Find("PreEvent").GetComponent<PreEventManager>().SelectEventProcess();
		Destroy(this.gameObject);
	}

	public void SelectNO() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy(this.gameObject);
	}
}
