/*
 * Popup placed under ui_popup_place with a fixed name. Closing it tells the crystal shop to run
 * CrystalReward, then destroys the popup.
 */
using UnityEngine;

public class CrystalRewardWindow : MonoBehaviour
{
    void Awake()
    {
        // マトリョーシカ対策
        this.gameObject.name = "CrystalRewardWindow";

        this.gameObject.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
    }

    /// <summary>
    /// クリスタル購入完了ウィンドウ閉じる
    /// </summary>
    public void OnClickClose()
    {
        GameObject.Find(Constant.GO_MAIN_CRYSTALSHOP).GetComponent<CrystalShop>().CrystalReward();
        Destroy(this.gameObject);
    }
}
