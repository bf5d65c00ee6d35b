/*
 * Confirmation window for the typed name. On start it attaches itself under the Canvas and copies
 * the text of the object named nameInputField into its label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NameWindowManager : MonoBehaviour
{
	NameMakingManager nameMaking;
	private string girlName = string.Empty;
	public Text nametxt;

	// Use this for initialization
	void Start ()
	{
		gameObject.name = "NameWindow";
		transform.SetParent( GameObject.Find("Canvas").transform, false);
		nameMaking = GameObject.Find("Canvas").GetComponent<NameMakingManager>();
		girlName = GameObject.Find("nameInputField").GetComponent<InputField>().text;
		nametxt.text = girlName;
	}

	//================================================
	//   文字列入力完了のボタンを押す
	//================================================
	public void PushNameWindowSubmit(){
		// Submits the name captured in Start, so edits made to the field afterwards are not used,
		// and no length check is applied here.
		GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().activeGirl.name = girlName;
		Application.LoadLevel("GameMain");
	}
	//================================================
	//   文字列入力のキャンセルボタンを押す
	//================================================
	public void PushNameWindowCancel(){
		Destroy( gameObject );
	}
}
