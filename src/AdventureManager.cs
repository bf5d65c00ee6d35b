/*
 * Lists this month's adventure parties as buttons, lets the player pick one and then sends it off.
 * ViewPartyList builds one button per saved party, and each button calls SelectParty with its own
 * index. SelectParty stores the choice in activeParty, and StartAdventure begins the wait, saves,
 * and creates the adventure window, which reads activeParty. Both actions first check
 * gameData.advAvailableFlg, which StartAdventure clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// ----------------------------------------
//
//    冒険スクリプト（パーティー選択ウィンドウ）
//
// ----------------------------------------

public class AdventureManager : MonoBehaviour {

	// インスペクター設定
	public GameObject advProcPref;		// 冒険実行プレハブ（AdventureProc と AdventureResultData）
	/// <summary>
	/// The instantiated button is looked up by these three child names, so a prefab missing any of
	/// them fails in ViewPartyList.
	/// </summary>
	public GameObject partyButtonPref;	// パーティーボタンのプレハブ（子に partyName, objective, recruit のText）
	public Transform partyListBase;		// パーティーボタンを並べる場所
	public Text msgText;				// メッセージ

	/// <summary>
	/// 選択中のパーティー。AdventureProc が Awake で読んでから、このウィンドウを消す。
	/// </summary>
	public SaveAdvPartyData.PartyData activeParty;

	/// <summary>
	/// Vertical step between buttons; button i sits at y = -110 * i, so the third button (i = 2) is
	/// at -220.
	/// </summary>
	private const float PARTY_BUTTON_HEIGHT = 110.0f;

	/// <summary>
	/// Set in Awake, so Start and both button handlers can rely on it.
	/// </summary>
	private GameData gameData;

	// ---------- Unity イベント関数 ----------
	void Awake () {
		// UIManager と AdventureProc はこの名前でウィンドウを探す
		name = Constant.GO_MAIN_ADVENTURE_WINDOW;
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}

	/// <summary>
	/// The message is set only once here; SelectParty and StartAdventure recheck advAvailableFlg
	/// themselves in case it changes while the window is open.
	/// </summary>
	void Start () {
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("Adventure");
		}

		ViewPartyList();

		if (gameData.advAvailableFlg) {
			msgText.text = "冒険に出るパーティーを選んでください。";
		} else {
			msgText.text = "冒険の準備中です。\r\nしばらくお待ちください。";
		}
	}

	// 今月のパーティーを並べる
	void ViewPartyList () {
		// An empty list gives no buttons, and the window only shows the status message.
		ArrayList partys = gameData.saveAdvPartyData.partys;
		for (int i = 0; i < partys.Count; i++) {
			SaveAdvPartyData.PartyData party = partys[i] as SaveAdvPartyData.PartyData;

			// Passing false keeps the local transform, so the localPosition set next is relative
			// to partyListBase.
			GameObject btn = Instantiate(partyButtonPref, partyListBase, false);
			btn.name = "party_" + i.ToString();
			btn.transform.localPosition = new Vector2(0, -PARTY_BUTTON_HEIGHT * i);
			btn.transform.Find("partyName").GetComponent<Text>().text = party.partyDetail.name;
			btn.transform.Find("objective").GetComponent<Text>().text = party.GetObjectiveString();
			btn.transform.Find("recruit").GetComponent<Text>().text = party.GetRecruitString();

			// ボタンごとにパーティー番号を渡す
			int partyNo = i;
			btn.GetComponent<Button>().onClick.AddListener(() => SelectParty(partyNo));
		}
	}

	// ---------- イベント関数 ----------

	/// <summary>
	/// パーティーを選ぶ（待機時間中は選べない）
	/// </summary>
	public void SelectParty (int partyNo) {
		if (gameData.advAvailableFlg == false) {
			msgText.text = "冒険の準備中です。\r\nしばらくお待ちください。";
			return;
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

		// partyNo is an index into the same list ViewPartyList walked, so the list must not be
		// replaced while this window is open.
		activeParty = gameData.saveAdvPartyData.partys[partyNo] as SaveAdvPartyData.PartyData;
		msgText.text = "【" + activeParty.partyDetail.name + "】\r\n目的：" + activeParty.GetObjectiveString()
			+ "　起用：" + activeParty.GetRecruitString() + "\r\nと冒険に出ますか？";
	}

	/// <summary>
	/// 冒険に出発する。待機時間を始めて保存し、冒険実行画面を作る。
	/// </summary>
	public void StartAdventure () {
		// Availability is checked before the selection, so during the wait the player sees the
		// waiting message even if a party is chosen.
		if (gameData.advAvailableFlg == false) {
			msgText.text = "冒険の準備中です。\r\nしばらくお待ちください。";
			return;
		}
		if (activeParty == null) {
			msgText.text = "パーティーを選んでください。";
			return;
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogEvent("冒険", activeParty.partyDetail.name);
		}

		// 待機時間の開始（GameManager.CheckAdventureTimer が advLastDate から数える）
		gameData.advLastDate = System.DateTime.Now;
		gameData.advAvailableFlg = false;
		gameData.SaveAllData();
		GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().SetAdvDiable();

		// 冒険実行画面（Awakeで activeParty を読み、このウィンドウを消す）
		GameObject proc = Instantiate(advProcPref);
		proc.GetComponent<AdventureProc>().NextStep();
	}

	// ウィンドウを閉じる
	private void DestroyWindow () {
		Destroy(gameObject);
	}
}
