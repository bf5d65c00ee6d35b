using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing one stage's picture, opened by AlbumStageSet. It places itself under
/// "ui_popup_place" on creation.
/// </summary>
public class AlbumStageDetail : MonoBehaviour {

	public Image charaImg;

	void Awake () {
		name = Constant.GO_ALBUM_DETAIL_WINDOW;
		transform.SetParent (GameObject.Find ("ui_popup_place").transform, false);

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumStageDetail");
		}
	}

	/// <summary>
	/// Called through SendMessage from AlbumStageSet with the step (0, then 1 to 15).
	/// </summary>
	public void SetChara(int stepNo) {
		charaImg.sprite = Resources.Load<Sprite> (Constant.ALBUM_FILE_HISTORY_CHARA + stepNo.ToString("00"));
	}

	public void CloseStageDetail() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
