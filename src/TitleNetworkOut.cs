/*
 * Offline popup that attaches under ui_popup_place; on close it turns clothesFlg off and has the
 * FileDownLoad object move to the next scene without loading voices.
 */
using UnityEngine;

public class TitleNetworkOut : MonoBehaviour {
	private GameObject game;
	private GameData gameData;
	void Awake () {
		gameObject.transform.SetParent(GameObject.Find("ui_popup_place").transform,false);	
	}
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameData");
		gameData = game.GetComponent< GameData >();
	}
	
	public void CloseWindow(){
		gameData.clothesFlg = false;
		GameObject.Find( "FileDownLoad" ).GetComponent< FileDownLoader >().NextScene();
	}
}
