/*
 * Lists the costumes for the daughter's current step and redraws the list from gameData after
 * every change. Tapping an owned costume dresses it at once. Tapping an unowned one checks
 * crystals and opens the confirm set, with selectNo carrying the choice to BuyClothesOK. Dressing
 * stores costumeNo, updates the on-screen character when it exists, and saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Clothes window of the crystal shop: lists COSTUME_IMG_NAME for the daughter's step, buys a
/// costume not owned yet (costumeAry) with crystals after a confirm, and dresses an owned one
/// (costumeNo, 0 for her usual clothes).
/// </summary>
public class KakinClothesWindow : MonoBehaviour
{
	public GameObject clothesList;     // 項目プレハブ（子：icon, itemName, price, equiped）
	public GameObject scrollBase;
	public GameObject shortageAlert;  // 原石不足アラートプレハブ（KakinShopAlert）
	public GameObject confirmSet;     // 購入確認（OK→BuyClothesOK、NO→BuyClothesNO）
	public Text confirmText;

	private GameData gameData;
	/// <summary>
	/// Set in SelectClothes just before the confirm opens, and read by BuyClothesOK.
	/// </summary>
	private int selectNo;

	void Awake()
	{
		// UIManager closes this window by this name.
		name = Constant.GO_MAIN_KAKINCLOTHES_WINDOW;
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}

	void Start()
	{
		confirmSet.SetActive(false);
		ViewClothesList();
	}

	// 衣装の一覧を表示する（娘の今のステップの衣装）
	private void ViewClothesList()
	{
		// Old rows are destroyed at frame end, so new rows are appended beside them until then.
		foreach (Transform child in scrollBase.transform)
		{
			Destroy(child.gameObject);
		}

		// COSTUME_IMG_NAME is two-dimensional, with the step as the first index and the costume
		// number as the second, so the row count is the length of dimension 1.
		for (int i = 0; i < Constant.COSTUME_IMG_NAME.GetLength(1); i++)
		{
			GameObject itemSet = Instantiate(clothesList, scrollBase.transform, false);
			itemSet.name = "Clothes_" + i;
			itemSet.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.CHARACTOR_BODY_PATH + Constant.COSTUME_IMG_NAME[gameData.activeGirl.step, i]);
			itemSet.transform.Find("itemName").GetComponent<Text>().text = GetClothesName(i);
			// An owned costume shows the owned label in place of its price.
			itemSet.transform.Find("price").GetComponent<Text>().text = IsOwned(i) ? "所持" : Constant.KAKIN_CLOTHES_PRICE.ToString();
			itemSet.transform.Find("equiped").GetComponent<Image>().enabled = (gameData.costumeNo == i);
			int no = i;
			itemSet.GetComponent<Button>().onClick.AddListener(() => SelectClothes(no));
		}
		scrollBase.GetComponent<RectTransform>().sizeDelta = new Vector2(420.0f, 100 * Constant.COSTUME_IMG_NAME.GetLength(1));
	}

	private string GetClothesName(int no)
	{
		return no == 0 ? "いつもの服" : "衣装 その" + no;
	}

	// 0（いつもの服）はいつでも着られる
	private bool IsOwned(int no)
	{
		// Costume 0 never reads costumeAry, so it counts as owned even when its flag is false.
		return no == 0 || gameData.costumeAry[no];
	}

	// 項目を選んだ：持っていれば着替え、なければ購入確認
	public void SelectClothes(int no)
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

		if (IsOwned(no))
		{
			ChangeClothes(no);
			return;
		}

		// With fewer crystals than KAKIN_CLOTHES_PRICE, only the shortage alert opens, and
		// selectNo keeps its old value.
		if (gameData.crystal < Constant.KAKIN_CLOTHES_PRICE)
		{
			GameObject alertSet = Instantiate(shortageAlert);
			alertSet.GetComponent<KakinShopAlert>().text.text = "クリスタルの原石が足りません";
			return;
		}

		selectNo = no;
		confirmText.text = "【" + GetClothesName(no) + "】\r\nをクリスタルの原石" + Constant.KAKIN_CLOTHES_PRICE + "個と交換します。\r\nよろしいですか？";
		confirmSet.SetActive(true);
	}

	public void BuyClothesOK()
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		confirmSet.SetActive(false);

		// Crystals are taken and ownership is set before dressing; ChangeClothes then saves both
		// together.
		gameData.crystal -= Constant.KAKIN_CLOTHES_PRICE;
		gameData.costumeAry[selectNo] = true;

		ChangeClothes(selectNo);
	}

	public void BuyClothesNO()
	{
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
		confirmSet.SetActive(false);
	}

	// 着替えてメイン画面の娘も着替えさせる
	private void ChangeClothes(int no)
	{
		gameData.costumeNo = no;
		GameObject chara = GameObject.Find("chara");
		// The main screen character is optional; without an object named "chara", only the saved
		// data changes.
		if (chara)
		{
			chara.GetComponent<CharactorTap>().ChangeCostume(gameData.activeGirl.step, no);
		}
		gameData.SaveAllData();

		ViewClothesList();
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
		// This window slides right to x 448 and destroys itself when done, while the select window
		// slides back to x 0; both moves take 0.2 s.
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
