/*
 * Sells four consumable crystal packs through Unity IAP, and also offers a once-a-day video reward
 * and an offer wall. Awake sets up the window. If a previous shop window already initialised the
 * static store controller, it shows cached prices at once; otherwise it starts IAP initialisation.
 * OnInitialized stores the controller, copies localized prices into GameData and hides loadFilter.
 * OnClickPurchase maps a button index to a product ID, and ProcessPurchase later adds the matching
 * crystals to GameData and saves. The crystal count, the price strings and the last video date all
 * live in the shared GameData.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CrystalShop : MonoBehaviour, IStoreListener
{
    private GameData gameData;
    public GameObject loadFilter;
    /// <summary>
    /// Static so it outlives this window: the shop is destroyed on close, and reopening it reuses
    /// this controller instead of initialising IAP again.
    /// </summary>
    private static IStoreController m_StoreController;      // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public Text[] priceTexts;
    public GameObject movieCrystalSet;
    public GameObject crystalRewardWindow;
    /// <summary>
    /// Handed to the Google Play configuration in InitializePurchasing.
    /// </summary>
    private static string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    /// <summary>
    /// Internal product IDs, used by OnClickPurchase, the store lookup and ProcessPurchase.
    /// </summary>
    private static string crystal_10 = "crystal_10";
    private static string crystal_55 = "crystal_55";
    private static string crystal_120 = "crystal_120";
    private static string crystal_400 = "crystal_400";
    /// <summary>
    /// Google Play IDs, each registered under the internal ID with the same pack size in
    /// InitializePurchasing.
    /// </summary>
    private static string productName_10 = "crystal_x10";
    private static string productName_55 = "crystal_x55";
    private static string productName_120 = "crystal_x120";
    private static string productName_400 = "crystal_x400";

    /// <summary>
    /// ■課金処理
    /// </summary>
    public void OnClickPurchase(int no)
    {
        // Index 0 to 3 selects the 10, 55, 120 or 400 pack. Any other index leaves the ID empty,
        // so BuyProductID finds no product and only logs.
        string productID = string.Empty;
        switch (no)
        {
            case 0:
                productID = crystal_10;//課金IDをセット
                break;
            case 1:
                productID = crystal_55;
                break;
            case 2:
                productID = crystal_120;
                break;
            case 3:
                productID = crystal_400;
                break;
        }
        BuyProductID(productID);
    }

    private void Awake()
    {
        name = Constant.GO_MAIN_CRYSTALSHOP;
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

        // Runs before the store check, so the video button is set correctly even while loadFilter
        // still covers the window.
        CheckCrystalMovieButton();

        // loadFilter stays active until OnInitialized hides it. OnInitializeFailed only logs, so
        // after a failure it remains shown.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        else
        {
            // These prices come from GameData, as stored by an earlier OnInitialized, not from the
            // controller itself.
            SetPurchasePrice();
            loadFilter.SetActive(false);
        }
    }


    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(publicKey);

        builder.AddProduct(crystal_10, ProductType.Consumable, new IDs() { { productName_10, GooglePlay.Name } });
        builder.AddProduct(crystal_55, ProductType.Consumable, new IDs() { { productName_55, GooglePlay.Name } });
        builder.AddProduct(crystal_120, ProductType.Consumable, new IDs() { { productName_120, GooglePlay.Name } });
        builder.AddProduct(crystal_400, ProductType.Consumable, new IDs() { { productName_400, GooglePlay.Name } });
        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both fields are set together only in OnInitialized, so a null in either means
        // initialisation has not finished.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // WithID looks up the internal ID, e.g. "crystal_55", not the Google Play ID.
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // This only starts the store flow. Crystals are granted later in
                    // ProcessPurchase, and failures arrive in OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only through the Apple extension; on every other platform it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Product i of products.all is written to slot i, so crystalPrice_platform must be at
        // least as long as the product list. SetPurchasePrice then shows the slots in that same
        // order on priceTexts.
        for (int i = 0; i < controller.products.all.Length; i++)
        {
            gameData.crystalPrice_platform[i] = controller.products.all[i].metadata.localizedPriceString;
        }
        SetPurchasePrice();
        loadFilter.SetActive(false);
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal match on the internal ID. Each branch adds its pack size, e.g. crystal_120
        // raises gameData.crystal by 120. The 55, 120 and 400 packs also log an analytics event
        // when GoogleAnalytics.instance exists.
        if (String.Equals(args.purchasedProduct.definition.id, crystal_10, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            gameData.crystal += 10;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, crystal_55, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogEvent("課金", "クリスタル55個");
            }

            gameData.crystal += 55;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, crystal_120, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogEvent("課金", "クリスタル120個");
            }

            gameData.crystal += 120;            
        }
        else if (String.Equals(args.purchasedProduct.definition.id, crystal_400, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogEvent("課金", "クリスタル400個");
            }

            gameData.crystal += 400;           
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
     
        //保存する
        gameData.Save();
        
        // The save runs for every product, unrecognised ones included. Returning Complete tells
        // Unity IAP the purchase is finished, so it is not handed back as pending.
        return PurchaseProcessingResult.Complete;

    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID, e.g. "crystal_x55", rather than the internal one.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// 価格データセット(タプル抜け防止)
    /// </summary>
    private void SetPurchasePrice()
    {
        // Loops over the price array's length, so priceTexts needs at least as many entries.
        for (int i = 0; i < gameData.crystalPrice_platform.Length; i++)
        {
            priceTexts[i].text = gameData.crystalPrice_platform[i];
        }
    }

    /// <summary>
    /// クリスタル動画ボタンを表示するか非表示にするか
    /// </summary>
    private void CheckCrystalMovieButton()
    {
        movieCrystalSet.SetActive(false);
        DateTime today = DateTime.Today;
        // Strictly later than the stored date. Once CrystalReward stores today, the button stays
        // hidden for the rest of the day and reappears from the next day.
        if (today > gameData.crystalMovieTime)
        {
            movieCrystalSet.SetActive(true);
        }
    }

    public void OnClickTapjoy()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        GameObject.FindGameObjectWithTag("AdManager").GetComponent<TapjoyManager>().ShowOfferWall();
    }

    public void OnClickMovieCrystal()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        GameObject.FindGameObjectWithTag("MovieController").GetComponent<RewardMovieManager>().OnClickShowMovie_Crystal();
    }

    public void ShowCrystalRewardWindow()
    {
        // Forces portrait orientation before spawning the reward window prefab.
        Screen.orientation = ScreenOrientation.Portrait;
        Instantiate(crystalRewardWindow);
    }

    /// <summary>
    /// クリスタル動画報酬
    /// </summary>
    public void CrystalReward()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        movieCrystalSet.SetActive(false);
        // Grants one crystal per watched video. The stored date is what CheckCrystalMovieButton
        // compares against the next time the shop opens.
        gameData.crystal += 1;
        gameData.crystalMovieTime = DateTime.Today;
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ShowToast("クリスタルの原石を1つ手に入れました。");
        // 保存しておく
        gameData.Save();
    }

    public void OnClickClose()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);
        DestroyWindow();
    }

    public void DestroyWindow()
    {
        Destroy(gameObject);
    }
}
