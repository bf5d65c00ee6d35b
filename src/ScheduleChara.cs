/*
 * Animates the active girl's mini character on the schedule screen as a small state machine.
 * ChangeStatus picks an action and resets its timer, and Update runs that action's handler every
 * frame. Sprites are loaded from Resources by a path built from the girl's step and a suffix.
 * Success, great, failed and sleep poses hold for a fixed time and show a speech-bubble sprite
 * where one exists, then drop back to STOP and hide the bubble. WALK loops until another action is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScheduleChara : MonoBehaviour {

	/// <summary>
	/// Read once in Awake from the object tagged GameData; its step picks the sprite set.
	/// </summary>
	SaveData.GirlsData girlData;

	public Image charaImg;

	public Image msg;
	public Sprite msgGreat;
	public Sprite msgFailed;
	public Sprite msgSleep;

	/// <summary>
	/// Path example: step 3 with the first walk suffix gives "MiniChara/Schedule/03_t_05", since
	/// ToString("00") pads the step to two digits.
	/// </summary>
	const string MINICHARA_DIR  = "MiniChara/Schedule/";
	const string MINICHARA_FILE_SLEEP = "_t_01";
	const string MINICHARA_FILE_FAILED = "_t_02";
	const string MINICHARA_FILE_SUCCESS = "_t_03";
	const string MINICHARA_FILE_GREAT = "_t_04";
	const string MINICHARA_FILE_WALK1 = "_t_05";
	const string MINICHARA_FILE_WALK2 = "_t_06";
	const string MINICHARA_FILE_WALK3 = "_t_07";
	const string MINICHARA_FILE_WALK4 = "_t_08";
	const string MINICHARA_FILE_STOP = "_t_09";

	/// <summary>
	/// Durations in seconds that the matching action handlers compare against actionTimer.
	/// </summary>
	float walkChangeTime = 0.3f;
	float successTime = 0.5f;
	float greatTime = 0.5f;
	float sleepTime = 1.5f;
	float failedTime = 0.5f;

	public enum CHARA_ACTION {
		STOP,	// 待機
		WALK,	// 歩行
		SUCCESS,// 成功
		GREAT,	// 大成功
		FAILED,	// 失敗
		SLEEP	// 睡眠
	};


	/// <summary>
	/// Index 0 to 3 of the walk cycle; ChangeStatus does not reset it.
	/// </summary>
	int walkFrame;

	public CHARA_ACTION action;
	private float actionTimer;

	// Use this for initialization
	void Awake () {
		girlData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().activeGirl;
	}

	////////////////////////////////////////
	/// アクション切替
	////////////////////////////////////////
	public void ChangeStatus(CHARA_ACTION toAction) {
		actionTimer = 0f;
		action = toAction;

		if (action == CHARA_ACTION.WALK) {
			// Only WALK sets a sprite here, because ActionWalk waits walkChangeTime before its
			// first change. The other actions set their sprite on every Update.
			charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") +  MINICHARA_FILE_WALK1);
		}
	}

	// Update is called once per frame
	void Update () {
		// STOP has no timer and reloads its sprite every frame until ChangeStatus is called.
		switch (action) {
		case CHARA_ACTION.STOP:
			charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") +  MINICHARA_FILE_STOP);
			break;
		case CHARA_ACTION.SUCCESS:
			ActionSuccess();
			break;
		case CHARA_ACTION.GREAT:
			ActionGreat();
			break;
		case CHARA_ACTION.FAILED:
			ActionFailed();
			break;
		case CHARA_ACTION.SLEEP:
			ActionSleep();
			break;
		case CHARA_ACTION.WALK:
			ActionWalk();
			break;
		}
	}

	////////////////////////////////////////
	/// 行動 : 成功
	////////////////////////////////////////
	void ActionSuccess () {
		actionTimer += Time.deltaTime;
		charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_SUCCESS);
		// SUCCESS shows no bubble, so it does not hide one when it ends.
		if (successTime <= actionTimer) {
			ChangeStatus(CHARA_ACTION.STOP);
		}
	}

	////////////////////////////////////////
	/// 行動 : 大成功
	////////////////////////////////////////
	void ActionGreat () {
		CharaMsg_Great();
		
		actionTimer += Time.deltaTime;
		charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_GREAT);
		if (greatTime <= actionTimer) {
			ChangeStatus(CHARA_ACTION.STOP);
			CharaMsg_Fade();
		}
	}

	////////////////////////////////////////
	/// 行動 : 失敗
	////////////////////////////////////////
	void ActionFailed () {
		CharaMsg_Failed();
		
		actionTimer += Time.deltaTime;
		charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_FAILED);
		if (failedTime <= actionTimer) {
			ChangeStatus(CHARA_ACTION.STOP);
			CharaMsg_Fade();
		}
	}

	///////////////////////////////////////
	/// 行動 : 睡眠
	///////////////////////////////////////
	void ActionSleep () {
		CharaMsg_Sleep();
		
		actionTimer += Time.deltaTime;
		charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_SLEEP);
		if (sleepTime <= actionTimer) {
			ChangeStatus(CHARA_ACTION.STOP);
			CharaMsg_Fade();
		}
	}

	///////////////////////////////////////
	/// 行動 : 歩行
	///////////////////////////////////////
	void ActionWalk () {
		actionTimer += Time.deltaTime;
		// Each 0.3 s step advances the frame and wraps 4 back to 0. Starting from 0, the frames
		// run 1, 2, 3, 0 after the WALK1 sprite set by ChangeStatus.
		if (walkChangeTime <= actionTimer) {
			actionTimer = 0f;
			walkFrame++;
			if(walkFrame >= 4) {
				walkFrame = 0;
			}

			switch (walkFrame) {
			case 0:
				charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_WALK1);
				break;
			case 1:
				charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_WALK2);
				break;
			case 2:
				charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_WALK3);
				break;
			case 3:
				charaImg.sprite = Resources.Load<Sprite>(MINICHARA_DIR + girlData.step.ToString("00") + MINICHARA_FILE_WALK4);
				break;
			}
		}
	}

	/// <summary>
	/// 「最高でした」メッセージの設定
	/// </summary>
	void CharaMsg_Great () {
		msg.sprite = msgGreat;
		msg.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// 「もうやだ」メッセージの設定
	/// </summary>
	void CharaMsg_Failed () {
		msg.sprite = msgFailed;
		msg.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// 「zzZ」メッセージの設定
	/// </summary>
	void CharaMsg_Sleep () {
		msg.sprite = msgSleep;
		msg.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// メッセージ_非表示
	/// </summary>
	void CharaMsg_Fade () {
		// Bubbles are shown and hidden by alpha only; the sprite stays assigned after this call.
		msg.color = new Color(1f, 1f, 1f, 0f);
	}
}
