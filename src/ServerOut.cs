/*
 * Popup shown when the download server fails. Awake attaches it under ui_popup_place, and Start
 * chooses the message from the persisted DownLoad flag. On close, if no earlier download
 * completed, it turns clothes off and goes straight to the next scene. Otherwise FileDownLoader
 * loads voices from the existing files first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerOut : MonoBehaviour {

	private GameObject game;
	private GameData gameData;

	public Text text;
	// Use this for initialization
	void Awake () {
		gameObject.transform.SetParent(GameObject.Find("ui_popup_place").transform,false);	
	}
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameData");
		gameData = game.GetComponent< GameData >();
		string str;
		if( PlayerPrefs.GetInt( "DownLoad" , 0 ) == 0 ){
			str = "サーバが不安定になっているためファイルのダウンロードができませんでした。\n\nご迷惑をおけして申し訳ありませんが、時間を空けて再度試してみてください。\n\n着せ替え、ボイス機能は制限しゲームを開始します。";
		}else{
			//最新のファイルじゃないけど取りあえずダウンロード終わってたからエラー出してゲームが始まるように
			str = "サーバが不安定になっているため最新ファイルのチェックができませんでした。\n\nご迷惑をおかけして申し訳ございません。\n\nダウンロード済みのファイルでゲームを開始します。";
		}
		text.text = str;
	}

	public void CloseWindow(){
		if( PlayerPrefs.GetInt( "DownLoad" , 0 ) == 0 ){
			gameData.clothesFlg = false;
			// Relies on FileDownLoader having renamed its object to FileDownLoad in Start.
			GameObject.Find( "FileDownLoad" ).GetComponent< FileDownLoader >().NextScene();
		}else{
			//前回のダウンロード終わってたらボイスだけ持ってきてシーン遷移
			GameObject.Find( "FileDownLoad" ).GetComponent< FileDownLoader >().SetVoice();
		}
	}
}
