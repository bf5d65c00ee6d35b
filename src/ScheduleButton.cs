/*
 * Schedule list button that tells a tap from a long press. Releasing before 0.6 s selects the
 * schedule on the ScheduleWindow's ScheduleManager. Holding that long opens the schedule's detail,
 * and the release then closes it. DisableButton greys the button out and makes both press handlers
 * ignore input.
 */
using UnityEngine;

public class ScheduleButton : MonoBehaviour {

	ScheduleManager schedule;

	const float DETAIL_VIEW_TIME = 0.6f;
	float timer;
	bool longtapFlg;
	bool detailFlg;
	bool disableFlg;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Start () {
		// シーン中のScheduleManager要素を保持する
		schedule = GameObject.Find("ScheduleWindow").GetComponent<ScheduleManager>();
	}

	/// <summary>
	/// プレス タップ時の処理
	/// </summary>
	public void ButtonDown () {
		if (disableFlg == true) {
			return;
		}

		longtapFlg = true;
		timer = 0f;
	}

	/// <summary>
	/// ボタンを無効化する
	/// </summary>
	public void DisableButton () {
		disableFlg = true;
		GetComponent<UnityEngine.UI.Image>().color = new Color(0.4f, 0.4f, 0.4f, 1);
		GetComponent<UnityEngine.UI.Button>().enabled = false;
	}

	/// <summary>
	/// リリース タップ時の処理
	/// </summary>
	public void ButtonUp () {
		if (disableFlg == true) {
			return;
		}

		if (detailFlg == true) {
			schedule.CloseScheduleDetail();
		} else if (schedule.submitFlg == false) {
			SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
			schedule.SelectSchedule(gameObject);
		}
		// Both flags are cleared so the next press starts a fresh long-press count.
		longtapFlg = false;
		detailFlg = false;
	}

	// Update is called once per frame
	void Update () {
		// 一度しかスケジュール詳細を開かせない
		if (detailFlg == true) {
			return;
		}

		// ボタンからのメッセージでプレス状態判定
		if (longtapFlg == true) {
			// Example: at 60 fps, about 36 frames of holding pass before timer reaches 0.6 and
			// ViewDetail runs.
			timer += Time.deltaTime;
			// 長押し判定時間を越してたら
			if (timer >= DETAIL_VIEW_TIME) {
				// 詳細を表示する
				schedule.ViewDetail(gameObject);
				detailFlg = true;
			}
		}
	}
}
