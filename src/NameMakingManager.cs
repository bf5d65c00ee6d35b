/*
 * Name entry screen. On load it fades a white cover image out. The Next button validates the typed
 * name, stores it on the active girl in GameData and moves to GameMain 0.3 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



// ================================================ //
//		名前入力制御
// ================================================ //
public class NameMakingManager : MonoBehaviour
{
	public InputField nameIf;
	public GameObject nameErrorWindowPref;
	private string girlName;

	public Image filter;
	//=======================================================//
	// Use this for initialization
	//=======================================================//
	void Start ()
	{
		// Tweens a value from 1 to 0 over 1 s. iTween calls Filter with each value and then calls
		// DeleteFilter, which deactivates the cover so it no longer sits over the input.
		Hashtable hash = new Hashtable();
        hash.Add("from", 1f);
        hash.Add("to", 0f);
        hash.Add("time", 1f);
        hash.Add("onupdate", "Filter");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "DeleteFilter");
        hash.Add("easetype", iTween.EaseType.linear);
		iTween.ValueTo(gameObject, hash);
	}

	void DeleteFilter() {
		filter.gameObject.SetActive(false);
	}

	void Filter(float value) {
		filter.color = new Color( 1f, 1f, 1f, value);
	}
	//=======================================================//
	// Update is called once per frame
	//=======================================================//
	void Update ()
	{
	}
	
	
	
	//=======================================================//
	// 決定したら次へ
	//=======================================================//
	public void PushNext()
	{
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		girlName = nameIf.text; 
		// On failure isCheckName has already spawned the error popup, so nothing is stored and the
		// scene stays.
		if (!isCheckName(girlName))
				return;
		
		// Stores the untrimmed text, because the trimming in isCheckName only affects its own
		// check.
		GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().activeGirl.name = girlName;
		Invoke( "MoveNext", 0.3f );
	}


	//=======================================================//
	// 異常な値がないかチェック
	//=======================================================//
	private bool isCheckName(string inputName)
	{
		inputName = inputName.Trim();
		// Accepts 2 to 10 characters after trimming. For example, "  Al " becomes "Al" (2) and
		// passes, while "A" (1) or an empty field fails.
		if(inputName.Length > 1 && inputName.Length <= 10){
			return true;
		}else{
			//	エラーウィンドウ表示
			Instantiate(nameErrorWindowPref);
			return false;
		}
	}



	//=======================================================//
	// ゲームへ
	//=======================================================//
	private void MoveNext()
	{
		// Analytics is optional; without an instance the scene still loads.
		if (GoogleAnalytics.instance) 
		{
			GoogleAnalytics.instance.LogEvent( "NameMaking", girlName );
		}
		Application.LoadLevel("GameMain");
	}

}
