/*
 * Error popup that names itself DownLoadError so FileDownLoader can find it by name, attaches
 * under ui_popup_place, and quits the application from ExitApplication.
 */
using UnityEngine;

public class DownLoadError : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		gameObject.name = "DownLoadError";
		gameObject.transform.SetParent( GameObject.Find( "ui_popup_place" ).transform,false );
	}
	
	public void ExitApplication(){
		Application.Quit();
	}
}
