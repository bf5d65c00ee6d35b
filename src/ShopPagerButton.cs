using UnityEngine;

public class ShopPagerButton : MonoBehaviour {
    private ShopSellSet shopSellSet;
    private ShopManager shopManager;

	// Use this for initialization
	void Start () {
        // Requires an object named "ShopWindow" to exist when this button starts; the sheet is the one this button sits in.
        shopManager = GameObject.Find("ShopWindow").GetComponent<ShopManager>();
        shopSellSet = GetComponentInParent<ShopSellSet>();

    }
	
    // 次のページへ
    public void NextPage(){
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);
        // No range check here; the sell sheet shows or hides these buttons to keep the page valid.
        shopSellSet.ViewItemList(shopManager.sellPage + 1);
    }

    // 前のページへ
    public void PreviousPage()
    {
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);
        shopSellSet.ViewItemList(shopManager.sellPage - 1);
    }
}
