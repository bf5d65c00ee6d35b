/*
 * A popup that shows notice text and, if asked, an ad panel with a link. Start renames it
 * "InfoBoardWindow" and places it under ui_popup_place. SelectNo finds it by that name to close
 * it, and SelectYes opens the stored URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBoard : MonoBehaviour
{

    public GameObject paparObj;

	public Text messageText;

    public GameObject koukokuSet;

    public Text koukokuMsgText;

    private string koukokuUrl;

	// Use this for initialization
	void Start () {

        this.name = "InfoBoardWindow";

		this.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen("InfoBoard");
        }

    }

	public void MakeInfoBoard(bool msgflg, string[] messages){

		//メッセージ確認
		if (msgflg) {

			string getMsg = string.Empty;

			// Starts at index 1, so messages[0] is never shown. Each line, including the last,
			// ends with CRLF.
			for (int i = 1; i < messages.Length; i++) {

				getMsg = getMsg + messages [i];

                getMsg = getMsg + "\r\n";
			}

			messageText.text = getMsg;
		} else {
			
			// With msgflg false, the paper object is hidden and the text is left unset.
			paparObj.SetActive (false);
		}

	}

    public void MakeKoukokuBoard(string url, string[] messages)
    {

        koukokuSet.SetActive(true);

        // Stored for SelectYes. Unlike MakeInfoBoard, every message from index 0 is shown.
        koukokuUrl = url;

        string getMsg = string.Empty;

        for (int i = 0; i < messages.Length; i++)
        {

            getMsg = getMsg + messages[i];

            getMsg = getMsg + "\r\n";
        }

        koukokuMsgText.text = getMsg;

    }

    public void SelectYes()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogEvent("InfoBoard", "YES");
        }

        Application.OpenURL(koukokuUrl);
    }

    public void SelectNo() {

        // Finds the window by the name that Start gives it.
        Destroy(GameObject.Find("InfoBoardWindow"));
    }

    public void CloseWindow(){
        Destroy(this.gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
