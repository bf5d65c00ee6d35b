// Stand-in for the Adfurikun movie ad plug-in (no ad service here): movies are always prepared; playing
// one shows nothing and answers through the callback message of the registered object on later
// frames, as the plug-in does: an ArrayList [(int)status, appId, adnetworkKey].
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { READY, START, FINISH, ERROR }

	GameObject srcObject;

	public void setMovieRewardSrcObject(GameObject obj) { srcObject = obj; }

	public bool isPreparedMovieReward() { return true; }

	public void playMovieReward()
	{
		StartCoroutine(AdfurikunStandIn.Answer(() => srcObject, "MovieRewardCallback", (int)ADF_MovieStatus.FINISH));
	}
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { START, FINISH, CLOSE, ERROR }

	GameObject srcObject;

	public void setMovieInterstitialSrcObject(GameObject obj) { srcObject = obj; }

	public bool isPreparedMovieInterstitial() { return true; }

	public void playMovieInterstitial()
	{
		StartCoroutine(AdfurikunStandIn.Answer(() => srcObject, "MovieInterstitialCallback", (int)ADF_MovieStatus.FINISH, (int)ADF_MovieStatus.CLOSE));
	}
}

static class AdfurikunStandIn
{
	// Sends each status on a frame of its own, starting with the next frame.
	public static IEnumerator Answer(System.Func<GameObject> target, string method, params int[] states)
	{
		foreach (int state in states) {
			yield return null;
			GameObject go = target();
			if (go != null) go.SendMessage(method, new ArrayList { state, "", "" });
		}
	}
}
