/*
 * Notice popup attached under the Canvas. One button opens the address in
 * Constant.REVIEW_URL_ANDROID, and the other closes the popup; each plays a click first.
 */
using UnityEngine;
using UnityEngine.UI;


// ================================================ //
//		クローズドβテスト・リリース版の判定告知ウィンドウ
// ================================================ //
public class RelaseVersionWindow : MonoBehaviour
{
	void Start ()
	{	
		transform.SetParent( GameObject.Find("Canvas").transform, false);
	}

	public void GotoVersionUp(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Application.OpenURL(Constant.REVIEW_URL_ANDROID);
	}

	public void CloseWindow(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
