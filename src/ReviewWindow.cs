/*
 * Asks for a store review. Review sets the review flag, saves system data, hides the main screen's
 * review button and opens the review URL. Later closes without saving anything, so the request can
 * appear again.
 */
using UnityEngine;

// ================================================ //
//		レビューのお願いウィンドウ
// ================================================ //
public class ReviewWindow : MonoBehaviour
{
	void Awake ()
	{
		gameObject.name = "ReviewWindow";
		// The window is placed under ui_popup_place and keeps its local layout rather than its
		// world position.
		transform.SetParent( GameObject.Find("ui_popup_place").transform, false);
	}

	// レビューする：もうお願いしない
	public void SelectReview(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		GameData gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
		gameData.systemData.SetReviewFlg(true);
		gameData.SaveSystem();
		// The main screen's review button is shown only until the flag is set.
		GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().reviewBtnSet.SetActive(false);
		Application.OpenURL(Constant.REVIEW_URL_ANDROID);
		Destroy (gameObject);
	}

	// あとで：フラグはそのまま
	public void SelectLater(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
