/*
 * A confirmation window for a birthday present of either an item or gold. OK sends
 * RemovePresentItem or ExpendGold to the "BirthEvent" object. OK and NO both play a button sound
 * and close the window after Constant.SOUND_WAIT.
 */
using UnityEngine;
using UnityEngine.UI;


public class PresentAlert : MonoBehaviour {

	public Text text;

    private SaveData.MyItemData selectItemData;

    private int selectGold;

    private bool itemFlg;
    
	// Use this for initialization
	void Start () {

		// Attaches to the event window that EventController.EventOccurs created under the name
		// "EventWindow".
		this.transform.SetParent(GameObject.Find("EventWindow").transform, false);
	
	}

	public void SetPresentItemMsg(SaveData.MyItemData itemData){

        itemFlg = true;

        selectItemData = itemData;

        this.transform.Find("Text").GetComponent<Text>().text = "【" + itemData.itemDetail.item_name + "】" + "\r\n" + "をプレゼントします。" + "\r\n" + "よろしいですか？";

	}

    public void SetPresentGoldMsg(int gold) 
    {

        itemFlg = false;

        selectGold = gold;

        // A gold amount of 0 is confirmed as giving nothing.
        if (selectGold != 0)
        {
          this.transform.Find("Text").GetComponent<Text>().text = "【" + gold.ToString() + "G" + "】" + "\r\n" + "をプレゼントします。" + "\r\n" + "よろしいですか？";
        } else {
            this.transform.Find("Text").GetComponent<Text>().text = "何もプレゼントしなくてよろしいですか？";
        }

    }

    public void SelectItemOK() {

        // A tap after OK or NO, while the window waits to close, does nothing.
        if (IsInvoking("DestroyWindow")) return;

        if (itemFlg)
        {

            GameObject.Find("BirthEvent").SendMessage("RemovePresentItem",selectItemData);

            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            Invoke("DestroyWindow", Constant.SOUND_WAIT);

        }
        else {

            // Sends ExpendGold with the stored amount, which can be 0.
            GameObject.Find("BirthEvent").SendMessage("ExpendGold", selectGold);

            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // The close is delayed by Constant.SOUND_WAIT so the button sound finishes first.
            Invoke("DestroyWindow", Constant.SOUND_WAIT);

        }
    }

    public void SelectNO() {

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

        Invoke("DestroyWindow", Constant.SOUND_WAIT);
    }

    private void DestroyWindow() {

        Destroy(this.gameObject);
    }
}
