/*
 * Popup used both for the shop's shortage notices and for its purchase confirmation. When
 * confirmed, it sends the chosen item back to the shop window by name and closes itself after
 * Constant.SOUND_WAIT.
 */
using UnityEngine;
using UnityEngine.UI;

public class KakinShopAlert : MonoBehaviour {

    public Text text;

    private SaveData.MyItemData selectItemData;
	// Use this for initialization
	void Start () {
        transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
    }

    /// <summary>
    /// 購入アイテムをセット
    /// </summary>
    /// <param name="itemData"></param>
    public void SetBuyItemMsg(SaveData.MyItemData itemData)
    {
        selectItemData = itemData;
        // Writes to the child named "Text" found by transform lookup rather than through the text
        // field.
        transform.Find("Text").GetComponent<Text>().text = "【"+itemData.itemDetail.item_name + "】\r\nをクリスタルの原石と交換します。\r\nよろしいですか？";

    }
    //アイテム購入
    public void BuyKakinItemOK()
    {
        // SendMessage reaches KakinShopManager.BuyKakinItem, which takes this name in Awake; the
        // purchase runs before this popup closes.
        GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW).SendMessage("BuyKakinItem", selectItemData);
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        Invoke("DestroyWindow", Constant.SOUND_WAIT);
    }
    //購入拒否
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
