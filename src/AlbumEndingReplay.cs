using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replays a past daughter's ending from the history album: the ending picture, its text typed
/// by AlbumEndingReplayTypeWriter, and at the end the ending's name.
/// </summary>
public class AlbumEndingReplay : MonoBehaviour {

	public EndingData endingData;
	public Image endingImg;
	public AlbumEndingReplayTypeWriter typeWriter;	// messageBox
	public GameObject endingNameSet;				// 結末の表示（最後に出す）
	public Text endingNameText;

	private EndingData.Param endingParam;

	void Awake () {
		// AlbumEndingReplayTypeWriter finds this window by this name.
		name = Constant.GO_ALBUM_ENDING_WINDOW;
		transform.SetParent (GameObject.Find ("ui_popup_place").transform, false);
		endingNameSet.SetActive (false);

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumEndingReplay");
		}
	}

	/// <summary>
	/// Called by AlbumHistorySet right after the window is made.
	/// </summary>
	public void ReplayEnding(int endingNo, string charaName) {
		foreach (EndingData.Param param in endingData.sheets[0].list) {
			if (param.EndingNo == endingNo) {
				endingParam = param;
				break;
			}
		}
		// A daughter with no ending (0 while she is raised, 99 when reset, as AlbumHistorySet reads it)
		// has nothing to replay.
		if (endingParam == null || endingNo == 0) {
			Destroy (gameObject);
			return;
		}

		endingImg.sprite = Resources.Load<Sprite> (Constant.ALBUM_ENDING_FILE + endingNo.ToString("00"));

		// 文章は「,」で区切ったパート。[娘]を娘の名前に変更
		string[] messages = endingParam.message.Split (',');
		for (int i = 0; i < messages.Length; i++) {
			messages [i] = messages [i].Replace ("[娘]", charaName);
		}
		typeWriter.initMessage (messages);
		typeWriter.StartMessage ();
	}

	// 最後のパートを読み終えたら結末を出す
	public void ShowEndingName() {
		endingNameText.text = endingParam.end_message;
		endingNameSet.SetActive (true);
	}

	public void CloseEndingReplay() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
