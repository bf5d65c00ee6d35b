/*
 * Popup attached under ui_popup_place; closing it destroys the popup and calls
 * UIManager.Click_Menu8.
 */
using UnityEngine;

public class NetworkOutWindow : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
    }
	

    public void CloseKakin()
    {
        // Destroy takes effect at the end of the frame, so the following call still runs.
        Destroy(this.gameObject);
        GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().Click_Menu8();
    }
}
