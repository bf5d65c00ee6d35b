/*
 * Declares Nend key and spot constants for Android and iOS, plus a counter. Start and both view
 * methods have empty bodies, so nothing is shown yet.
 */
using UnityEngine;
using NendUnityPlugin.AD;

public class NendInterstitialManager : MonoBehaviour 
{
	private const string API_KEY_ANDROID = "YOUR_NEND_API_KEY_ANDROID";
	private const string API_KEY_IOS = "YOUR_NEND_API_KEY_IOS";
	private const string SPOT_ID_ANDROID = "YOUR_NEND_SPOT_ID_ANDROID";
	private const string SPOT_ID_IOS = "YOUR_NEND_SPOT_ID_IOS";
	
	private int countInter = 0;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	//広告です
	public void ViewInterstatial_Adv(){
	}
	
	//予定表での広告です
	public void ViewInterstatial_Schedule(int viewCount){
	}

}
