/*
 * Buy and sell buttons on a shop row send their own GameObject by SendMessage to the window named
 * Constant.GO_MAIN_SHOP_WINDOW, whose ShopManager checks the item and opens a popup.
 */
using UnityEngine;

// ----------------------------------------
//
//    買う・売るボタンの処理スクリプト
//
// ----------------------------------------

public class ShopProcess : MonoBehaviour {

    void Start () {
        this.transform.localScale = Vector3.one;
    }

    // 購入ボタンを押したときの処理
    public void BuyItem () {
        GameObject.Find (Constant.GO_MAIN_SHOP_WINDOW).SendMessage ("BuyItemProcess", gameObject);
    }
    // 売却ボタンを押したときの処理
    public void SellItem () {
        GameObject.Find (Constant.GO_MAIN_SHOP_WINDOW).SendMessage ("SellItemProcess", gameObject);
    }
}
