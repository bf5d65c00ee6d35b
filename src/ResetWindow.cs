/*
 * Confirmation popup for a reset, parented under "ui_popup_place"; pressing Yes or No always plays
 * the button sound and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetWindow : MonoBehaviour {
	private int alertStage;

	void Awake () {
		name = "ResetWindow";
		transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
		alertStage = 0;
	}

	public void SetAlertStage (int no) {
		alertStage = no;
	}

	public void SelectYes () {

		// Stage 1 runs ProcReset on the main option window. Any other stage, including the default
		// 0, asks that window to show the second alert instead.
		if (alertStage == 1) {
			GameObject.Find(Constant.GO_MAIN_OPTION_WINDOW).SendMessage("ProcReset");
		} else {
			GameObject.Find(Constant.GO_MAIN_OPTION_WINDOW).SendMessage("ViewSecondAlert");
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		DestroyWindow();
	}

	public void SelectNo () {

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		DestroyWindow();
	}

	private void DestroyWindow () {
		Object.Destroy(this.gameObject);
	}
}
