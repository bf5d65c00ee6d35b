/*
 * Error popup for the name check: on start it renames itself and attaches under the Canvas,
 * keeping its layout; Yes plays a click and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;


// ================================================ //
//		名前・日付重複時のウィンドウ制御
// ================================================ //
public class NameErrorWindow : MonoBehaviour
{
	void Start ()
	{	
		gameObject.name = "NameErrorWindow";
		transform.SetParent( GameObject.Find("Canvas").transform, false);
	}

	public void SelectYes(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}

}
