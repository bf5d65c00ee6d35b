using UnityEngine;
using socialmob;
#if UNITY_IOS || UNITY_ANDROID
using GoogleMobileAds.Api;
#endif

public class ADGManager : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
}
