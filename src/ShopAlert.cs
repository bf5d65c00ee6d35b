using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop popup used for the buy and sell confirmations and for single-message alerts.
/// </summary>
public class ShopAlert : MonoBehaviour {

	public Text text;

	private SaveData.MyItemData selectItemData;

	void Start () {
		// Confirmations are made with no parent and go to the popup layer; alerts that the shop
		// made inside its window stay there.
		if (transform.parent == null) {
			transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
		}
	}

	/// <summary>
	/// 購入アイテムをセット
	/// </summary>
	public void SetBuyItemMsg(SaveData.MyItemData itemData)
	{
		selectItemData = itemData;
		text.text = "【" + itemData.itemDetail.item_name + "】\r\nを" + itemData.itemDetail.buying_price.ToString("n0") + "Gで購入します。\r\nよろしいですか？";
	}

	/// <summary>
	/// 売却アイテムをセット
	/// </summary>
	public void SetSellItemMsg(SaveData.MyItemData itemData)
	{
		selectItemData = itemData;
		text.text = "【" + itemData.itemDetail.item_name + "】\r\nを" + itemData.itemDetail.selling_price.ToString("n0") + "Gで売却します。\r\nよろしいですか？";
	}

	//アイテム購入
	public void BuyItemOK()
	{
		GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW).GetComponent<ShopManager>().BuyItem(selectItemData);
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke("DestroyWindow", Constant.SOUND_WAIT);
	}

	//アイテム売却
	public void SellItemOK()
	{
		GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW).GetComponent<ShopManager>().SellItem(selectItemData);
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke("DestroyWindow", Constant.SOUND_WAIT);
	}

	//キャンセル（アラートの閉じるボタンもこれ）
	public void SelectNO()
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		Invoke("DestroyWindow", Constant.SOUND_WAIT);
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	private void DestroyWindow()
	{
		Destroy(gameObject);
	}
}
