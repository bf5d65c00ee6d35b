using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing one ending's picture, name and text from the EndingData asset, opened by
/// AlbumEndingSet. It places itself under "ui_popup_place" on creation.
/// </summary>
public class AlbumEndingDetail : MonoBehaviour {

	public EndingData endingData;
	public Image endingImg;
	public Text nameTxt;
	public Text endingTxt;

	void Awake () {
		name = Constant.GO_ALBUM_DETAIL_WINDOW;
		transform.SetParent (GameObject.Find ("ui_popup_place").transform, false);

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumEndingDetail");
		}
	}

	/// <summary>
	/// Called through SendMessage from AlbumEndingSet.
	/// </summary>
	public void SetEnding(int endingNo) {
		endingImg.sprite = Resources.Load<Sprite> (Constant.ALBUM_ENDING_FILE + endingNo.ToString("00"));
		foreach (EndingData.Param param in endingData.sheets[0].list) {
			if (param.EndingNo == endingNo) {
				nameTxt.text = param.end_message;
				// The text is the ending's parts joined by ','; the daughter is shown as 「娘」 here.
				endingTxt.text = param.message.Replace (",", "\r\n").Replace ("[娘]", "娘");
				break;
			}
		}
	}

	public void CloseEndingDetail() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
