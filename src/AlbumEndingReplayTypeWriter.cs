using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class AlbumEndingReplayTypeWriter : MonoBehaviour {
	public Text text;
	public float stringTime;
	private string[] messageAry;
	private int part;
	private string allText;
	private float timer;
	private int charCount;
	private bool typewriteFlg;
	private bool arrowFlg;
	private bool endingFlg;

	void Awake () {
		typewriteFlg = false;
	}

	public void initMessage(string[] msgText) {
		messageAry = msgText;
		part = 0;
	}

	public void StartMessage () {
		// 送られてきた全文を受け取る。
		allText = messageAry[part];
		// テキストをまずは空白にする。
		text.text = string.Empty;
		charCount = 0;
		// 一文字づつの表示フラグon。
		typewriteFlg = true;

		// 矢印を消す。
		arrowFlg = false;
		iTween.Stop(gameObject);
	}

	// Update is called once per frame
	void Update () {
		// メッセージを一文字ずつ表示する処理。

		// 一文字ずつ表示中。
		if (typewriteFlg == true) {
			timer += Time.deltaTime;
			// 指定した時間になったら。
			if (timer >= stringTime) {
				timer = 0;
				// 全体のテキストから、少しずつ文字を取り出してテキストにセットする。
				text.text = allText.Substring (0, charCount);
				charCount++;
			}
			// charCountが全文字数を超えたら。
			if (charCount > allText.Length) {
				typewriteFlg = false;
				// 矢印を出してパタパタさせる。
				Hashtable ht = new Hashtable();
				ht.Add("from", 0f);
				ht.Add("to", 1f);
				ht.Add("easetype", iTween.EaseType.linear);
				ht.Add("time", 1.0f);
				ht.Add("onupdate", "FadeArrow");
				ht.Add("looptype", iTween.LoopType.pingPong);
				iTween.ValueTo(gameObject, ht);
			}
		}
	}

	void FadeArrow(float value) {
	}
		
	// タッチエリアをタップしたら呼ばれる
	public void PushMsgBox() {
		// タイプライター中なら最後まで表示して、矢印を表示する。
		if (typewriteFlg == true) {
			// The next tick shows the full text, so a tap finishes typing within one stringTime
			// interval rather than instantly.
			charCount = allText.Length;
		} else {
			arrowFlg = true;
			// 立ち絵・テキストを送る処理。
			part++;
			// 最終パートだったら、結末発表。
			if (part >= messageAry.Length) {
				// endingFlg makes sure ShowEndingName runs only once, however many taps come after
				// the last part.
				if (endingFlg == false) {
					endingFlg = true;
					GameObject.Find ("AlbumEndingReplaySet").GetComponent<AlbumEndingReplay> ().ShowEndingName ();
				}
			} else {
				StartMessage ();
			}
		}
	}
}
