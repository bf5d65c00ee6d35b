using UnityEngine;
#if UNITY_IOS || UNITY_ANDROID
using GoogleMobileAds.Api;
#endif

public class AdmobManager : MonoBehaviour {
	#if UNITY_IOS || UNITY_ANDROID
	private InterstitialAd interstitial;
	public string Android_Banner;
	public string ios_Banner;
	private BannerView banner;
	private int countInter = 0;
	#endif
	
	void Awake(){
		if(PlayerPrefs.GetInt("koukokuflg") == 1){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		MakeInterstatial();
		ShowBanner();
	}

	public void ShowBanner(){
	#if UNITY_IOS || UNITY_ANDROID
	#if UNITY_IOS
		string ad_id = ios_Banner;
	#else
		string ad_id = Android_Banner;
	#endif

		banner = new BannerView(ad_id, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		Debug.Log("Admobでるよ");
        banner.LoadAd(request);
	#endif
	}
	
	
	private void MakeInterstatial()
	{
	#if UNITY_IOS || UNITY_ANDROID
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_ID");
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
		interstitial.OnAdClosed += HandleInterstitialClosed;
	#endif
	}
	
	public void ShowInterstatial(){
		#if UNITY_IOS || UNITY_ANDROID
			if(interstitial.IsLoaded()){
				interstitial.Show();
			}
		#endif
	}

	public void ShowInterstatialForAdventure(){
		#if UNITY_IOS || UNITY_ANDROID
		if(interstitial.IsLoaded()){
			interstitial.Show();
		}
		#endif
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args){
	#if UNITY_IOS || UNITY_ANDROID
		interstitial.OnAdClosed -= HandleInterstitialClosed;
		interstitial.Destroy();
	#endif
		MakeInterstatial();
	}
}
