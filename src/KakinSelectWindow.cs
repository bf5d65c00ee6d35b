/*
 * Menu window that opens the shop sub-windows. Awake names the object
 * Constant.GO_MAIN_KAKINSELECT_WINDOW so KakinShopManager.ReturnKakinselect can find it again.
 * Start shows a no-network popup and greys out the clothes button when gameData.clothesFlg is
 * false. Three of the open methods share one slide pattern: the new window is parented under
 * "ui_window_place" at x=448, then over 0.2 s this menu slides to x=-448 and the new window to
 * x=0, so the two swap places.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KakinSelectWindow : MonoBehaviour
{


    public GameObject kakinAppCSet;
    public GameObject networkOutSet;

    public GameObject kakinShopWindowPref;
    public GameObject reformWindowPref;
    public GameObject clothesWindowPref;
    public GameObject crystalShopWindowPref;

    private GameObject game;
    private GameData gameData;

    void Awake()
    {
        name = Constant.GO_MAIN_KAKINSELECT_WINDOW;
        game = GameObject.FindGameObjectWithTag("GameData");
        gameData = game.GetComponent<GameData>();
    }


    // Use this for initialization
    void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Instantiate(networkOutSet);
        }

        // The button stays in the layout but is tinted half grey and its Button component
        // disabled, so taps do nothing.
        if (!gameData.clothesFlg)
        {
            GameObject.Find("btnClothes").GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f);
            GameObject.Find("btnClothes").GetComponent<Button>().enabled = false;
        }
    }


    //ウィンドウを閉じる
    private void DestroyWindow()
    {
        Destroy(gameObject);
    }
    public void OpenKakinWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        // Unlike the other open methods, the crystal shop is only instantiated: it is not parented
        // or slid in here, and this menu stays in place.
        Instantiate(crystalShopWindowPref);
    }
    public void OpenKakinShopWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        GameObject kakinWindow = Instantiate(kakinShopWindowPref);
        // worldPositionStays is false, so the localPosition set next is measured in the parent's
        // space.
        kakinWindow.transform.SetParent(GameObject.Find("ui_window_place").transform, false);
        //初期位置
        kakinWindow.transform.localPosition = new Vector2(448.0f, 0.0f);

        // Both tweens use islocal, so the x values are local to the shared parent; 448 is both
        // where the new window starts and how far this menu moves left.
        Hashtable ht_1 = new Hashtable();
        ht_1.Add("x", -448.0f);
        ht_1.Add("time", 0.2f);
        ht_1.Add("islocal", true);
        ht_1.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, ht_1);
        //サブメニュー
        Hashtable ht_2 = new Hashtable();
        ht_2.Add("x", 0.0f);
        ht_2.Add("time", 0.2f);
        ht_2.Add("islocal", true);
        ht_2.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(kakinWindow, ht_2);

    }
    public void OpenKakinReformWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        GameObject reformWindow = Instantiate(reformWindowPref);
        // Same pattern as OpenKakinShopWindow, using the reform prefab.
        reformWindow.transform.SetParent(GameObject.Find("ui_window_place").transform, false);
        //初期位置
        reformWindow.transform.localPosition = new Vector2(448.0f, 0.0f);

        Hashtable ht_1 = new Hashtable();
        ht_1.Add("x", -448.0f);
        ht_1.Add("time", 0.2f);
        ht_1.Add("islocal", true);
        ht_1.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, ht_1);
        //サブメニュー
        Hashtable ht_2 = new Hashtable();
        ht_2.Add("x", 0.0f);
        ht_2.Add("time", 0.2f);
        ht_2.Add("islocal", true);
        ht_2.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(reformWindow, ht_2);
    }
    public void OpenKakinClothesWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        GameObject clothesWindow = Instantiate(clothesWindowPref);
        clothesWindow.transform.SetParent(GameObject.Find("ui_window_place").transform, false);
        //初期位置
        clothesWindow.transform.localPosition = new Vector2(448.0f, 0.0f);

        Hashtable ht_1 = new Hashtable();
        ht_1.Add("x", -448.0f);
        ht_1.Add("time", 0.2f);
        ht_1.Add("islocal", true);
        ht_1.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(gameObject, ht_1);
        //サブメニュー
        Hashtable ht_2 = new Hashtable();
        ht_2.Add("x", 0.0f);
        ht_2.Add("time", 0.2f);
        ht_2.Add("islocal", true);
        ht_2.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(clothesWindow, ht_2);
    }

}
