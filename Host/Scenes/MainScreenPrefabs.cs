// The main screen's extras that GameMainScene does not build itself: the review window
// (UIManager.reviewWindowPref, ReviewWindow) and the interstitial objects of the i-mobile and nend
// networks, which remove themselves (InterstatialManager) once the ads are bought off.
using UnityEngine;

public static class MainScreenPrefabs
{
	public static void Register(UIManager ui)
	{
		ui.reviewWindowPref = Ui.Prefab("ReviewWindow", p => {
			ReviewWindow review = p.AddComponent<ReviewWindow>();
			Ui.Text("Text", p, "いつも遊んでくれてありがとう！レビューで応援してください。");
			Ui.Button("ReviewButton", p, review.SelectReview, "レビューする");
			Ui.Button("LaterButton", p, review.SelectLater, "あとで");
		});
		new GameObject("InterstatialManager").AddComponent<InterstatialManager>();
		new GameObject("NendInterstitialManager").AddComponent<NendInterstitialManager>();
	}
}
