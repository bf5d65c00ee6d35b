/*
 * Popup under "ui_popup_place" that shows a message. SerialCodeWindow sets the text through
 * SendMessage("InitMessage"), and Close destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardWindow : MonoBehaviour {
	public Text message;

	void Awake () {
		transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
	}

	/// <summary>
	/// 報酬メッセージの設定
	/// </summary>
	public void InitMessage (string msg) {
		message.text = msg;
	}

	/// <summary>
	/// Close ボタン押下
	/// </summary>
	public void TapClose () {
		Object.Destroy(this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
