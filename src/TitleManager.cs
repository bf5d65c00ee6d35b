/*
 * Drives the title screen. A splash waits, starts an announcement check and fades out the
 * attention panel. The title then shows a blinking start image, plays music and handles the back
 * key. The announcement check compares the server's first line with the marker saved by
 * TitleInfoWindow and opens that window when they differ. Reset arrives from TitleResetWindow
 * through SendMessage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour {

	// ロゴ
	public GameObject logoSet;
	public GameObject logoBg;
	public GameObject logo;
	
	// 注意
	public GameObject attentionSet;

	// リセットウィンドウ
	public GameObject resetWindowPref;
	public GameObject resetEndMsgPref;
	public GameObject exitWindow;
	public GameObject restoreWindowPref;
	
	// スタート
	public Image startImg;
	/// <summary>
	/// Stays false during the splash, so the back and menu keys are ignored until ViewTitle sets
	/// it.
	/// </summary>
	private bool startFlg = false;
	
	// 新しいバージョンが出たよ
	public GameObject releaseVersionWindow;

	// テスト用
	public bool testFlg = false;
	public Text versionTxt;
	
	// チェック用
	private string START_NEWINFO_SAVEFILE="startnewinfo";
	private string titleNewInfoFile;
	private string titleNewInfoUrlFile;
	// 新しいメッセージ用ウィンドウ
	public GameObject InfoWindowPref;
	

	// ========================================================
	// 初期化
	// ========================================================
	void Awake(){
		// Unity honours targetFrameRate only while vSyncCount is 0, so this line lets the cap of
		// 25 frames per second apply.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 25;
	}

	// Use this for initialization
	void Start () {
		startFlg = false;
		
		versionTxt.text = "v" + Application.version;
		
		// Test mode hides the logo and attention panels and goes straight to the title, skipping
		// both the splash and the announcement check.
		if(testFlg) {
			// テストモードが立っていた場合
			logoSet.SetActive(false);
			attentionSet.SetActive(false);
			ViewTitle();
			
		} else {
			// 通常場合にスプラッシュ演出
			StartCoroutine("ViewLogoSplash");
		}
	}
	
	// 更新
	void Update(){
		// スタート押して良い時
		if(startFlg) {
			// ハード戻るキー、もしくはメニューキー
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) ) {
				
				// Find matches exact names, and Instantiate appends (Clone). This duplicate guard
				// therefore holds only if the exit window renames itself ExitWindow, as the other
				// title windows do.
				if (!GameObject.Find("ExitWindow")) {
					GameObject.Instantiate(exitWindow);
				}
			}
		}

	}

	// ========================================================
	// ロゴ、本当スプラッシュ
	// ========================================================
	private IEnumerator ViewLogoSplash(){
		// ハッシュ初期化
		Hashtable logoHash = new Hashtable();

		// logo隠す
		logoSet.SetActive(false);

		// 少し待つ
		yield return new WaitForSeconds(3.0f);
		
		
		// インフォメーションファイル取ってくる
		ShowStartInfo();
		
		
		// アテンションフェードアウト
		logoHash.Add("from", 1f);
		// Fades the attention panel from opaque to clear over two seconds; iTween calls
		// SplashAttention by name with each interpolated alpha.
		logoHash.Add("to", 0f);
		logoHash.Add("time", 2f);
		logoHash.Add("onupdate", "SplashAttention");
		logoHash.Add("easetype", iTween.EaseType.linear);
		iTween.ValueTo(gameObject, logoHash);
		
		// Matches the two-second tween, so the panel is deactivated only once it is fully
		// transparent.
		yield return new WaitForSeconds(2f);
		
		attentionSet.SetActive(false);
		
		// 次へ
		ViewTitle();
	}
	
	// ========================================================
	// タイトル画面
	// ========================================================
	private void ViewTitle(){
		// Analythis計測クリア通知用
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("Title");
		}
		// エンター起動
		startFlg = true;


		// iTweenで点滅してみましょう
		SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.TITLE,0.6f,true);

		Hashtable hash = new Hashtable();
		hash.Add("from", 1f);
		hash.Add("to", 0f);
		hash.Add("time", 1f);
		// Ping-pong moves the alpha from 1 to 0 and back, one second each way, for as long as this
		// object lives.
		hash.Add("looptype", iTween.LoopType.pingPong);
		hash.Add("onupdate", "BlinkStartImg");
		hash.Add("easetype", iTween.EaseType.linear);
		
		iTween.ValueTo(gameObject, hash);
	}
	
	// ========================================================
	// スプラッシュ画面
	// ========================================================
	private void SplashLogo(float value){
		logo.GetComponent<Image>().color = new Color(1f,1f,1f,value);
	}
	private void SplashLogoBg(float value){
		logoBg.GetComponent<Image>().color = new Color(1f,1f,1f,value);
	}
	
	private void SplashAttention(float value){
		// Both children are found again on every tween update. The background stays white and the
		// text black, and they share one alpha.
		GameObject u_bg = attentionSet.transform.Find("bg").gameObject;
		GameObject u_text = attentionSet.transform.Find("Text").gameObject;
		
		u_bg.GetComponent<Image>().color = new Color(1f,1f,1f,value);
		u_text.GetComponent<Text>().color = new Color(0f,0f,0f,value);
	}

	
	// ========================================================
	// その他表示
	// ========================================================
	private void BlinkStartImg(float value){
		startImg.color = new Color(1f,1f,1f,value);
	}


	// ========================================================
	// スタート
	// ========================================================
	public void PushStart(){
		// Needs an object named GameData that carries GameData. Saved data is loaded before the
		// Loading scene replaces this one.
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON,0.7f);
		
		// データを読み込んで（実験）
		GameObject.Find("GameData").GetComponent<GameData>().Load();
		
		// ゲーム開始
		SceneManager.LoadScene("Loading");
	}
	
	// ========================================================
	// お知らせ判定
	// ========================================================

	// バージョンチェック通信///////////////////////////
	private IEnumerator GetNetworkVersion(){
		// サーバーからバージョンを取って来ます
		WWW www = new WWW(Constant.ANDROID_VERSION_FILE);
		yield return www;
		
		// エラーの場合は処理を終了
		if(!string.IsNullOrEmpty(www.error)){
			yield break;
		}
		
		// 何も記述なければ終了
		if(www.text == null || www.text.Trim() == string.Empty){
			yield break;
		}
		
		// 違ったらリリース促す
		if(www.text.Trim () != Constant.ANDROID_GAME_VERSION) {
			// ウィンドウ出す
			GameObject.Instantiate(releaseVersionWindow);
		}
	}


	// ========================================================
	// 初回起動お知らせ判定
	// ========================================================
	// インフォメーション表示//////////////////////////
	private void ShowStartInfo(){
		titleNewInfoFile = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_title_info.txt";
		titleNewInfoUrlFile = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_title_url.txt";
		// The string form of StartCoroutine passes a single argument, so only the info file
		// address reaches the coroutine.
		StartCoroutine("GetInfoForNetwork",titleNewInfoFile);

	}
	
	// インフォメーション表示
	private IEnumerator GetInfoForNetwork(string newInfoFileUrl){
		
		// お知らせを取ってくる
		WWW www = new WWW(newInfoFileUrl);
		yield return www;
		
		// 判定
		bool downloadNewInfo = true;
		// まずはエラーじゃない事を確認
		if (!string.IsNullOrEmpty(www.error)){
			downloadNewInfo = false;
		}
		
		// 正常にダウンロード出来た場合のみ
		if(downloadNewInfo){
			// エラーじゃなければ、中身が空ではないかを判定
			if(www.text == null || www.text.Trim() == string.Empty){
				// An error or a blank response ends the check quietly, without opening a window.
				downloadNewInfo = false;
			} else {
				// お知らせを読みます
				string[] serverInfo = www.text.Split("\n"[0]);

				// これが前回見たお知らせと異なる場合に「新しいお知らせだよウィンドウ」を呼び出します
				// (前回見たお知らせは端末のPlayerPrefsに保存してあります)
				if(serverInfo[0] != PlayerPrefs.GetString(this.START_NEWINFO_SAVEFILE, string.Empty)){
					// 新しいお知らせを呼ぶ
					ShowStartNewInfo();
				}
				
			}
		}
	}
	
	
	// 新しいお知らせがありますよーウィンドウを呼び出し
	private void ShowStartNewInfo(){
		// TitleInfoWindow saves the new first line under the same key, so the next launch matches
		// it and skips the window. With nothing saved, the default empty string differs from any
		// non-empty first line, so the window opens on first launch. An empty first line matches
		// the default and never opens it.
		GameObject.Instantiate(InfoWindowPref);
	}
	
	
	// リストアウィンドウ
	public void OnClickRestore(){
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON,0.7f);
		GameObject.Instantiate(restoreWindowPref);
	}

	// リセットウィンドウ
	public void PushReset(){
		GameObject.Instantiate(resetWindowPref);
	}

	// リセットするよ
	public void ProcReset(){
		// Clears every PlayerPrefs key, including the announcement marker, so the next check opens
		// the announcement window again. TitleResetWindow reaches this method by SendMessage on
		// the object named Canvas, so this component must sit on that object.
		PlayerPrefs.DeleteAll();
		GameObject.Instantiate(resetEndMsgPref);
	}
	
	// デバッグドン
	public void PushDebug(){
		Application.LoadLevel("DebugScene");
	}
}
