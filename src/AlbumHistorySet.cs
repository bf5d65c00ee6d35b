/*
 * Shows the save data's daughters in two linked views: a paged history list of up to ten rows, and
 * a detail panel for one daughter built from layered stage images and her ending art. listPage and
 * maxListPage are 1-based page numbers, while musumePage is a 1-based position in girlsArray. Row
 * objects are named with the 0-based index, which is how MakeTargetList finds the row to frame.
 * Each navigation handler updates these indices, rebuilds whichever view is stale, then calls
 * MakeTargetList last so the frame matches the rebuilt rows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static SaveData;

public class AlbumHistorySet : MonoBehaviour {
	private GameObject game;
	private GameData gameData;

	private ArrayList musumeDataArry;	// 娘データ。
	private int maxListPage;			// リストの最大ページ数。
	private int listPage;				// リストの現在のページ数。
	private int musumePage;				// 娘データの現在のページ数。

	public GameObject btnHistoryBack;	// リストのページ戻しボタン。
	public GameObject btnHistoryFoward;	// リストのページ送りボタン。
	public GameObject btnMusumeBack;	// 娘データの戻しボタン。
	public GameObject btnMusumeFoward;	// 娘データの送りボタン。
	public GameObject historyPlace1;	// 娘データのベースパネル(１行目)。
	public GameObject historyPlace2;	// 娘データのベースパネル(２行目)。
	public GameObject musumePlace;		// 娘データのベースパネル。
	public GameObject endingPlace;		// たまたまつけたベースパネル。
	public GameObject historyPlacePiece;// 履歴リストの挿し絵パネル。
	public GameObject musumePlacePiece;	// 娘データの挿し絵パネル。
	public GameObject musumeEndingPiece;// 娘データのエンディング画面パネル。
	public Text historyBeforText;	// 履歴リスト：年号（誕生年）。
	public Text historyAfterText;	// 履歴リスト：年号（エンディング年）。
	public Text musumeBeforText;	// 娘データ：誕生年。
	public Text musumeAfterText;	// 娘データ：エンディング年。
	public Text charaName;			// エンディング用：キャラクター名。

	const int MAX_LIST_INPAGE = 10;	// リスト一画面あたりの表示人数。
	private string charaNameToEnding;
	private int charaEndingNo;

	public GirlsData activeHistoryGirl;

	public GameObject endingReviewPref;
	public GameObject statusWindowPref;

	void Awake() {
		name = Constant.GO_ALBUM_HISTORY_WINDOW;
		game = GameObject.FindGameObjectWithTag ("GameData");
		gameData = game.GetComponent<GameData> ();
		musumeDataArry = gameData.saveData.girlsArray;
		transform.SetParent (GameObject.Find ("SetBase").transform, false);
	}

	// Use this for initialization
	void Start () {
		// ---- [ 各変数の初期値を設定。 ] ---- //
		maxListPage = Mathf.CeilToInt (musumeDataArry.Count / (float)MAX_LIST_INPAGE);
		// The view opens on the last list page and the last daughter; e.g. 23 daughters give
		// maxListPage ceil(2.3) = 3, so listPage 3 and musumePage 23.
		listPage = maxListPage;
		musumePage = musumeDataArry.Count;

		// 履歴一覧を作る。
		MakeHistoryList ();
		// 読んでいるデータ用の欄を作る。
		MakeMusumeList ();
		// 対象となる娘を吹き出しで指し示す。
		MakeTargetList ();
	}

	// 履歴一覧画面の戻しボタンを押したところ。
	public void TapHistoryBack() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		listPage--;
		// Stepping back from page 1 wraps to the last page.
		if (listPage < 1) {
			listPage = maxListPage;
		}
		MakeHistoryList ();

		MakeTargetList ();
	}
	// 履歴一覧画面の送りボタンを押したところ。
	public void TapHistoryFoward() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		listPage++;
		// Stepping past the last page wraps to page 1.
		if (listPage > maxListPage) {
			listPage = 1;
		}
		MakeHistoryList ();

		MakeTargetList ();
	}
	// 最下行の戻しボタンを押したら。
	public void TapMusumeBack() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		// 途中過程を削除。
		foreach (Transform child in musumePlace.transform) {
			Destroy(child.gameObject);
		}
		musumePage--;
		// Stepping back from the first daughter wraps to the last.
		if (musumePage < 1) {
			musumePage = musumeDataArry.Count;
		}
		MakeMusumeList ();
		// もし、20で29へと移ったときは、一覧のページも返る。
		if (Mathf.CeilToInt (musumePage / (float)MAX_LIST_INPAGE) != listPage) {
			// The list page holding daughter n is ceil(n/10); e.g. stepping from 21 to 20 gives
			// ceil(2.0) = 2, which differs from page 3, so the list is rebuilt on page 2.
			listPage = Mathf.CeilToInt (musumePage / (float)MAX_LIST_INPAGE);
			if (listPage < 1) {
				listPage = maxListPage;
			}
			MakeHistoryList ();
		}
		MakeTargetList ();
	}
	// 最下行の送りボタンを押したら。
	public void TapMusumeFoward() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
		// 途中過程を削除。
		foreach (Transform child in musumePlace.transform) {
			Destroy(child.gameObject);
		}
		musumePage++;
		// Stepping past the last daughter wraps to the first.
		if (musumePage > musumeDataArry.Count) {
			musumePage = 1;
		}
		// もし、29で20へと移ったときは、一覧のページも移る。
		if (Mathf.CeilToInt (musumePage / (float)MAX_LIST_INPAGE) != listPage) {
			// Same page check as TapMusumeBack; both views are rebuilt before MakeTargetList looks
			// the row up.
			listPage = Mathf.CeilToInt (musumePage / (float)MAX_LIST_INPAGE);
			if (listPage > maxListPage) {
				listPage = 1;
			}
			MakeHistoryList ();
		}
		MakeMusumeList ();
		MakeTargetList ();
	}

	// 指定した娘(musumeNo)を表示。
	public void SelectMusume(int musumeNo) {
		// musumeNo is taken as a 1-based position. listPage is left alone, so the frame appears
		// only if that row is on the page already shown.
		musumePage = musumeNo;
		// 読み込んでいる表示を削除して、作り直す。
		MakeMusumeList ();
		MakeTargetList ();
	}

	// 履歴一覧のベースを掃除。
	void DestroyHistoryPlace() {
		// 削除待ちの行をGameObject.Findで拾わないよう、すぐに非表示にする。
		foreach (Transform child in historyPlace1.transform) {
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}
		foreach (Transform child in historyPlace2.transform) {
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}
	}
	// 読んでいるデータのベースを掃除。
	void DestoryMusumePlace() {
		// Clears both the portrait layers and the ending image, since MakeMusumeList adds to both
		// parents.
		foreach (Transform child in musumePlace.transform) {
			Destroy(child.gameObject);
		}
		foreach (Transform child in endingPlace.transform) {
			Destroy(child.gameObject);
		}
	}

	// ---- [ 履歴一覧を作る。 ] ---- //
	void MakeHistoryList() {
		// 一時格納用リストデータ（リスト配列に振り分ける前のデータ）。
		string wkName = string.Empty;	// キャラクター名。
		int wkStep = 0;					// 娘の段階。
		int wkPageNo = 0;				// 指しているページのNO。
		int historyBeforYear = 1300;	// いちばん古い履歴（誕生日）。
		int historyAfterYear = 1300;	// いちばん新しい履歴（セーブした時間）。

		// 古い見出しを削除。
		DestroyHistoryPlace();

		// ---- [ 履歴一覧を作る。 ] ---- //
		for (int i = 0; i < MAX_LIST_INPAGE; i++) {
			// Index into girlsArray for row i; e.g. listPage 3, i = 2 gives 10*2+2 = 22. The loop
			// stops early on a short last page.
			wkPageNo = MAX_LIST_INPAGE * (listPage-1) + i;
			// もしないデータを参照しようとしたら終了。
			if (wkPageNo >= musumeDataArry.Count) {
				break;
			}
			GirlsData tmpData = (GirlsData)musumeDataArry [wkPageNo];
			wkName = tmpData.name;
			wkStep = tmpData.step;

			// 履歴リストの当該1行目のオブジェクトを作る。
			GameObject rowRet = Instantiate(historyPlacePiece);
			// MakeTargetList searches for this four-digit 0-based index, e.g. index 22 gives
			// historyList_0022.
			rowRet.name = "historyList_" + wkPageNo.ToString("0000");

			if (i < 5) {
				rowRet.transform.SetParent (historyPlace1.transform, false);
			} else {
				rowRet.transform.SetParent (historyPlace2.transform, false);
			}

			// 塗りの色。
			rowRet.transform.Find("charaBg").GetComponent<Image>().sprite = Resources.Load<Sprite> (
				Constant.ALBUM_STAGE_FILE + wkStep
			);
			// キャラクター名。
			if(wkName.Length > 3) {
				wkName  = wkName.Substring(0,3) + "...";
			}
			rowRet.transform.Find("name").GetComponent<Text>().text = wkName;
			// 1行目の誕生年を取る。
			if (i == 0) {
				// The range starts at the first row's birth year. historyAfterYear is overwritten
				// on every row, so it ends as the last row's endYear, or that row's birth year
				// when endYear is 0. With no rows both labels keep 1300.
				historyBeforYear = tmpData.birthYear;
				historyAfterYear = historyBeforYear;
			}
			// エンディング年。
			historyAfterYear = tmpData.endYear;
			if (historyAfterYear == 0) {
				historyAfterYear = tmpData.birthYear;
			}
		}

		historyBeforText.text = (historyBeforYear) + "年";
		historyAfterText.text = (historyAfterYear) + "年";
	}

	// ---- [ 娘データ一覧を作る。 ] ---- //
	void MakeMusumeList() {
		// musumePage is 1-based, so it is shifted to a 0-based index; the entry is also exposed
		// through activeHistoryGirl.
		GirlsData wkData = activeHistoryGirl = (GirlsData)musumeDataArry [musumePage - 1];

		// 古いパネルを削除。
		DestoryMusumePlace();

		// ---- [ 作る。 ] ---- //
		// キャラクター名。
		charaName.text = wkData.name;
		// Kept so StartEndingReplay replays the daughter currently shown.
		charaNameToEnding = wkData.name;
		charaEndingNo = wkData.ending;
		// 背景パネルを貼る。
		GameObject baseRet = Instantiate(musumePlacePiece, musumePlace.transform, false);
		// Layers stack in instantiation order: image 0 as the base, then each stage on top. A
		// stage value of 0 skips that layer.
		baseRet.GetComponent<Image>().sprite = Resources.Load<Sprite> (
			Constant.ALBUM_STAGE_FILE + 0
		);
		// ---- [ 立ち絵の段階に応じて、立ち絵を表示。 ] ---- //
		// 誕生。
		if (wkData.stage_1 != 0) {
			GameObject stage1Ret = Instantiate(musumePlacePiece, musumePlace.transform, false);
			stage1Ret.GetComponent<Image>().sprite = Resources.Load<Sprite> (
				Constant.ALBUM_STAGE_FILE + wkData.stage_1
			);
		}
		// 成長1。
		if (wkData.stage_2 != 0) {
			GameObject stage2Ret = Instantiate(musumePlacePiece, musumePlace.transform, false);
			// Stage 2 art is offset by 5 and stage 3 by 10 in the same sprite series, e.g. stage_2
			// = 3 loads image 8.
			stage2Ret.GetComponent<Image>().sprite = Resources.Load<Sprite> (
				Constant.ALBUM_STAGE_FILE + (5 + wkData.stage_2)
			);
		}
		// 成長2。
		if (wkData.stage_3 != 0) {
			GameObject stage3Ret = Instantiate(musumePlacePiece, musumePlace.transform, false);
			stage3Ret.GetComponent<Image>().sprite = Resources.Load<Sprite> (
				Constant.ALBUM_STAGE_FILE + (10 + wkData.stage_3)
			);
		}
		// エンディングをだせるなら出す。
		if (wkData.ending != 0 && wkData.ending != 99) {
			// Ending values 0 and 99 show no ending image.
			GameObject endingRet = Instantiate(musumeEndingPiece, endingPlace.transform, false);
			endingRet.GetComponent<Image>().sprite = Resources.Load<Sprite> (
				Constant.ALBUM_ENDING_FILE + wkData.ending
			);
		}

		musumeBeforText.text = wkData.birthYear + "年";

		// ---- [ 娘の登場期間を表示。 ] ---- //
		// 娘の年。
		if (wkData.endYear == 0) {
			// An endYear of 0 falls back to the birth year, as in the history list.
			musumeAfterText.text = wkData.birthYear + "年";
		} else {
			musumeAfterText.text = wkData.endYear + "年";
		}
	}

	// 対象の履歴一覧を青枠で指し示す。
	private void MakeTargetList() {
		// とりあえずすべての履歴一覧の青枠を外す。
		foreach (Transform childTrans in historyPlace1.transform) {
			childTrans.Find("selectFrame").GetComponent<Image>().enabled = false;
		}
		foreach (Transform childTrans in historyPlace2.transform) {
			childTrans.Find("selectFrame").GetComponent<Image>().enabled = false;
		}

		// 指しているところを青枠で見せる。
		if (GameObject.Find ("historyList_" + (musumePage - 1).ToString ("0000"))) {
			// GameObject.Find returns only active objects, so rows deactivated in
			// DestroyHistoryPlace are never matched. If the daughter's row is not on the current
			// page, no frame is shown.
			GameObject.Find("historyList_"+(musumePage-1).ToString("0000")).transform.Find("selectFrame").GetComponent<Image>().enabled = true;
		}
	}

	// ---- [ ステータス表示 ] ----//
	public void SelectOpenStatusWindow() {
		Instantiate(statusWindowPref);
	}

	// ---- [ エンディングのリプレイ ] ---- //
	public void StartEndingReplay() {
		GameObject replayRet = Instantiate (endingReviewPref);
		// Passes the ending number and name stored by MakeMusumeList to the new replay object.
		replayRet.GetComponent<AlbumEndingReplay> ().ReplayEnding (charaEndingNo, charaNameToEnding);
	}
}
