/*
 * A single row in the pre-ending event list. SetEventParam makes it a real candidate, and
 * NotSelectList makes it the skip row. A tap forwards the matching choice to the "PreEvent"
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreEventProcess : MonoBehaviour {

	public Text preEventText;

	private EventData.Param eventParam;

	/// <summary>
	/// Defaults to false, so a row that never received SetEventParam acts as the skip row.
	/// </summary>
	private bool preEventFlg;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {

		this.transform.localScale = Vector3.one;
	
	}

	public void SetEventParam(EventData.Param param){

		eventParam = param;

		preEventFlg = true;

		preEventText.text = eventParam.event_name;
	
	}

	public void SelectEvent(){

		if (preEventFlg) {
			
			GameObject.Find("PreEvent").SendMessage("PreEventAlert", eventParam);
		} else {

			GameObject.Find("PreEvent").SendMessage("PreEventNoSelectAlert");
		}

	}

	public void NotSelectList(){
	
		preEventFlg = false;

		preEventText.text = "特殊エンディング用イベントを見ない";
	}
}
