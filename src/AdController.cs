/*
 * Chooses which ad network serves each interstitial slot, and how often the schedule slot fires,
 * from text fetched at startup. Start launches StartAd, which downloads the network list and then
 * the view count. A failed or blank download falls back to AdMob and a count of 10. The Show
 * methods then call either the AdmobManager found by tag or the Adfurikun interstitial utility,
 * which reports back through MovieInterstitialCallback.
 */
using UnityEngine;
using System.Collections;
using TapjoyUnity;

public class AdController : MonoBehaviour
{
    public string scheduleAd;
	public string adventureAd;
	public string firstAd;
	public string bannerAd;
	public int viewCount;
	public int advViewCount;
	
	private string adFile;
	private string adCountFile;
	private string adAdvCountFile;
	
	/// <summary>
	/// Counts calls to ShowScheduleInterstitial for as long as this object lives; nothing here
	/// resets it.
	/// </summary>
	private int countInter = 0;
	
	private AdfurikunMovieInterstitialUtility adfuriInste;
 	
    // Use this for initialization
    void Start()
    {
		// Kept across scene loads so the fetched choices and countInter survive scene changes.
		DontDestroyOnLoad(gameObject);
		
		adFile = Constant.AD_CTRL;
		adCountFile = Constant.AD_VIEW_COUNT;
		adAdvCountFile = Constant.AD_ADV_VIEW_COUNT;
	
		StartCoroutine(StartAd());
		
		// Runs while the downloads are still pending. Registering this object lets the utility
		// send MovieInterstitialCallback here.
		adfuriInste = GameObject.FindGameObjectWithTag("AdfuriInterstitial").GetComponent<AdfurikunMovieInterstitialUtility>();
		adfuriInste.setMovieInterstitialSrcObject(gameObject);
    }
	
	IEnumerator StartAd(){
		// Each nested coroutine is awaited, so the count download starts only after the network
		// list has been applied.
		yield return StartCoroutine("GetAdController");
		yield return StartCoroutine("GetAdViewCount");
		yield return new WaitForSeconds(0.0f);
		ViewBanner();
	}

	void ViewBanner(){
		if(PlayerPrefs.GetInt("koukokuflg") == 1){
			return;
		}
	}
	
	
	IEnumerator GetAdController(){
		WWW www = new WWW(adFile);
		yield return www;
				
		if (!string.IsNullOrEmpty(www.error)) {
			scheduleAd = Constant.AD_ADMOB;
			adventureAd = Constant.AD_ADMOB;
			firstAd = Constant.AD_ADMOB;
			yield break;
		}

		if(www.text == null || www.text.Trim() == string.Empty){
			scheduleAd = Constant.AD_ADMOB;
			adventureAd = Constant.AD_ADMOB;
			firstAd = Constant.AD_ADMOB;
		}else{
			// Fields are assigned by position: text "A,B,C" gives schedule A, adventure B and
			// first C. Split does not trim, so a trailing newline stays on the third name, which
			// then matches no case and takes the AdMob default. Any count other than three sets
			// all slots to AD_ADMOB.
			string[] ads = www.text.Split(',');
			if(ads.Length == 3){
				scheduleAd = ads[0];
				adventureAd = ads[1];
				firstAd = ads[2];
			}else{
				scheduleAd = Constant.AD_ADMOB;
				adventureAd = Constant.AD_ADMOB;
				firstAd = Constant.AD_ADMOB;
			}
		}

		Debug.Log(scheduleAd + ":" + adventureAd + ":" + firstAd);
	}
	
	IEnumerator GetAdViewCount(){
		WWW www = new WWW(adCountFile);
		yield return www;
				
		if (!string.IsNullOrEmpty(www.error)) {
			viewCount = 10;
			yield break;
		}

		if(www.text == null || www.text.Trim() == string.Empty){
			viewCount = 10;
		}else{
			// int.Parse accepts surrounding whitespace but throws on any other non-digit text.
			viewCount = int.Parse(www.text);
		}
	}
	
	IEnumerator GetAdAdvViewCount(){
		WWW www = new WWW(adAdvCountFile);
		yield return www;
				
		if (!string.IsNullOrEmpty(www.error)) {
			advViewCount = 1;
			yield break;
		}
		
		if(www.text == null || www.text.Trim() == string.Empty){
			advViewCount = 1;
		}else{
			advViewCount = int.Parse(www.text);
		}
	}
	
	public void ShowScheduleInterstitial(){
		countInter++;
		
		// With viewCount 10 an ad shows on calls 10, 20, 30 and so on; with 1 it shows on every
		// call.
		if(countInter % viewCount == 0){
			switch(scheduleAd){
				case Constant.AD_ADMOB:
					GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
					break;
				case Constant.AD_ADFURI:
					// Plays only if a movie is already prepared; otherwise this turn is skipped
					// and the count still advances.
					if(adfuriInste.isPreparedMovieInterstitial()) {
						adfuriInste.playMovieInterstitial();
					}
					break;
				default:
					GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
					break;
			}
		}
	}

	public void ShowAdventureInterstitial(){
		switch(adventureAd){
			case Constant.AD_ADMOB:
				GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
				break;
			case Constant.AD_ADFURI:
				if(adfuriInste.isPreparedMovieInterstitial()) {
					adfuriInste.playMovieInterstitial();
				}
				break;
			default:
				GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
				break;
		}
			
	}
	
	public void ShowFirstInterstitial(){
		switch(firstAd){
			case Constant.AD_ADMOB:
				GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
				break;
			case Constant.AD_ADFURI:
				if(adfuriInste.isPreparedMovieInterstitial()) {
					adfuriInste.playMovieInterstitial();
				}
				break;
			default:
				GameObject.FindGameObjectWithTag("AdmobManager").GetComponent<AdmobManager>().ShowInterstatial();
				break;
		}
	}
	
	/// <summary>
	/// vars holds status, app id and message in that order; only ERROR acts, putting the screen
	/// back to portrait.
	/// </summary>
	public void MovieInterstitialCallback(ArrayList vars){
		int status				= (int)vars[0];
		string appId			= (string)vars[1];
		string message			= (string)vars[2];
		switch ((AdfurikunMovieInterstitialUtility.ADF_MovieStatus)status) {
			case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.START:
				break;
			
			case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FINISH:
				break;
			
			
			case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.CLOSE:
				break;
			
			case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ERROR:
				Screen.orientation = ScreenOrientation.Portrait;
				break;
			default:
				return;
		}
	}
}
