/*
 * Confirmation popup for an item. SetSelectItme sets the prompt text from the item's type. The OK
 * and NO handlers play a button sound and destroy the popup after Constant.SOUND_WAIT seconds, so
 * the sound can play first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAlert : MonoBehaviour {

	public Text text;
	private SaveData.MyItemData selectItemData;


	void Start () {
		
		// GameObject ui_popup_place のオブジェクトの子にする
		this.transform.SetParent (GameObject.Find ("ui_popup_place").transform, false); 
	}

	public void SetSelectItme(SaveData.MyItemData itemData){
		selectItemData = itemData;

		// Only types 0 (equip) and 1 (use) set the text; any other type leaves the label as it
		// was.
		switch (selectItemData.itemDetail.item_type) {

		case 0:
			text.text = "【" + selectItemData.itemDetail.item_name + "】\r\nを装備します。\r\nよろしいですか？";
			break;

		case 1:
			text.text = "【" + selectItemData.itemDetail.item_name + "】\r\nを使用します。\r\nよろしいですか？";
			break;
		}
	}

	public void UseItemOK(){
		// The item window is found by name at click time, and SendMessage needs it to have a
		// UseItem method.
		GameObject.Find (Constant.GO_MAIN_ITEM_WINDOW).SendMessage ("UseItem" , selectItemData);
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke ("DestroyWindow" , Constant.SOUND_WAIT);
	}

	public void EquipItemOK(){
		GameObject.Find (Constant.GO_MAIN_ITEM_WINDOW).SendMessage ("EquipItem" , selectItemData);
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke ("DestroyWindow" , Constant.SOUND_WAIT);
	}

	public void SelectNO(){
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke ("DestroyWindow" , Constant.SOUND_WAIT);
	}

	private void DestroyWindow(){
		Destroy (gameObject);
	}
}
