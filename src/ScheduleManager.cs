/*
 * Builds the schedule buttons allowed for the girl's growth stage and lets the player fill four
 * calendar weeks into selectList. On submit, ScheduleProc runs week by week: each week is judged,
 * applied to stats, fatigue, money and body, and animated through ScheduleChara. At the end the
 * chosen schedules go to EventController and this window is destroyed. submitFlg locks selecting,
 * resetting and closing once the run starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// スケジュールウィンドウ（"ScheduleWindow"）。娘の成長段階に合うスケジュールを並べ、
/// 1か月分（4週）をカレンダーに選んで決定すると、週ごとにScheduleCharaで実行して
/// 能力・疲労・お金・体型を変え、最後に月のイベントへ渡す。
/// </summary>
public class ScheduleManager : MonoBehaviour {

	// 1か月の週数
	private const int SCHEDULE_NUM = 4;
	// 1週の日数（ScheduleDetailの表示と同じ）
	private const int WEEK_DAYS = 5;

	// スケジュールの種類
	private const int TYPE_LESSON = 0;
	private const int TYPE_JOB = 1;
	private const int TYPE_REST = 2;

	// 大成功は成功のうち、この割合（％）
	private const int GREAT_RATE = 20;

	private const float WALK_TIME = 1.0f;
	private const float ACTION_TIME = 1.5f;

	public ScheduleDatas scheduleDatas;
	public GameObject scheduleButtonPref;
	public GameObject scrollBase;
	public GameObject[] calendarPlace;
	public GameObject calendarIconPref;
	public GameObject scheduleDetailPref;
	public ScheduleChara scheduleChara;
	public Text txtAction;

	public bool submitFlg;

	private GameData gameData;
	private GameManager gameManager;
	private EventController eventController;
	private UIManager ui;
	/// <summary>
	/// scheduleList holds every shown schedule in button order, and a button's name is its index
	/// here. selectList holds the chosen weeks in calendar order, at most SCHEDULE_NUM of them.
	/// </summary>
	private ArrayList scheduleList = new ArrayList();
	private ArrayList selectList = new ArrayList();

	void Awake () {
		name = Constant.GO_MAIN_SCHEDULE_WINDOW;
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
		GameObject manager = GameObject.FindGameObjectWithTag("GameManager");
		gameManager = manager.GetComponent<GameManager>();
		eventController = manager.GetComponent<EventController>();
		ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();
	}

	void Start () {
		int localType = gameData.GetComponent<LocalizeData>().localType;
		Constant.GROWTH_STAGE stage = gameData.activeGirl.GetStage();

		foreach (ScheduleDatas.Param param in scheduleDatas.sheets[localType].list) {
			if ((stage == Constant.GROWTH_STAGE.STAGE0 && param.stage_flg_0)
			|| (stage == Constant.GROWTH_STAGE.STAGE1 && param.stage_flg_1)
			|| (stage == Constant.GROWTH_STAGE.STAGE2 && param.stage_flg_2)
			|| (stage == Constant.GROWTH_STAGE.STAGE3 && param.stage_flg_3)) {
				// ボタンの名前は scheduleList の番号
				GameObject button = Instantiate(scheduleButtonPref, scrollBase.transform, false);
				button.name = scheduleList.Count.ToString();
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_SCHEDULE_DIR + param.icon);
				button.transform.Find("Text").GetComponent<Text>().text = param.name;
				scheduleList.Add(param);

				// 費用が払えないものは選べない
				if (gameData.money + param.reward * WEEK_DAYS < 0) {
					// reward is per day and negative for a cost, so one week changes money by
					// reward * 5. For example, money 300 with reward -80 gives 300 - 400 = -100,
					// so this button is disabled.
					button.GetComponent<ScheduleButton>().DisableButton();
				}
			}
		}
	}

	private ScheduleDatas.Param GetParam (GameObject button) {
		return scheduleList[int.Parse(button.name)] as ScheduleDatas.Param;
	}

	/// <summary>
	/// カレンダーの次の週に入れる
	/// </summary>
	public void SelectSchedule (GameObject button) {
		if (submitFlg || selectList.Count >= SCHEDULE_NUM) {
			return;
		}
		ScheduleDatas.Param param = GetParam(button);

		// 選んだ分の費用が払えるか
		int money = gameData.money + param.reward * WEEK_DAYS;
		// The check totals this pick and every pick already on the calendar. For example, money
		// 1000 with three -80 weeks chosen gives 1000 - 400 * 4 = -600 for a fourth, so the toast
		// shows and nothing is added.
		foreach (ScheduleDatas.Param selected in selectList) {
			money += selected.reward * WEEK_DAYS;
		}
		if (money < 0) {
			gameManager.ShowToast("お金が足りません。");
			return;
		}

		// The icon goes into the slot for the next week, so selectList.Count doubles as the slot
		// index.
		GameObject icon = Instantiate(calendarIconPref, calendarPlace[selectList.Count].transform, false);
		icon.GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ICON_SCHEDULE_DIR + param.icon);
		selectList.Add(param);
	}

	/// <summary>
	/// カレンダーを空にする
	/// </summary>
	public void ResetSchedule () {
		if (submitFlg) {
			return;
		}
		foreach (GameObject place in calendarPlace) {
			foreach (Transform child in place.transform) {
				Destroy(child.gameObject);
			}
		}
		selectList.Clear();
	}

	/// <summary>
	/// 決定：4週分そろっていたら実行
	/// </summary>
	public void SubmitSchedule () {
		if (submitFlg || selectList.Count < SCHEDULE_NUM) {
			return;
		}
		submitFlg = true;
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SCH_HANKO, 0.7f);
		// 広告を外していなければスケジュールの広告（何回かに一度）
		if (PlayerPrefs.GetInt("koukokuflg", 0) == 0) {
			GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdController>().ShowScheduleInterstitial();
		}
		// 実行中は上にもどるボタンを消す
		ui.FadeTopButton();
		StartCoroutine("ScheduleProc");
	}

	IEnumerator ScheduleProc () {
		SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.SCHEDULEPROC, 0.6f, true);

		// Each week shows its action text, walks for 1 s, then shows the result for 1.5 s, so a
		// full month takes about 10 s.
		for (int week = 0; week < selectList.Count; week++) {
			ScheduleDatas.Param param = selectList[week] as ScheduleDatas.Param;
			txtAction.text = param.actionText;
			scheduleChara.ChangeStatus(ScheduleChara.CHARA_ACTION.WALK);
			yield return new WaitForSeconds(WALK_TIME);

			ScheduleChara.CHARA_ACTION result = JudgeSchedule(param);
			ApplySchedule(param, result);
			scheduleChara.ChangeStatus(result);
			yield return new WaitForSeconds(ACTION_TIME);

			// AddWeek runs only between weeks, three times for four weeks.
			if (week < selectList.Count - 1) {
				ui.AddWeek();
			}
		}

		ScheduleDatas.Param[] selected = (ScheduleDatas.Param[])selectList.ToArray(typeof(ScheduleDatas.Param));
		eventController.CreateSmallEventList(selected);

		// Destroy takes effect at frame end, so JudgeEvent still runs after it in this coroutine.
		Destroy(gameObject);
		eventController.JudgeEvent();
	}

	// 成功率（装備アイテムの補正込み）で結果を決める。休息は眠る
	private ScheduleChara.CHARA_ACTION JudgeSchedule (ScheduleDatas.Param param) {
		if (param.type == TYPE_REST) {
			return ScheduleChara.CHARA_ACTION.SLEEP;
		}
		int rate = param.success_rate;
		if (param.type == TYPE_LESSON) {
			rate += gameData.activeGirl.itemLessonSuccess;
		} else if (param.type == TYPE_JOB) {
			rate += gameData.activeGirl.itemJobSuccess;
		}
		// rand is 0 to 99. With rate 60, rand 60 or more fails (40%), rand below 60 * 20 / 100 =
		// 12 is a great success (12%), and 12 to 59 is a plain success (48%). A rate of 100 or
		// more never fails.
		int rand = Random.Range(0, 100);
		if (rand >= rate) {
			return ScheduleChara.CHARA_ACTION.FAILED;
		}
		if (rand < rate * GREAT_RATE / 100) {
			return ScheduleChara.CHARA_ACTION.GREAT;
		}
		return ScheduleChara.CHARA_ACTION.SUCCESS;
	}

	// 1週分の反映：大成功は能力2倍、失敗は能力が上がらず報酬もなし（費用と疲労はかかる）
	private void ApplySchedule (ScheduleDatas.Param param, ScheduleChara.CHARA_ACTION result) {
		SaveData.GirlsData girl = gameData.activeGirl;

		// A plain success counts 5 days of stat gain, a great success 10 and a failure 0; SLEEP
		// from a rest counts as plain.
		int times = WEEK_DAYS;
		if (result == ScheduleChara.CHARA_ACTION.GREAT) {
			times = WEEK_DAYS * 2;
		} else if (result == ScheduleChara.CHARA_ACTION.FAILED) {
			times = 0;
		}
		girl.strength += param.status_str * times;
		girl.intelligence += param.status_int * times;
		girl.dextality += param.status_dex * times;
		girl.appeal += param.status_apeal * times;
		girl.moral += param.status_moral * times;

		int fatigue = param.status_fatigue * WEEK_DAYS;
		if (param.type == TYPE_REST) {
			// Rest fatigue is scaled by itemRestSuccess percent. For example, -4 per day gives
			// -20, and with 50 it becomes -20 * 150 / 100 = -30. The resulting fatigue never drops
			// below 0.
			fatigue = fatigue * (100 + girl.itemRestSuccess) / 100;
		}
		girl.fatigue = System.Math.Max(0, girl.fatigue + fatigue);

		// Costs (negative reward) are always paid, while earnings are paid only when the week did
		// not fail.
		if (param.reward < 0 || result != ScheduleChara.CHARA_ACTION.FAILED) {
			gameData.money += param.reward * WEEK_DAYS;
		}

		// Body changes apply once per week whatever the result.
		girl.height += param.height;
		girl.weight += param.weight;
		girl.bust += param.bust;
		girl.waist += param.waist;
		girl.hip += param.hip;
	}

	/// <summary>
	/// 長押しで詳細を出す
	/// </summary>
	public void ViewDetail (GameObject button) {
		GameObject detail = Instantiate(scheduleDetailPref);
		detail.GetComponent<ScheduleDetail>().InitDetail(GetParam(button));
	}

	public void CloseScheduleDetail () {
		if (GameObject.Find(Constant.GO_SCHEDULE_DETAIL_WINDOW)) {
			Destroy(GameObject.Find(Constant.GO_SCHEDULE_DETAIL_WINDOW));
		}
	}

	// UIManager.CloseAllWindowから。実行中は閉じない
	public void DestroyWindow () {
		// Closing is ignored during a run so the coroutine can finish and hand off to the events.
		if (submitFlg) {
			return;
		}
		CloseScheduleDetail();
		Destroy(gameObject);
	}
}
