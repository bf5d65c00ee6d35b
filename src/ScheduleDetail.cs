/*
 * Popup named by Constant.GO_SCHEDULE_DETAIL_WINDOW that shows one schedule's parameters.
 * InitDetail sets the icon and name and shows an up, down or equal arrow for each stat from the
 * sign of its change. It also scales fatigue and money to a five-day week.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScheduleDetail : MonoBehaviour {

	private const int WEEK_DAYS = 5;

	public Image icon;

	public Text txtName;
	public Text txtFatigue;
	public Text txtMoney;

	public Image arrowStr;
	public Image arrowInt;
	public Image arrowDex;
	public Image arrowApl;
	public Image arrowMrl;

	public Image txtMoneyLabel;
	public Sprite moneyLabelHiyou;
	public Sprite moneyLabelHousyu;

	public Sprite arrowUp;
	public Sprite arrowDown;
	public Sprite arrowEqual;

	void Awake () {
		name = Constant.GO_SCHEDULE_DETAIL_WINDOW;
		transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
		// Placed 20 units above the popup anchor's origin; the position is local because it is set
		// after parenting.
		transform.localPosition = new Vector2(0, 20);
	}

	/// <summary>
	/// 詳細表示データ初期化処理
	/// </summary>
	public void InitDetail (ScheduleDatas.Param param) {
		icon.sprite = Resources.Load<Sprite>(Constant.ICON_SCHEDULE_DIR + param.icon);
		txtName.text = param.name;
		// A zero change shows arrowEqual; the same three-way test repeats for each stat.
		if (0 < param.status_str) {
			arrowStr.sprite = arrowUp;
		} else if (param.status_str < 0) {
			arrowStr.sprite = arrowDown;
		} else {
			arrowStr.sprite = arrowEqual;
		}
		if (0 < param.status_int) {
			arrowInt.sprite = arrowUp;
		} else if (param.status_int < 0) {
			arrowInt.sprite = arrowDown;
		} else {
			arrowInt.sprite = arrowEqual;
		}
		if (0 < param.status_dex) {
			arrowDex.sprite = arrowUp;
		} else if (param.status_dex < 0) {
			arrowDex.sprite = arrowDown;
		} else {
			arrowDex.sprite = arrowEqual;
		}
		if (0 < param.status_apeal) {
			arrowApl.sprite = arrowUp;
		} else if (param.status_apeal < 0) {
			arrowApl.sprite = arrowDown;
		} else {
			arrowApl.sprite = arrowEqual;
		}
		if (0 < param.status_moral) {
			arrowMrl.sprite = arrowUp;
		} else if (param.status_moral < 0) {
			arrowMrl.sprite = arrowDown;
		} else {
			arrowMrl.sprite = arrowEqual;
		}
		// Example: status_fatigue 2 shows "10".
		txtFatigue.text = (param.status_fatigue * WEEK_DAYS).ToString();

		// A positive reward shows the moneyLabelHousyu label. Zero or negative shows
		// moneyLabelHiyou with the absolute amount, so reward -30 shows "150 G".
		if (0 < param.reward) {
			txtMoneyLabel.sprite = moneyLabelHousyu;
			txtMoney.text = (param.reward * WEEK_DAYS) + " G";
		} else {
			txtMoneyLabel.sprite = moneyLabelHiyou;
			txtMoney.text = Mathf.Abs(param.reward * WEEK_DAYS) + " G";
		}
	}
}
