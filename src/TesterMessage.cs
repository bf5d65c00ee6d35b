/*
 * Tester notice popup placed at the origin of ui_popup_place. Pressing OK calls EndGirlData(99) on
 * GameData and then loads the NameMaking scene.
 */
using UnityEngine;
using UnityEngine.UI;



// ================================================ //
//		テスター向けメッセージ表示
// ================================================ //
public class TesterMessage : MonoBehaviour
{
	//=======================================================//
	// Use this for initialization
	//=======================================================//
	void Awake ()
	{
		transform.SetParent( GameObject.Find("ui_popup_place").transform, false);
		transform.localPosition = Vector2.zero;
	}
	
	public void SelectOK(){
		GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().EndGirlData( 99 );

		Application.LoadLevel("NameMaking");
	}
}
