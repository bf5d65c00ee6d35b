/*
 * Plays Adfurikun reward movies and grants the matching reward when one finishes. A click handler
 * stores the reward kind and starts ShowMovieReward, which polls every half second until a movie
 * is prepared and then plays it. The utility calls MovieRewardCallback on this object. On FINISH
 * the stored kind picks the adventure, gold or crystal handler; on ERROR the movie is played
 * again.
 */
using UnityEngine;
using System.Collections;

public class RewardMovieManager : MonoBehaviour 
{
	private AdfurikunMovieRewardUtility adfuriUtil;
	private UIManager ui;
	private GameData gameData;
	/// <summary>
	/// Holds the kind chosen by the last click until FINISH reads it; before any click it is
	/// ADVENTURE, the first enum value.
	/// </summary>
	private REWARD_TYPE rewardType;
	
	// Use this for initialization
	void Start () 
	{
		adfuriUtil = GameObject.FindGameObjectWithTag("MovieReward").GetComponent<AdfurikunMovieRewardUtility>();
		adfuriUtil.setMovieRewardSrcObject(gameObject);
		ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}
	
	
	public void MovieRewardCallback(ArrayList vars){
		Debug.Log("MovieRewardCallback");
		int status				= (int)vars[0];
		string appId			= (string)vars[1];
		string message			= (string)vars[2];
		switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)status) {
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.READY:
				break;
			
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:
				break;
			
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH:
				if(rewardType == REWARD_TYPE.ADVENTURE){
					HandlerMoviewCompelete_Adventure();
				}else if(rewardType == REWARD_TYPE.GOLD){
					HandlerMoviewCompelete_Gold();
				}else{
					// CRYSTAL reaches this branch.
					HandlerMoviewCompelete_Crystal();
				}
				
				break;
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ERROR:
				adfuriUtil.playMovieReward();
				break;
			default:
				return;
		}
	}
	
	public void OnClickShowMovie_Adventure(){
		rewardType = REWARD_TYPE.ADVENTURE;
		StartCoroutine("ShowMovieReward");
	}
	
	public void OnClickShowMovie_Gold(){
		rewardType = REWARD_TYPE.GOLD;
		StartCoroutine("ShowMovieReward");
	}

	public void OnClickShowMovie_Crystal(){
		rewardType = REWARD_TYPE.CRYSTAL;
		StartCoroutine("ShowMovieReward");
	}
	
	IEnumerator ShowMovieReward(){
		// There is no timeout; the loop waits as long as no movie becomes prepared.
		while (!adfuriUtil.isPreparedMovieReward()) {
			yield return new WaitForSeconds(0.5f);
		}
		adfuriUtil.playMovieReward();
	}
	
	private void HandlerMoviewCompelete_Adventure(){
		Screen.orientation = ScreenOrientation.Portrait;
		ui.CloseRewardButton();
		// Moving the last adventure time back by ADV_RESET_TIME hours makes the wait count as
		// already over; with a reset time of 3, the stored time becomes three hours ago.
		gameData.advLastDate = System.DateTime.Now.AddHours(-1 * Constant.ADV_RESET_TIME);
		// 保存しておく
		gameData.SaveAdvParty();
		System.DateTime now = System.DateTime.Now;
		// Stored as the string form of DateTime.ToBinary, so a reader must parse a long and use
		// DateTime.FromBinary.
		PlayerPrefs.SetString("advRewardTime", now.ToBinary().ToString());
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ShowToast("冒険待機時間がリセットされました！");
		if (GameObject.Find("AdvRewardWindow")) {
			Destroy(GameObject.Find("AdvRewardWindow"));
		}
	}
	
	private void HandlerMoviewCompelete_Gold(){
		Screen.orientation = ScreenOrientation.Portrait;
		ui.CloseGoldRewardButton();
		gameData.money += 2000;
		// Records the game year in which the gold reward was taken.
		PlayerPrefs.SetInt("GoldRewardYear", gameData.year);
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ShowToast("2000Goldを手に入れました！");
		// 保存しておく
		gameData.Save();
		if (GameObject.Find("GoldRewardWindow")) {
			Destroy(GameObject.Find("GoldRewardWindow"));
		}
	}
	
	private void HandlerMoviewCompelete_Crystal(){
		Screen.orientation = ScreenOrientation.Portrait;
		GameObject.Find(Constant.GO_MAIN_CRYSTALSHOP).GetComponent<CrystalShop>().ShowCrystalRewardWindow();
	}

	private enum REWARD_TYPE{ADVENTURE, GOLD, CRYSTAL,}
}
