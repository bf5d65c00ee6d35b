/*
 * Types each message page one character at a time; a tap shows the whole page and the next tap
 * moves on. initMessage must come before StartMessage, and it records whether the box sits inside
 * an EventBattleManager. After the last page, control returns to that manager or, depending on the
 * flags set beforehand, to the owning EventManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// イベントのメッセージを一文字ずつ表示する（"messageBox"）。
/// タップで全文表示、次のページへ。最後のページの後は持ち主（イベントウィンドウか武闘会）に返す。
/// </summary>
public class Typewriter : MonoBehaviour {
	public Text text;
	public Image faceImg;
	public float stringTime = 0.05f;
	private string[] messageAry;
	private string[] faceAry;
	/// <summary>
	/// This is the index of the current page; once it reaches the array length, taps are ignored.
	/// </summary>
	private int part;
	private string allText;
	private float timer;
	private int charCount;
	private bool typewriteFlg;

	// 武闘会中：ページ送りごとにNextProcessを返す
	private bool eventBattleFlg;
	// メッセージ後に選択肢などのイベント処理へ
	private bool eventFlg;
	// メッセージ後にイベント終了
	private bool eventEndFlg;

	private EventBattleManager battleManager;

	public void initMessage(string[] msgText) {
		messageAry = msgText;
		faceAry = null;
		part = 0;
		// 武闘会の中のメッセージボックスか
		battleManager = FindOwner<EventBattleManager>();
		eventBattleFlg = battleManager != null;
	}

	// ページごとの表情
	public void initFace(string[] faces) {
		faceAry = faces;
	}

	public void StartMessage() {
		allText = messageAry[part];
		text.text = string.Empty;
		charCount = 0;
		timer = 0;
		typewriteFlg = true;

		// A face entry of "-", or a missing entry, keeps the face already shown.
		if (faceImg != null && faceAry != null && part < faceAry.Length && faceAry[part].Trim() != "-") {
			int step = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().activeGirl.step;
			faceImg.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + step + "_" + faceAry[part].Trim());
		}
	}

	void Update() {
		if (typewriteFlg == true) {
			timer += Time.deltaTime;
			if (timer >= stringTime) {
				timer = 0;
				charCount++;
				// One character appears per stringTime, e.g. 0.05 s gives 20 characters a second;
				// an empty page ends typing in its first frame.
				text.text = allText.Substring(0, System.Math.Min(charCount, allText.Length));
			}
			if (charCount >= allText.Length) {
				typewriteFlg = false;
			}
		}
	}

	// タッチエリアをタップしたら呼ばれる
	public void PushMsgBox() {
		if (messageAry == null || part >= messageAry.Length) {
			return;
		}
		// 表示中なら全文を出す
		if (typewriteFlg == true) {
			typewriteFlg = false;
			text.text = allText;
			return;
		}
		part++;
		// In a battle, NextProcess is called on every page turn, including the turn past the last
		// page, which happens before StartProcess.
		if (eventBattleFlg == true) {
			battleManager.NextProcess();
		}
		if (part < messageAry.Length) {
			StartMessage();
		} else {
			EndMessage();
		}
	}

	// 最後のページの後
	private void EndMessage() {
		if (battleManager != null) {
			battleManager.StartProcess();
			return;
		}
		EventManager eventManager = FindOwner<EventManager>();
		// eventEndFlg wins over eventFlg; with neither set, the message simply stops.
		if (eventEndFlg == true) {
			eventEndFlg = false;
			eventManager.EndEvent();
		} else if (eventFlg == true) {
			eventFlg = false;
			eventManager.EventProcess();
		}
	}

	// 親をたどって持ち主を探す
	private T FindOwner<T>() where T : Component {
		// The search starts at this object itself and then walks up through its parents.
		for (Transform t = transform; t != null; t = t.parent) {
			T owner = t.GetComponent<T>();
			if (owner != null) {
				return owner;
			}
		}
		return null;
	}

	public void SetEventFlag() {
		eventFlg = true;
	}

	public void SetEventEndFlag() {
		eventEndFlg = true;
	}

	public void InitEventBattleFlg() {
		eventBattleFlg = false;
	}

	public void InitEventFlag() {
		eventFlg = false;
	}

	public void InitEventEndFlag() {
		eventEndFlg = false;
	}
}
