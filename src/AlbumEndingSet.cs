/*
 * Builds the ending album one page at a time. Start draws page 0 and shows the percentage of
 * unlocked endings, and the prev/next handlers move page and rebuild. MakeEndingPage clears the
 * button base and spawns one or five cards. A card shows its art and is clickable only when its
 * unlockEndingData flag is true; otherwise it shows the card back with its Button disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumEndingSet : MonoBehaviour {
	private GameObject game;
	private GameData gameData;
	private int page;

	public GameObject albEndingButon;  // 本体ボタン。
	public GameObject btnPrev;         // 戻るボタン。
	public GameObject btnNext;         // 進むボタン。
	public GameObject endingDetailWindow; 
	public Sprite cardBackSprite;
	public Text lblComp;

	/// <summary>
	/// Local positions for a one-card page, and for the five slots of a five-card page: centre,
	/// left upper, left lower, right upper, right lower.
	/// </summary>
	Vector2 POSITION_BUTTON_ONE = new Vector2(0.0f, 50.0f);
	Vector2[] POSITION_BUTTON_FIVE = new Vector2[] {
		new Vector2(0.0f, 50.0f),
		new Vector2(-145.0f, 125.0f),
		new Vector2(-145.0f, -40.0f),
		new Vector2(145.0f,  125.0f),
		new Vector2(145.0f, -40.0f)
	};
	Vector2 SCALE_BASE = new Vector2(1.0f, 1.0f);

	void Awake() {
		game = GameObject.FindGameObjectWithTag ("GameData");
		gameData = game.GetComponent<GameData> ();
		transform.SetParent (GameObject.Find ("SetBase").transform, false);

		lblComp.text = "0";
		page = 0;
	}

	// Use this for initialization
	void Start () {
		// ---- [ アルバムを作る ] ---- //
		MakeEndingPage();

		int unlockNum = 0;
		for (int i = 0; i < gameData.unlockEndingData.Length; i++) {
			if (gameData.unlockEndingData[i]) {
				unlockNum++;
			}
		}
		// Rounds up, so if 3 of 24 flags are true, 12.5 becomes 13.
		lblComp.text = Mathf.CeilToInt ( (float)unlockNum / gameData.unlockEndingData.Length * 100).ToString ();
	}

	public void SelectPrevButton() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		// page stays within 0..Constant.ALB_MAX_ENDING_PAGE because MakeEndingPage hides btnPrev
		// on page 0 and btnNext on the last page, so neither handler is reachable past an end.
		page -= 1;
		MakeEndingPage ();
	}
	public void SelectNextButton() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		page += 1;
		MakeEndingPage ();
	}

	// ---- [ エンディングの一覧を作る ] ---- //

	void MakeEndingPage() {
		// 既存ボタンを掃除。
		foreach (Transform child in GameObject.Find("endingBtnBase").transform) {
			Destroy(child.gameObject);
		}

		// ---- [ 前ページ/次ページのボタンを設定 ] ---- //
		if (page == 0) {
			btnPrev.SetActive (false);
		} else {
			btnPrev.SetActive (true);
		}

		if (page == Constant.ALB_MAX_ENDING_PAGE) {
			btnNext.SetActive (false);
		} else {
			btnNext.SetActive (true);
		}

		// ---- [ ボタンを作る ] ---- //
		// ベース画像の増減だけする。
		if (page == 0 || page == 4 || page == 5 || page == 7) {
			GameObject btnRet = Instantiate(albEndingButon, GameObject.Find ("endingBtnBase").transform, false);
			btnRet.transform.localPosition = POSITION_BUTTON_ONE;
			int wkTarget = 0;
			switch (page) {
			case 0:
				wkTarget = 0;
				break;
			case 4:
				wkTarget = 16;
				break;
			case 5:
				wkTarget = 17;
				break;
			case 7:
				wkTarget = 23;
				break;
			}
			btnRet.name = "btnEnding_" + wkTarget;
			if (gameData.unlockEndingData [wkTarget]) {
				// The ending number is zero-padded to two digits in the resource path, e.g. 9
				// becomes "09".
				btnRet.GetComponent<Image> ().sprite = Resources.Load<Sprite> (Constant.ALBUM_ENDING_FILE + wkTarget.ToString("00"));
				btnRet.GetComponent<Button> ().enabled = true;
			} else {
				btnRet.GetComponent<Image> ().sprite = cardBackSprite;
				btnRet.GetComponent<Button> ().enabled = false;
			}
		} else {
			for (int i = 0; i < 5; i++) {
				GameObject btnRet = Instantiate(albEndingButon, GameObject.Find ("endingBtnBase").transform, false);
				btnRet.transform.localPosition = POSITION_BUTTON_FIVE [i];
				int wkTarget = 0;
				// Page 6 covers endings 18 to 22; other five-card pages map slot i to
				// (page-1)*5+i+1, so page 1 gives 1-5 and page 2 slot 3 gives 9.
				if (page == 6) {
					wkTarget = 18 + i;
				} else {
					wkTarget = (page-1) * 5 + (i+1);
				}
				btnRet.name = "btnEnding_" + wkTarget;

				if (gameData.unlockEndingData [wkTarget]) {
					btnRet.GetComponent<Image> ().sprite = Resources.Load<Sprite> (Constant.ALBUM_ENDING_FILE + wkTarget.ToString("00"));
					btnRet.GetComponent<Button> ().enabled = true;
				} else {
					btnRet.GetComponent<Image> ().sprite = cardBackSprite;
					btnRet.GetComponent<Button> ().enabled = false;
				}
			}
		}
	}

	public void SelectEndingButton(int endingNo) {
		GameObject endingDetailRet = Instantiate(endingDetailWindow);
		// The detail window must handle a SetEnding message that takes the ending number.
		endingDetailRet.SendMessage ("SetEnding", endingNo);
	}
}
