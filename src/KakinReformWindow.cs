/*
 * Lists every room reform background and redraws the list from gameData after each change. An
 * owned room is applied at once. An unowned one needs enough crystals and a confirm, with selectNo
 * holding the choice until BuyReformOK. Applying a room stores reformNo, swaps the GameManager's
 * main background sprite and saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Room reform window of the crystal shop: lists REFORM_BG_IMG_NAME, buys a room not owned yet
/// (reformAry) with crystals after a confirm, and puts an owned one on (reformNo, 0 for none).
/// </summary>
public class KakinReformWindow : MonoBehaviour
{
	public GameObject reformList;     // 項目プレハブ（子：icon, itemName, price, equiped）
	public GameObject scrollBase;
	public GameObject shortageAlert;  // 原石不足アラートプレハブ（KakinShopAlert）
	public GameObject confirmSet;     // 購入確認（OK→BuyReformOK、NO→BuyReformNO）
	public Text confirmText;

	private GameData gameData;
	/// <summary>
	/// Written by SelectReform just before the confirm opens, and read by BuyReformOK.
	/// </summary>
	private int selectNo;

	void Awake()
	{
		// UIManager closes this window by this name.
		name = Constant.GO_MAIN_KAKINREFORM_WINDOW;
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}

	void Start()
	{
		confirmSet.SetActive(false);
		ViewReformList();
	}

	// 改装の一覧を表示する
	private void ViewReformList()
	{
		foreach (Transform child in scrollBase.transform)
		{
			Destroy(child.gameObject);
		}

		// There is one row per entry of REFORM_BG_IMG_NAME; the icon is the same sprite that
		// ChangeReform later puts on the main background.
		for (int i = 0; i < Constant.REFORM_BG_IMG_NAME.Length; i++)
		{
			GameObject itemSet = Instantiate(reformList, scrollBase.transform, false);
			itemSet.name = "Reform_" + i;
			itemSet.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.REFROM_IMG_PATH + Constant.REFORM_BG_IMG_NAME[i]);
			itemSet.transform.Find("itemName").GetComponent<Text>().text = GetReformName(i);
			itemSet.transform.Find("price").GetComponent<Text>().text = IsOwned(i) ? "所持" : Constant.KAKIN_REFORM_PRICE.ToString();
			itemSet.transform.Find("equiped").GetComponent<Image>().enabled = (gameData.reformNo == i);
			int no = i;
			itemSet.GetComponent<Button>().onClick.AddListener(() => SelectReform(no));
		}
		// The content height is 100 per row, e.g. 5 rooms give 500.
		scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(420.0f, 100 * Constant.REFORM_BG_IMG_NAME.Length);
	}

	private string GetReformName(int no)
	{
		return no == 0 ? "いつものお部屋" : "お部屋 その" + no;
	}

	// 0（改装なし）はいつでも使える
	private bool IsOwned(int no)
	{
		// Room 0 is always owned without reading reformAry.
		return no == 0 || gameData.reformAry[no];
	}

	// 項目を選んだ：持っていれば模様替え、なければ購入確認
	public void SelectReform(int no)
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

		if (IsOwned(no))
		{
			ChangeReform(no);
			return;
		}

		// With too few crystals, only the shortage alert opens and the confirm set stays hidden.
		if (gameData.crystal < Constant.KAKIN_REFORM_PRICE)
		{
			GameObject alertSet = Instantiate(shortageAlert);
			alertSet.GetComponent<KakinShopAlert>().text.text = "クリスタルの原石が足りません";
			return;
		}

		selectNo = no;
		confirmText.text = "【" + GetReformName(no) + "】\r\nをクリスタルの原石" + Constant.KAKIN_REFORM_PRICE + "個と交換します。\r\nよろしいですか？";
		confirmSet.SetActive(true);
	}

	public void BuyReformOK()
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		confirmSet.SetActive(false);

		// The purchase and the new reformNo are saved together inside ChangeReform.
		gameData.crystal -= Constant.KAKIN_REFORM_PRICE;
		gameData.reformAry[selectNo] = true;

		ChangeReform(selectNo);
	}

	public void BuyReformNO()
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		confirmSet.SetActive(false);
	}

	// 模様替えしてメイン画面の背景も変える
	private void ChangeReform(int no)
	{
		gameData.reformNo = no;
		// The main screen's background changes immediately to the chosen room's sprite.
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().mainBack.sprite = Resources.Load<Sprite>(Constant.REFROM_IMG_PATH + Constant.REFORM_BG_IMG_NAME[no]);
		gameData.SaveAllData();

		ViewReformList();
	}

	//ウィンドウを閉じる
	private void DestroyWindow()
	{
		Destroy(gameObject);
	}

	// 課金選択に戻る（KakinShopManagerと同じ動き）
	public void ReturnKakinselect()
	{
		GameObject kakinWindow = GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW);
		Hashtable ht_1 = new Hashtable();
		// This window slides out to x 448 and is destroyed on completion, while the select window
		// returns to x 0 in the same 0.2 s.
		ht_1.Add("x", 448.0f);
		ht_1.Add("time", 0.2f);
		ht_1.Add("islocal", true);
		ht_1.Add("easetype", iTween.EaseType.linear);
		ht_1.Add("oncompletetarget", gameObject);
		ht_1.Add("oncomplete", "DestroyWindow");
		iTween.MoveTo(gameObject, ht_1);

		Hashtable ht_2 = new Hashtable();
		ht_2.Add("x", 0.0f);
		ht_2.Add("time", 0.2f);
		ht_2.Add("islocal", true);
		ht_2.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(kakinWindow, ht_2);
	}
}
