/*
 * Holds placement constants and a counter, and destroys its own object in Awake when PlayerPrefs
 * "koukokuflg" is 1. Its two view methods have empty bodies.
 */
using UnityEngine;
using I2iMapper;

public class InterstatialManager : MonoBehaviour 
{
	private const string IS_PUBLISHER = "YOUR_PUBLISHER_ID";
	private const string IS_MEDIA = "YOUR_MEDIA_ID";
	private const string IS_ADV_SPOT = "YOUR_ADV_SPOT_ID";
	private const string IS_SCH_SPOT = "YOUR_SCHEDULE_SPOT_ID";
	
	private int countInter = 0;
	private const int VIEWCOUNT = 10;

	
	void Awake(){
		if(PlayerPrefs.GetInt("koukokuflg") == 1){
			Destroy(gameObject);
			return;
		}
	}
	
	//広告です
	public void ViewInterstatial_Adv(){
	}
	
	//予定表での広告です
	public void ViewInterstatial_Schedule(int viewCount){
	}
}
