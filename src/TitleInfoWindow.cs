/*
 * Shows the downloaded announcement on the title screen. Start runs a coroutine that fetches the
 * announcement text. It stores the first line in PlayerPrefs as the last-seen marker and shows the
 * remaining lines. A second fetch picks the close-button set and keeps a link for OnClickDownload.
 * A fetch error or a blank announcement closes the window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleInfoWindow : MonoBehaviour {

	// ボタン
	public GameObject closeButtonSet1;	// お知らせのみ
	/// <summary>
	/// This set is shown instead of set 1 only when the link file is non-blank, and downloadUrl is
	/// assigned at the same moment.
	/// </summary>
	public GameObject closeButtonSet2;
	public Text infoText;
		
	// チェック用
	private string START_NEWINFO_SAVEFILE="startnewinfo";
	private string titleNewInfoFile;
	private string titleNewInfoUrlFile;
	private string downloadUrl;
	private bool newInfoUrlFlg=false;



	// ========================================================
	// 初期化
	// ========================================================
	void Awake(){
		this.name = "TitleInfoWindow";
		// An object named TitleInfoPlace must exist in the scene; passing false keeps the prefab's
		// local layout.
		this.transform.SetParent( GameObject.Find("TitleInfoPlace").transform, false );
	}

	// Use this for initialization
	void Start () {
		// お知らせファイル取ってくる
		ShowStartInfo();
	}
	
	// ========================================================
	// お知らせ読み込み＋前回見たかとかチェック通信
	// ========================================================
	private void ShowStartInfo(){
		titleNewInfoFile = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_title_info.txt";
		titleNewInfoUrlFile = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_title_url.txt";
		
		StartCoroutine(GetInfoForNetwork(titleNewInfoFile,titleNewInfoUrlFile));
	}
	
	private IEnumerator GetInfoForNetwork(string newInfoFileUrl, string newInfoUrl){
		// お知らせ
		WWW www_news = new WWW(newInfoFileUrl);
		yield return www_news;
		
		// 判定　とりあえず今回はフラグ立てておく
		bool downloadNewInfo = true;
		string newInfo = string.Empty;
		// まずはエラーじゃない事を確認
		if (!string.IsNullOrEmpty(www_news.error)){
			downloadNewInfo = false;
			OnClickClose();
		}
		
		// 正常にダウンロード出来た場合のみ
		if(downloadNewInfo){
			// インフォメーション取得
			if(www_news.text != null && www_news.text.Trim() != string.Empty){	// かつ、中身が空ではない
				// Only the newline character splits lines. For the three lines id7, Hello and Bye,
				// it saves id7 and shows Hello and Bye, each followed by CR LF.
				string[] serverInfo = www_news.text.Split("\n"[0]);
				// On each launch, TitleManager compares this key with the server's first line, so
				// saving it here keeps the window from reopening until that line changes.
				PlayerPrefs.SetString(START_NEWINFO_SAVEFILE, serverInfo[0]);
				Debug.Log(serverInfo[0]);

				// 文章読み込み
				for(int i=1; i<serverInfo.Length; i++){
					newInfo += serverInfo[i] + "\r\n";
				}
				infoText.text = newInfo;
				
			} else {
				downloadNewInfo = false;
				OnClickClose();
			}
		}
		
		
		// お知らせURL
		WWW www_url = new WWW(newInfoUrl);
		yield return www_url;
		
		// 判定　とりあえず今回は成功だと信じる
		string linkUrl = www_url.text;
		
		// A failed or blank link fetch shows set 1 and leaves downloadUrl unassigned.
		if(!string.IsNullOrEmpty(www_url.error)){
			// サーバーから取れなかったから閉じるボタンのみ
			closeButtonSet1.SetActive(true);
		} else {
			// かつ、中身がなければ閉じるボタンのみ
			if(linkUrl.Trim() != string.Empty){
				closeButtonSet2.SetActive(true);
				downloadUrl = linkUrl;
			} else {
				closeButtonSet1.SetActive(true);
			}			
		}
	}



	// ========================================================
	// ダウンロードへGo！
	// ========================================================
	public void OnClickDownload(){
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		// Opens the link text exactly as fetched; it is stored without Trim.
		Application.OpenURL(downloadUrl);
	}
	// ========================================================
	// 終わる
	// ========================================================
	public void OnClickClose(){
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy(this.gameObject);

	}

	// ========================================================
	// 各種処理
	// ========================================================
	// Update is called once per frame
	void Update () {
	
	}
}
