/*
 * Shows a toast that fades its background in over one second, waits half a second, fades it out
 * over 1.5 seconds and then destroys itself. iTween value tweens drive this and call back into
 * this component by method name. SetMessage only sets the text, and the text itself isn't faded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ToastMessage : MonoBehaviour {
	public Image toastBg;
	public Text toastMessage;
	// Use this for initialization
	void Start () {
		toastBg.color = new Color(1.0f,1.0f,1.0f,0);
		// Needs a scene object named ui_popup_place; the toast sits at local position (0, 80)
		// under it.
		transform.SetParent(GameObject.Find("ui_popup_place").transform,false);
		transform.localPosition = new Vector2(0, 80);

		Hashtable hash = new Hashtable();
		//移動させる値
		hash.Add("from", 0f);
		hash.Add("to", 1f);
		//移動させる時間
		hash.Add("time", 1f);
		//コールバック時に指定していた値()内を引数に渡して指定した関数()を呼ぶ
		hash.Add("onupdate", "ShowToastBg");
		//呼び出す関数を持つGameObjectを指定する
		hash.Add("oncompletetarget", gameObject);
		//指定した時間が経過した時に呼ぶ関数
		hash.Add("oncomplete", "HideToastBg");
		//モデルの移動時のスピード指定
		hash.Add("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, hash);
	}
	
	public void SetMessage(string message)
	{
		toastMessage.text = message;

	}

	/// <summary>
	/// Receives each tweened value as the background alpha.
	/// </summary>
	private void ShowToastBg (float value) {
		toastBg.color = new Color(1.0f,1.0f,1.0f,value);
	}

	private IEnumerator HideToastBg () {
		yield return new WaitForSeconds(0.5f);
		Hashtable hash = new Hashtable();
		//移動させる値
		hash.Add("from", 1f);
		hash.Add("to", 0f);
		//移動させる時間
		hash.Add("time", 1.5f);
		//コールバック時に指定していた値()内を引数に渡して指定した関数()を呼ぶ
		hash.Add("onupdate", "ShowToastBg");
		//呼び出す関数を持つGameObjectを指定する
		hash.Add("oncompletetarget", gameObject);
		//指定した時間が経過した時に呼ぶ関数
		hash.Add("oncomplete", "DestoryToast");
		//モデルの移動時のスピード指定
		hash.Add("easetype", iTween.EaseType.linear);
		iTween.ValueTo (gameObject, hash);

	}
	private void DestoryToast()
	{
		Destroy (this.gameObject);
	}

}
