// The month's prefabs in GameMain: the schedule window (UIManager.ScheduleSet: ScheduleManager with its
// schedule buttons, calendar, detail popup and ScheduleChara) and the event window (EventController.eventSet:
// EventManager with its "messageBox" Typewriter and the EventChoices prefab).
using UnityEngine;
using UnityEngine.UI;

public static class MonthPrefabs
{
	public static void Register(UIManager ui, EventController events)
	{
		ui.ScheduleSet = ScheduleWindowPrefab();
		events.eventSet = EventWindowPrefab();
	}

	public static GameObject ScheduleWindowPrefab()
	{
		// The schedule buttons: Unity's EventTrigger sends PointerDown/PointerUp; a click is both, a long
		// press (ButtonDown, 0.6 s, ButtonUp) opens and closes the detail.
		GameObject button = Ui.Prefab("ScheduleButton", p => {
			p.AddComponent<Image>();
			Button b = p.AddComponent<Button>();
			ScheduleButton sb = p.AddComponent<ScheduleButton>();
			b.onClick.AddListener(sb.ButtonDown);
			b.onClick.AddListener(sb.ButtonUp);
			Ui.Text("Text", p);
		});
		GameObject icon = Ui.Prefab("ScheduleCalendarIcon", p => {
			p.AddComponent<Image>();
			p.AddComponent<ScheduleCalendarIcon>();
		});
		GameObject detail = Ui.Prefab("ScheduleDetail", p => {
			ScheduleDetail d = p.AddComponent<ScheduleDetail>();
			Ui.Image("bg", p);
			d.icon = Ui.Image("icon", p);
			d.txtName = Ui.Text("txtName", p);
			d.arrowStr = Ui.Image("arrowStr", p);
			d.arrowInt = Ui.Image("arrowInt", p);
			d.arrowDex = Ui.Image("arrowDex", p);
			d.arrowApl = Ui.Image("arrowApl", p);
			d.arrowMrl = Ui.Image("arrowMrl", p);
			d.txtFatigue = Ui.Text("txtFatigue", p);
			d.txtMoneyLabel = Ui.Image("txtMoneyLabel", p);
			d.txtMoney = Ui.Text("txtMoney", p);
			d.moneyLabelHiyou = Ui.Sprite("UI/label_hiyou");
			d.moneyLabelHousyu = Ui.Sprite("UI/label_housyu");
			d.arrowUp = Ui.Sprite("UI/arrow_up");
			d.arrowDown = Ui.Sprite("UI/arrow_down");
			d.arrowEqual = Ui.Sprite("UI/arrow_equal");
		});
		return Ui.Prefab("ScheduleSet", p => {
			ScheduleManager sm = p.AddComponent<ScheduleManager>();
			sm.scheduleDatas = Resources.Load<ScheduleDatas>("ScheduleDatas");
			sm.scheduleButtonPref = button;
			sm.calendarIconPref = icon;
			sm.scheduleDetailPref = detail;
			Ui.Image("bg", p);
			sm.scrollBase = Ui.Node("scrollBase", Ui.Node("scroll", p));
			GameObject calendar = Ui.Node("calendar", p);
			sm.calendarPlace = new GameObject[4];
			for (int i = 0; i < 4; i++) sm.calendarPlace[i] = Ui.Node("week" + (i + 1), calendar);
			GameObject chara = Ui.Node("ScheduleChara", p);
			ScheduleChara sc = sm.scheduleChara = chara.AddComponent<ScheduleChara>();
			sc.charaImg = Ui.Image("charaImg", chara);
			sc.msg = Ui.Image("msg", chara);
			sc.msgGreat = Ui.Sprite("UI/msg_great");
			sc.msgFailed = Ui.Sprite("UI/msg_failed");
			sc.msgSleep = Ui.Sprite("UI/msg_sleep");
			sm.txtAction = Ui.Text("txtAction", p);
			Ui.Button("btnSubmit", p, sm.SubmitSchedule, "決定");
			Ui.Button("btnReset", p, sm.ResetSchedule, "リセット");
		});
	}

	// The event window: background, the daughter's face, the message box and the choices prefab.
	public static GameObject EventWindowPrefab()
	{
		GameObject choices = Ui.Prefab("EventChoices", p => {
			EventChoices ec = p.AddComponent<EventChoices>();
			GameObject[] c = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				int no = i;		// choices are 0-based, as ChoiseResult reads the '/' values
				c[i] = Ui.Node("choices_" + (i + 1), p);
				c[i].AddComponent<Image>();
				c[i].AddComponent<Button>().onClick.AddListener(() => ec.Choices_Click(no));
				Ui.Text("choices_" + (i + 1) + "_txt", c[i]);
			}
			ec.choices_1 = c[0]; ec.choices_2 = c[1]; ec.choices_3 = c[2]; ec.choices_4 = c[3]; ec.choices_5 = c[4];
		});
		return Ui.Prefab("EventSet", p => {
			EventManager em = p.AddComponent<EventManager>();
			em.bgImage = Ui.Image("bg", p);
			Image face = Ui.Image("face", p);
			em.messageBox = MessageBox(p, face);
			em.choicesPref = choices;
			em.itemData = Resources.Load<ItemData>("ItemData");
		});
	}

	// "messageBox": Typewriter on a tap area (Button -> PushMsgBox) with its "Text"; the battle prefab uses it too.
	public static GameObject MessageBox(GameObject parent, Image face)
	{
		Button b = Ui.Button("messageBox", parent, null);
		Typewriter tw = b.gameObject.AddComponent<Typewriter>();
		tw.text = b.transform.Find("Text").GetComponent<Text>();
		tw.faceImg = face;
		b.onClick.AddListener(tw.PushMsgBox);
		return b.gameObject;
	}
}
