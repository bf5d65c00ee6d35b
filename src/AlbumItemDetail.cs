/*
 * Popup for one item's image, name and description. Awake renames it, places it under
 * ui_popup_place and logs the screen when an analytics instance exists. SetItem fills the fields,
 * and CloseItemDetail plays a sound and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumItemDetail : MonoBehaviour {

	private ItemController itemController;
	public Image itemImg;
	public Text itemTxt;
	public Text nameTxt;

	void Awake () {
		name = Constant.GO_ALBUM_DETAIL_WINDOW;
		transform.SetParent (GameObject.Find ("ui_popup_place").transform, false);

		itemController = GameObject.Find ("GameData").GetComponent<ItemController> ();

		// Google Analytics。
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("AlbumItemDetail");
		}
	}
	
	public void SetItem(ItemData.Param itemDetail) {
		itemImg.sprite = itemController.GetItemSpriteFromCD (itemDetail.item_cd);
		nameTxt.text = itemDetail.item_name;
		itemTxt.text = itemDetail.description;
	}

	public void CloseItemDetail() {
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Destroy (gameObject);
	}
}
