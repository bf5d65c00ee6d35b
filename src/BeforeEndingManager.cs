/*
 * Plays a fade-to-black with a message before the ending, then removes itself. Start resets the
 * transform, makes the background and text transparent, and chains iTween value tweens through
 * named callbacks. The background fades in over 1 s, then the text fades in over 3 s. HideWindow
 * waits 2 s and fades both out, and DestroyWindow deletes the object when the background fade-out
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Before ending manager.
/// <para>Ending開始まで暗転して、メッセージを表示するオブジェクトのスクリプト</para>
/// </summary>
public class BeforeEndingManager : MonoBehaviour {
	
	// 背景
	public Image img;
	// メッセージテキスト
	public Text text;
	
	// Use this for initialization
	void Start () {
		
		// スケールと座標を初期化
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		// 背景画像は最初透明にする
		img.color = new Color( 0, 0, 0, 0.0f );
		// メッセージテキストも最初透明にする
		text.color = new Color( 1, 1, 1, 0.0f );
		// 演出スタート
		// 背景画像をだんだん濃くする
		Hashtable hash = new Hashtable();
		hash.Add("from",0.0f);
		hash.Add("to",1.0f);
		hash.Add("time",1.0f);
		hash.Add("onupdate","ShowBg");
		// Callbacks are looked up by name on this object, so renaming ShowBg or ShowMessageProc
		// silently breaks the chain. ShowBg gets the tweened 0→1 value each frame and uses it as
		// alpha.
		hash.Add("oncompletetarget",gameObject);
		hash.Add("oncomplete","ShowMessageProc");
		hash.Add("easetype",iTween.EaseType.linear);
		iTween.ValueTo(gameObject,hash);
	}
	
	private void ShowMessageProc(){
		//メッセージ表示
		Hashtable hash = new Hashtable();
		hash.Add("from",0.0f);
		hash.Add("to",1.0f);
		hash.Add("time",3.0f);
		hash.Add("onupdate","ShowMessage");
		hash.Add("oncompletetarget",gameObject);
		hash.Add("oncomplete","HideWindow");
		hash.Add("easetype",iTween.EaseType.linear);
		iTween.ValueTo(gameObject,hash);
		
	}
	//背景画像の明度
	private void ShowBg(float value) {
		img.color = new Color( 0, 0, 0, value );
	}
	//テキストの明度
	private void ShowMessage(float value) {
		text.color = new Color( 1, 1, 1, value );
	}
	
	private IEnumerator HideWindow(){
		yield return new WaitForSeconds(2);
		Hashtable hash = new Hashtable();
		hash.Add("from",1.0f);
		hash.Add("to",0.0f);
		hash.Add("time",1.1f);
		hash.Add("onupdate","ShowBg");
		hash.Add("oncompletetarget",gameObject);
		hash.Add("oncomplete","DestroyWindow");
		hash.Add("easetype",iTween.EaseType.linear);
		iTween.ValueTo(gameObject,hash);
		
		// The text fade has no oncomplete and ends 0.1 s before the 1.1 s background fade, so the
		// text is already gone when DestroyWindow runs.
		Hashtable messageHash = new Hashtable();
		messageHash.Add("from",1.0f);
		messageHash.Add("to",0.0f);
		messageHash.Add("time",1.0f);
		messageHash.Add("onupdate","ShowMessage");
		messageHash.Add("easetype",iTween.EaseType.linear);
		iTween.ValueTo(gameObject,messageHash);
	}
	private void DestroyWindow(){
		Destroy(gameObject);
	}
}
