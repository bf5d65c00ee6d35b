/*
 * Syncs downloadable files from a server into persistentDataPath, then loads voice clips and moves
 * to the next scene. Start initialises Tapjoy, parents the object under ui_popup_place, and then
 * shows the offline popup or starts ServerCheck and a looping loading animation. ServerCheck reads
 * a base URL and probes it, then GetDownLoadFileInfo parses a "name,hash" list. CheckDownLoadFile
 * downloads missing or mismatched files through WriteFileData, counts each verified file in
 * procCounter, and then unzips download.zip. Update drives the gauge and, once every file is
 * counted and the gauge is full, starts SetVoiceData, which stores the download flag and calls
 * NextScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.IO;

public class FileDownLoader : MonoBehaviour {
	//=========================================================================================================================
	private GameObject game;
	private GameData gameData;
	private SoundManager sound;
	
	//サーバーからとってくる情報
	//ファイル名
	private string[] fileName;
	//ファイルチェック用のハッシュ値
	private string[] fileCheck;
	//カウンター用の配列
	private int[] checkCounter;
	//処理数カウンター
	private int procCounter;
	/// <summary>
	/// This flag is set only after the file list is parsed, so Update never reads fileName while it
	/// is still null.
	/// </summary>
	private bool updateFlg;
	
	
	//ダウンロード中のイメージ
	public GameObject gear;
	public Image nowLoading;
	public GameObject fade;
	public Image fill;
	//----------------------------------------------------------
	//ネットワークにつながっていないときのエラーオブジェクト
	public GameObject networkOutSet;
	//ファイルをダウンロードできないときのあらーと表示
	public GameObject errorAlert;
	//ダウンロード用のサーバーと繋がらないときのあらーと表示
	public GameObject serverOut;
	
	
	
	//===========================================================================
	/// <summary>
	/// サーバーから取得した情報を整理するための一時的代入場所
	/// </summary>
	private string[] downloadInfo;
	/// <summary>
	/// ダウンロード先
	/// </summary>
	private string downloadPath;
	/// <summary>
	/// ダウンロード状態
	/// </summary>
	private bool downloadFlg;
	/// <summary>
	/// Holds the progress last reported by any WriteFileData in flight; Update shows it while
	/// downloadFlg is set, and it is forced to 1 after unzipping.
	/// </summary>
	private float downloadProgress;
	
	//===========================================================================
	void Awake () {
		// Objects tagged GameData and SoundManager must already exist, or these lookups throw
		// NullReferenceException.
		game = GameObject.FindGameObjectWithTag("GameData");
		gameData = game.GetComponent< GameData >();
		sound = GameObject.FindGameObjectWithTag("SoundManager").GetComponent< SoundManager >();
	}
	
	// Use this for initialization
	void Start () {
		
		gameObject.name = "FileDownLoad";
		
		//起動したらすぐ、タップジョイの初期化
		GameObject.FindGameObjectWithTag("AdManager").GetComponent< TapjoyManager >().InitTapjoy();
		
		//親を設定してあげる
		gameObject.transform.SetParent(GameObject.Find("ui_popup_place").transform,false);	

		// ネットワークにつながっていなかったら
		if( Application.internetReachability == NetworkReachability.NotReachable ){
			// ネットワークにつながっていないから、みたいなオブジェクト
			Instantiate( networkOutSet );
		}else{
			//アップロードしているサーバーの情報を確認
			StartCoroutine("ServerCheck");
			
			//ローディングアニメ
			StartCoroutine("LoadingAction");
		}
	}
	
	
	private IEnumerator ServerCheck(){
		// The first response is a plain-text base URL; every later request is that text plus a
		// constant suffix.
		WWW www_download_file = new WWW( Constant.DOWNLOAD_SERVER );
		
		yield return www_download_file;
		
		// 通信切断エラー
		if( !string.IsNullOrEmpty( www_download_file.error ) ){
			Instantiate( serverOut );
			yield break;
		}
		
		// サーバ内情報
		if( www_download_file.text == null || www_download_file.text.Trim() == string.Empty ){
			Instantiate( serverOut );
			yield break;
		}
		// Trimming removes surrounding whitespace and line breaks so the concatenated URLs stay
		// valid.
		downloadPath = www_download_file.text.Trim();
		
		// This request is only a probe: only its error is checked and its body is ignored.
		WWW www = new WWW( downloadPath + Constant.SERVER_CHECK );
		yield return www;
		// 通信切断エラー
		if( !string.IsNullOrEmpty( www.error ) ){
			Instantiate( serverOut );
			yield break;
		}
		//アップロードしているサーバーにあるファイルの情報を取得
		StartCoroutine("GetDownLoadFileInfo");
	}
		

	
	/// <summary>
	/// 各種ファイルやテキストの情報を取得
	/// </summary>
	/// <returns>The down load file info.</returns>
	private IEnumerator GetDownLoadFileInfo(){
		//相対パスで長くしてたりすると取得できないことがある。
		WWW www_download_file = new WWW( downloadPath + Constant.DOWNLOAD_INFO_FILE_ZIP );
		
		yield return www_download_file;
		
		// 通信切断エラー
		if( !string.IsNullOrEmpty( www_download_file.error ) ){
			Instantiate( serverOut );
		}else if( www_download_file.text == null || www_download_file.text.Trim() == string.Empty ){
			// サーバ内情報
			Instantiate( serverOut );
		}else{
			
			//取得したサーバー情報を整理
			string txt = www_download_file.text;
			// One line per file, each "name,hash"; empty lines and CR of CRLF endings are dropped, a
			// line with no comma makes fields[1] throw.
			string[] lines = txt.Split( new char[]{ '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries );
			
			// The four arrays are index-parallel: slot n of each describes line n of the list.
			fileName = new string[ lines.Length ];
			fileCheck = new string[ lines.Length ];
			checkCounter = new int[ lines.Length ];
			downloadInfo = new string[ lines.Length ];
			
			for( int count = 0; count < lines.Length; count++ ){
				string[] fields = lines[count].Split(',');
				
				// 保存先フォルダの外を指すファイル名はサーバ情報の異常として扱う
				if( !IsInDataFolder( fields[0] ) ){
					Instantiate( serverOut );
					yield break;
				}
				
				fileName[count] = fields[0];
				fileCheck[count] = fields[1];
			}
			
			
			updateFlg = true;
			StartCoroutine("CheckDownLoadFile");
			
		}
	}
	
	/// <summary>
	/// ダウンロードファイルをチェックする。存在しなければ書き込み、ハッシュ値が合わなければ上書き
	/// </summary>
	/// <returns>The down load file.</returns>
	private IEnumerator CheckDownLoadFile(){
		for( int count = 0; count < fileName.Length; count++ ){
			
			string path = Application.persistentDataPath + "/" + fileName[count];
			
			if( !File.Exists( path ) ){
				// ファイルなし
				if( count %10 == 0 ){
					yield return StartCoroutine( "WriteFileData", count );
				}else{
					StartCoroutine( "WriteFileData", count );
				}
				
			}else{
				// ファイルあり
				if( !CheckFile( path, count ) ){
					// ハッシュ値の確認
					if( count % 10 == 0 ){
						yield return StartCoroutine( "WriteFileData", count );
					}else{
						StartCoroutine( "WriteFileData", count );
					}
				}else{
					// ファイルはすでにあったので、次に行く
					yield return new WaitForSeconds( 0.001f );
					// A file that already matches its hash counts toward procCounter at once; the
					// short wait still yields once per file.
					procCounter++;
				}
			}
			
		}
		
		// Unzips once every file is written and verified, unawaited writes and retries included.
		while( procCounter < fileName.Length ){
			yield return null;
		}
		string zipfilePath = Application.persistentDataPath + "/download.zip";
		string exportLocation = Application.persistentDataPath;
		ZipUtil.Unzip(zipfilePath, exportLocation);
		
		// Setting progress to 1 lets the gauge fill even though downloadFlg is still true. With no
		// downloads the gauge instead grows 0.01 per frame, filling in about 100 frames.
		downloadProgress = 1;
	}
	
	/// <summary>
	/// ファイルの書き込みを行う
	/// </summary>
	/// <returns>The file data.</returns>
	/// <param name="procNo">Proc no.</param>
	private IEnumerator WriteFileData( int procNo ){
		
		// Nothing here clears downloadFlg, so once any download starts, the gauge follows
		// downloadProgress for the rest of the run.
		downloadFlg = true;
		
		WWW www = new WWW( downloadPath + fileName[procNo] );
		
		while (!www.isDone){
			//ゲージ進める処理
			downloadProgress = www.progress;
			yield return null;
		}
		
		string path = Application.persistentDataPath + "/" + fileName[procNo];
		File.WriteAllBytes( path, www.bytes );
		
		if( !CheckFile( path,procNo ) ){
			// ハッシュ値の確認
			checkCounter[procNo]++;
			if( checkCounter[procNo] == 3 ){
				// 書き込みを複数回行ってもできなかったらエラー
				if( !GameObject.Find("DownLoadError")){
					Instantiate( errorAlert );
				}
				yield break;
			}else{
				StartCoroutine( "WriteFileData", procNo );
			}
		}else{
			procCounter++;
		}
	}
	
	/// <summary>
	/// ファイル名をデータ保存先に付けたパスが保存先フォルダの中に収まるか
	/// </summary>
	private bool IsInDataFolder( string name ){
		try{
			// Ending the base with a separator stops a sibling folder that shares the prefix from
			// passing, e.g. a base of ".../data" would otherwise accept ".../database/x".
			string basePath = Path.GetFullPath( Application.persistentDataPath );
			if( !basePath.EndsWith( Path.DirectorySeparatorChar.ToString() ) ){
				basePath += Path.DirectorySeparatorChar;
			}
			// GetFullPath resolves ".." segments, so "../x" ends up outside the base and fails.
			// Invalid path text throws and is caught below as false.
			string fullPath = Path.GetFullPath( Application.persistentDataPath + "/" + name );
			return fullPath.StartsWith( basePath, StringComparison.Ordinal );
		}catch( Exception ){
			return false;
		}
	}
	
	private bool CheckFile( string file, int procNo ){
		bool hashMatches;
		
		System.Security.Cryptography.MD5CryptoServiceProvider md5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();
		FileStream fs = new FileStream( file, FileMode.Open, FileAccess.Read );
		byte[] data = md5CSP.ComputeHash(fs);
		// BitConverter gives "AB-CD-…"; removing the dashes leaves 32 uppercase hex characters.
		// string.Equals compares case-sensitively, so the server list must use uppercase hex.
		string hashvalue = BitConverter.ToString(data).Replace("-", string.Empty);
		
		downloadInfo[procNo] = fileName[procNo] + "," + hashvalue;
		
		if( hashvalue.Equals(fileCheck[procNo]) ){
			hashMatches = true;
		}else{
			hashMatches = false;
		}
		
		fs.Close();
		
		return hashMatches;
	}
	// Update is called once per frame
	void Update () {
		if( updateFlg ){
			
			if( downloadFlg ){
				// ダウンロード中の処理
				fill.fillAmount = downloadProgress;
			}else{
				// 通常ローディング
				fill.fillAmount += 0.01f;
			}
			
			gear.transform.Rotate(0,0,-3);
			
			
			// Both conditions must hold: every file verified and the gauge full. updateFlg is
			// cleared first so SetVoiceData starts only once.
			if( procCounter == fileName.Length && fill.fillAmount >= 1.0f ){
				
				updateFlg = false;
				StartCoroutine( "SetVoiceData" );
				
			}
		}
	}
	
	/// <summary>
	/// ローディング画像のアニメ
	/// </summary>
	/// <returns>The action.</returns>
	private IEnumerator LoadingAction(){
		
		// Slides the fade image to local x 200 over 2 s, then fades nowLoading from opaque to
		// clear over 1 s.
		Hashtable hash = new Hashtable();
		hash.Add("x",200f);
		hash.Add("time",2f);
		hash.Add("islocal",true);
		hash.Add("easetype",iTween.EaseType.linear);
		iTween.MoveTo( fade, hash );
		
		yield return new WaitForSeconds(2f);
		
		Hashtable hashNow = new Hashtable();
		hashNow.Add("from",1f);
		hashNow.Add("to",0f);
		hashNow.Add("time",1f);
		hashNow.Add("looptype",iTween.LoopType.none);
		hashNow.Add("onupdate","BlinkStartImg");
		hashNow.Add("easetype",iTween.EaseType.linear);
		iTween.ValueTo(gameObject,hashNow);
		
		yield return new WaitForSeconds(2f);
		// 次回の用にリセット
		fade.transform.localPosition = new Vector3( -10, 0, 0 );
		fade.GetComponent< Image >().color = Color.white;
		nowLoading.color = Color.white;
		
		// Resets the images and starts a fresh copy, so the animation repeats until the object is
		// destroyed.
		StartCoroutine( "LoadingAction" );
	}
	
//-----------------------------------------------------------------------------------------
	/// <summary>
	/// 指定以下にファイルがなかったときこのメソッドでボイス系だけセットしてやり過ごす　
	/// </summary>
	public void SetVoice(){
		StartCoroutine( "SetVoiceData" );
	}
	
	/// <summary>
	/// サウンドデータにサウンドファイルを取り込んで、終わったらシーンを飛ばす
	/// </summary>
	/// <returns>The sound data.</returns>
	private IEnumerator SetVoiceData(){
		
		// ボイスの要素数に合わせて配列の数も用意
		sound.Voice = new AudioClip[ System.Enum.GetNames( typeof( SoundManager.ENUM_VOICE ) ).Length ];
		
		for( int count = 0; count < sound.Voice.Length; count++ ){
			yield return StartCoroutine("SetVoiceDataProc",count);
		}
		
		//全部のファイルが落ちてきていて、ボイスデータがセットされたということは
		//ファイルは問題ないということ
		PlayerPrefs.SetInt( "DownLoad" , 1 );
		
		NextScene();
	}
	/// <summary>
	/// サウンドデータのボイスセット先に、持ってきたデータを設定していく
	/// </summary>
	/// <returns>The sound data proc.</returns>
	/// <param name="procNo">Proc no.</param>
	private IEnumerator SetVoiceDataProc( int procNo ){
		
		string url = "file://" + Application.persistentDataPath + "/download/";
		
		if( System.IO.File.Exists( Application.persistentDataPath + "/download/" + Constant.CHARACTOR_VOICE_NAME[procNo] ) ){
			
			WWW www = new WWW( url + Constant.CHARACTOR_VOICE_NAME[procNo] );
			
			while( !www.isDone ){
				yield return null;
			}
			sound.Voice[procNo] = www.GetAudioClip( false );
		}
	}	
	
	/// <summary>
	/// ロード中画像を点滅させる
	/// </summary>
	/// <param name="value">Value.</param>
	private void BlinkStartImg(float value) {
		nowLoading.color = new Color( 1, 1, 1, value );
	}
	
	
	
	//Scene移行
	/// <summary>
	/// ボイスの取り込みが終わったら
	/// タイトルでゲーム続ける否か選択させる
	/// </summary>
	public void NextScene(){
		//初プレイならオープニングへ
		if( GameObject.Find("GameData").GetComponent<GameData>().saveData.firstFlg ){
			UnityEngine.SceneManagement.SceneManager.LoadScene("Opening");
		}else{
			UnityEngine.SceneManagement.SceneManager.LoadScene( "GameMain" );
		}
		
	}
}
