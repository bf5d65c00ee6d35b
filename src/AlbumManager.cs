/*
 * Runs the album screen's four tabbed sheets: stage, ending, items and history. Start instantiates
 * all four once, parks every sheet but the stage one off to the left, and sets the tab art. A tab
 * handler ignores a repeat tap and slides the active sheet out to the left. It then records the
 * new active sheet, slides the new sheet in from the right, and swaps the tab sprites. activeSheet
 * is the state these steps share.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AlbumManager : MonoBehaviour {
	private GameObject game;
	private GameData gameData;

	/// <summary>
	/// Local x positions: sheets enter from 480 on the right, rest at 0 and leave to -480 on the
	/// left; each slide takes 0.3 s.
	/// </summary>
	private const float POSITION_X_READY = 480.0f;
	private const float POSITION_X_ENABLE = 0.0f;
	private const float POSITION_X_DISABLE = -480.0f;
	private const float WINDOW_MOVE_SPEED = 0.3f;

	/// <summary>
	/// tabs is ordered items, stage, history, ending, which differs from the ACTIVE_SHEET values.
	/// In each tab sprite array, index 0 is the selected art and index 1 the unselected art.
	/// </summary>
	public Image[] tabs;
	public Sprite[] stageTabSprite;
	public Sprite[] historyTabSprite;
	public Sprite[] endingTabSprite;
	public Sprite[] itemTabSprite;
	private enum ACTIVE_SHEET {
		STAGE = 0,
		ENDING = 1,
		ITEMS = 2,
		HISTORY = 3
	};
	private ACTIVE_SHEET activeSheet;

	public GameObject stageSetPref;
	public GameObject endingSetPref;
	public GameObject itemsSetPref;
	public GameObject historySetPref;
	private GameObject stageSet;
	private GameObject endingSet;
	private GameObject itemsSet;
	private GameObject historySet;

	private LocalizeData localize;

	void Awake() {
		name = Constant.GO_MAIN_ALBUM_WINDOW;
		game = GameObject.FindGameObjectWithTag ("GameData");
		localize = game.GetComponent<LocalizeData> ();
		gameData = game.GetComponent<GameData> ();
	}

	// Use this for initialization
	void Start () {
		// ---- [ 最初はステージ一覧 ] ---- //
		activeSheet = ACTIVE_SHEET.STAGE;

		// ---- [ 各ページを生成してメモリに置いておく。 ] ---- //
		MakeAlbumSets ();

		// ---- [ 画面外へ移動させて、最後に非表示にする。 ] ---- //
		endingSet.transform.localPosition = new Vector2(POSITION_X_DISABLE, 0 );
		// These sheets stay active off to the left until a tab brings them in; a sheet is
		// deactivated only by HideSheet after it slides out.
		itemsSet.transform.localPosition = new Vector2(POSITION_X_DISABLE, 0 );
		historySet.transform.localPosition = new Vector2(POSITION_X_DISABLE, 0 );

		// ---- [ ボタンのテキストと画像をローカライズする。 ] ---- //
		tabs[0].sprite = itemTabSprite[1];
		// Matches what SelectWindowStage sets, since the stage sheet is shown first.
		tabs[1].sprite = stageTabSprite[0];
		tabs[2].sprite = historyTabSprite[1];
		tabs[3].sprite = endingTabSprite[1];
	}

	private void MakeAlbumSets() {
		// ステージの各ページを生成。
		stageSet = Instantiate(stageSetPref);
		endingSet = Instantiate(endingSetPref);
		itemsSet =  Instantiate(itemsSetPref);
		historySet = Instantiate(historySetPref);
	}

	public void SelectWindowStage() {
		// A repeat tap on the shown tab returns early, so the sheet is not slid out and back in.
		if (activeSheet == ACTIVE_SHEET.STAGE) {
			return;
		}

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumStage");
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

		// ﾀﾌﾞを切り替える。
		FadeOutAllSheets();
		// FadeOutAllSheets chooses the outgoing sheet from activeSheet, so it must run before
		// activeSheet changes.
		activeSheet = ACTIVE_SHEET.STAGE;
		FadeInSheet (stageSet);

		tabs[0].sprite = itemTabSprite[1];
		tabs[1].sprite = stageTabSprite[0];
		tabs[2].sprite = historyTabSprite[1];
		tabs[3].sprite = endingTabSprite[1];
	}

	public void SelectWindowEnding() {
		if (activeSheet == ACTIVE_SHEET.ENDING) {
			return;
		}

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumEnding");
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

		// ﾀﾌﾞを切り替える。
		FadeOutAllSheets();
		activeSheet = ACTIVE_SHEET.ENDING;
		FadeInSheet (endingSet);

		tabs[0].sprite = itemTabSprite[1];
		tabs[1].sprite = stageTabSprite[1];
		tabs[2].sprite = historyTabSprite[1];
		tabs[3].sprite = endingTabSprite[0];
	}

	public void SelectWindowItems() {
		if (activeSheet == ACTIVE_SHEET.ITEMS) {
			return;
		}

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlubmItems");
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

		// ﾀﾌﾞを切り替える。
		FadeOutAllSheets();
		activeSheet = ACTIVE_SHEET.ITEMS;
		FadeInSheet (itemsSet);

		tabs[0].sprite = itemTabSprite[0];
		tabs[1].sprite = stageTabSprite[1];
		tabs[2].sprite = historyTabSprite[1];
		tabs[3].sprite = endingTabSprite[1];
	}

	public void SelectWindowHistory() {
		if (activeSheet == ACTIVE_SHEET.HISTORY) {
			return;
		}

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlubmHistory");
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

		// ﾀﾌﾞを切り替える。
		FadeOutAllSheets();
		activeSheet = ACTIVE_SHEET.HISTORY;
		FadeInSheet (historySet);

		tabs[0].sprite = itemTabSprite[1];
		tabs[1].sprite = stageTabSprite[1];
		tabs[2].sprite = historyTabSprite[0];
		tabs[3].sprite = endingTabSprite[1];
	}

	private void FadeOutAllSheets() {
		// 全オブジェクトをﾌｪｰﾄﾞｱｳﾄさせる。
		if (activeSheet == ACTIVE_SHEET.STAGE) {
			// Only the sheet matching activeSheet is slid out.
			FadeOutSheet (stageSet);
		}
		if (activeSheet == ACTIVE_SHEET.ENDING) {
			FadeOutSheet (endingSet);
		}
		if (activeSheet == ACTIVE_SHEET.ITEMS) {
			FadeOutSheet (itemsSet);
		}
		if (activeSheet == ACTIVE_SHEET.HISTORY) {
			FadeOutSheet (historySet);
		}
	}

	private void FadeInSheet(GameObject obj) {
		// Reactivates a sheet that HideSheet turned off, then moves it to the right edge before
		// tweening it in.
		obj.SetActive (true);
		obj.transform.localPosition = new Vector2 (POSITION_X_READY, 0);

		Hashtable ht = new Hashtable();
		ht.Add( "x", POSITION_X_ENABLE );
		ht.Add( "time", WINDOW_MOVE_SPEED );
		ht.Add( "easetype", iTween.EaseType.easeInOutExpo );
		ht.Add( "islocal", true );
		iTween.MoveTo(obj, ht);
	}

	private void FadeOutSheet(GameObject obj) {
		Hashtable ht = new Hashtable();
		ht.Add( "x", POSITION_X_DISABLE );
		ht.Add( "time", WINDOW_MOVE_SPEED );
		ht.Add( "easetype", iTween.EaseType.easeInOutExpo );
		// When the slide ends, iTween calls HideSheet on this manager with the sheet as its
		// argument, which deactivates the sheet.
		ht.Add("oncompletetarget", gameObject);
		ht.Add("oncomplete", "HideSheet");
		ht.Add("oncompleteparams", obj);
		ht.Add( "islocal", true );
		iTween.MoveTo(obj, ht);
	}

	void HideSheet(GameObject obj) {
		obj.SetActive (false);
	}

	private void DestroyWindow() {
		Destroy (gameObject);
	}
}
