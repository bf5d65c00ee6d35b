using UnityEngine;

// ================================================ //
//		バックキーで出るゲーム終了確認ウィンドウ
// ================================================ //
public class ExitWindow : MonoBehaviour
{
	void Awake ()
	{
		// Named at once, so GameManager's check stops a second window in the same frame too.
		gameObject.name = "ExitWindow";
		transform.SetParent( GameObject.Find("ui_popup_place").transform, false);
	}

	// 終了する
	public void SelectYes(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Application.Quit();
	}

	// 終了しない
	public void SelectNo(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
