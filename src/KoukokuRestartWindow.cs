/*
 * Notice popup that attaches itself under ui_popup_place and closes on tap with a button sound.
 */
using UnityEngine;

public class KoukokuRestartWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
    }
	
    public void CloseWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        Destroy(this.gameObject);
    }
}
