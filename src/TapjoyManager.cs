/*
 * Turns Tapjoy offer-wall currency into in-game crystals. InitTapjoy creates the "PurchaseAds"
 * placement, requests its content when the SDK is connected, and asks for the currency balance. A
 * balance above zero is added to GameData.crystal, saved, and then spent on Tapjoy. When the offer
 * wall is dismissed, content is requested again and CheckBalance fetches the balance after five
 * seconds.
 */
using UnityEngine;
using System.Collections;
using TapjoyUnity;
using System.Collections.Generic;

public class TapjoyManager : MonoBehaviour 
{
	private TJPlacement offerWallP;
	
	// Use this for initialization
	void Start () 
	{
	}

	
	public void InitTapjoy(){
		
		offerWallP = TJPlacement.CreatePlacement("PurchaseAds");
		TJPlacement.OnContentDismiss += this.HandlePlacementDismiss;
		if (Tapjoy.IsConnected) 
		{
			offerWallP.RequestContent();
		} else {
			Debug.LogWarning("Tapjoy SDK must be connected before you can request content.");
		}
		// Collects any currency earned before this point.
		GetBalance();
	}

	public void HandlePlacementDismiss(TJPlacement placement)
    {
        // check if tapjoy sdk is still connected in case user has chosen to exit the app and go to
        // the app store from the display ad/offer wall
        if (Tapjoy.IsConnected) 
        {
            offerWallP.RequestContent();
        } else {
            Debug.LogWarning("Tapjoy SDK must be connected before you can request content.");
        }
        // オファーウォールで貯めた分を少し待ってから受け取る
        StartCoroutine("CheckBalance");
    }
	
	public void GetBalance(){
		Tapjoy.GetCurrencyBalance();
		// Removing before adding keeps one subscription per handler however often GetBalance runs,
		// so each response credits crystals only once.
		Tapjoy.OnGetCurrencyBalanceResponse -= this.HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponse += this.HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= this.HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += this.HandleGetCurrencyBalanceResponseFailure;
	}
	
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		if(balance > 0){
			// Crystals are saved before the spend request, so the local credit stands whatever the
			// spend result.
			GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().crystal += balance;
			GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().Save();
			
			// Spending the full amount brings the Tapjoy balance back to zero, so the next fetch
			// returns only newly earned currency. With a balance of 30, crystals rise by 30 and 30
			// is spent.
			Tapjoy.SpendCurrency( balance);
			Tapjoy.OnSpendCurrencyResponse -= this.HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponse += this.HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure -= this.HandleSpendCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponseFailure += this.HandleSpendCurrencyResponseFailure;
		}
	}

	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
	}

	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}
	
	public void ShowOfferWall(){
		// offerWallP is assigned in InitTapjoy, which must run before this.
		if (offerWallP.IsContentReady()) {
            offerWallP.ShowContent();
		}
        else {
            Debug.Log("Code to handle situation where content is not ready goes here");
        }
	}
	
	IEnumerator CheckBalance(){
		// The wait gives Tapjoy time to credit currency earned on the offer wall before the
		// balance is fetched.
		yield return new WaitForSeconds(5f);
		// Goes through the TapjoyManager on the object tagged AdManager rather than this instance.
		GameObject.FindGameObjectWithTag("AdManager").GetComponent<TapjoyManager>().GetBalance();
	}
}
