/*
 * Debug start screen that builds a new game from values typed into input fields. Awake creates a
 * GameData object from the prefab when none exists and caches the SoundManager. StartGame resets
 * GameData with New and copies the parsed fields onto it and its active girl. It can also unlock
 * one stage step, then clears the reform and costume flags. SetVoiceData then loads each
 * downloaded voice clip in turn before loading the GameMain scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class DebugManager : MonoBehaviour {
	// ゲームデータのプレハブ（ゲーム開始時はあるが、タイトルからは来ないので作る
	public GameObject gameData;
	// サウンドマネージャーのオブジェクト
	private SoundManager sound;
	/// <summary>
	/// Debugのインプットフィールド
	/// </summary>
	public InputField ifYear;
	public InputField ifMonth;
	public InputField ifWeek;
	public InputField ifBirthYear;
	public InputField ifBirthMonth;
	public InputField ifName;
	public InputField ifAge;
	public InputField ifHeight;
	public InputField ifWeight;
	public InputField ifBust;
	public InputField ifWaist;
	public InputField ifHip;
	public InputField ifRenown;
	public InputField ifStr;
	public InputField ifInt;
	public InputField ifDex;
	public InputField ifApeal;
	public InputField ifMoral;
	public InputField ifFatigue;
	public InputField ifMoney;
	public InputField ifStage;
	public InputField ifStep;
	public InputField ifCrystal;
	public InputField ifSpeEnd;		//スペシャルエンディング指定
	
	// Use this for initialization
	public void Awake () {
		
		// ゲームデータがなければ（タイトル経由でない）生成
		if( GameObject.FindGameObjectWithTag( "GameData" ) == null ){
			Instantiate( gameData );	// ゲームデータ作成
		}
		// サウンドマネージャのオブジェクト参照
		sound = GameObject.FindGameObjectWithTag( "SoundManager" ).GetComponent< SoundManager >();
	}
	
	/// <summary>
	/// ゲーム開始ボタンを押した時の処理
	/// </summary>
	public void StartGame(){
		// The local variable hides the prefab field of the same name, so this is the live object
		// found by tag.
		GameData gameData = GameObject.FindGameObjectWithTag( "GameData" ).GetComponent< GameData >();
		gameData.New();
		// int.Parse and float.Parse throw on empty or non-numeric text, which stops StartGame
		// before any later field is set and before the scene loads.
		gameData.year = int.Parse( ifYear.text );
		gameData.month = int.Parse( ifMonth.text );
		gameData.week = int.Parse( ifWeek.text );
		
		gameData.activeGirl.birthYear = int.Parse( ifBirthYear.text );
		gameData.activeGirl.birthMonth = int.Parse( ifBirthMonth.text );
		gameData.activeGirl.name = ifName.text;
		gameData.activeGirl.age = int.Parse( ifAge.text );
		gameData.activeGirl.height = float.Parse( ifHeight.text );
		gameData.activeGirl.weight = float.Parse( ifWeight.text );
		gameData.activeGirl.bust = float.Parse( ifBust.text );
		gameData.activeGirl.waist = float.Parse( ifWaist.text );
		gameData.activeGirl.hip = float.Parse( ifHip.text );
		gameData.activeGirl.renown = int.Parse( ifRenown.text );
		gameData.activeGirl.strength = int.Parse( ifStr.text );
		gameData.activeGirl.intelligence = int.Parse( ifInt.text );
		gameData.activeGirl.dextality = int.Parse( ifDex.text );
		gameData.activeGirl.appeal = int.Parse( ifApeal.text );
		gameData.activeGirl.moral = int.Parse( ifMoral.text );
		gameData.activeGirl.fatigue = int.Parse( ifFatigue.text );
		
		gameData.money = int.Parse( ifMoney.text );

		//冒険チュートリアルフラグ
		gameData.saveData.tutoFlg_adv = false;

		// 初プレイフラグ
		gameData.saveData.firstFlg = false;
		
		//ステージ立ち絵解放
		int _stage = int.Parse( ifStage.text );
		int _step = int.Parse( ifStep.text );
		
		int _proc = 0;
		
		// Both values must be nonzero. A stage outside 1–3 leaves _proc at 0, so step becomes 0.
		// The step indexes unlockStageData at step − 1, so it must lie in 1..STAGE_TYPE.
		if( _step != 0 && _stage != 0 ){
			switch(_stage){
			case 1:		//ステージ１
				gameData.activeGirl.stage_1 = _step;
				_proc = _step;
				gameData.unlockStageData[ 0, ( _step - 1 ) ] = true;	//アンロック
				break;
			case 2:
				gameData.activeGirl.stage_2 = _step; // ステップで進行度取得
				// Overall progress adds five steps for each earlier stage: stage 2 step 3 gives 5
				// + 3 = 8, and stage 3 step 2 gives 10 + 2 = 12.
				_proc = 5 + _step;
				gameData.unlockStageData[ 1, ( _step - 1 ) ] = true;	// ステージ２をアンロック
				break;
			case 3:
				gameData.activeGirl.stage_3 = _step; // ステップで進行度取得
				_proc = 10 + _step;
				gameData.unlockStageData[ 2, ( _step - 1 ) ] = true;	//アンロック
				break;
			}
			
			gameData.activeGirl.step = _proc;	// 指定ステップまで進めた
		}
		

		//スペシャルエンディング指定
		gameData.activeGirl.specialEnding = int.Parse(ifSpeEnd.text);
		
		//着せ替え・リフォーム受け継ぐが一週目
		gameData.reformAry = new bool[6];
		gameData.costumeAry = new bool[6];
		
		//SE読み込んで、終わったらシーンを飛ばす
		StartCoroutine("SetVoiceData");
		
	}
	private IEnumerator SetVoiceData(){
		
		// ボイスの要素数に合わせて配列の数も用意
		sound.Voice = new AudioClip[ System.Enum.GetNames( typeof( SoundManager.ENUM_VOICE ) ).Length ];
		
		for( int count = 0; count < sound.Voice.Length; count++ ){
			// Yielding on each nested coroutine loads the clips one at a time; the scene loads
			// only after the last one finishes.
			yield return StartCoroutine("SetVoiceDataProc",count);
		}
		
		Application.LoadLevel("GameMain");
	}	
	private IEnumerator SetVoiceDataProc( int procNo ){

		string url = "file://" + Application.persistentDataPath + "/download/";
		
		// When a voice file is missing, its slot stays null instead of failing.
		if( System.IO.File.Exists( Application.persistentDataPath + "/download/" + Constant.CHARACTOR_VOICE_NAME[procNo] ) ){
			
			WWW www = new WWW( url + Constant.CHARACTOR_VOICE_NAME[procNo] );
			
			while( !www.isDone ){
				yield return null;
			}
			sound.Voice[procNo] = www.GetAudioClip( false );
		}
	}	
	
}
