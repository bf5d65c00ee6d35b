using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the unclaimed reward count and opens the portal. Awake sets the JP region before
/// activating the SessionM object, so the region is in place when that object starts.
/// </summary>
public class RewardTop : MonoBehaviour {

	/// <summary> Portal を開く関数を呼ぶ コンポーネント </summary>
	public SessionM sessionM;

	/// <summary> 報酬プレゼントアイコンの画像を表示するImageコンポーネント </summary>
	/// <remarks> 報酬プレゼントがない時非表示にする用 </remarks>
	public Image image;

	/// <summary> 報酬の数を表示させるコンポーネント </summary>
	/// <remarks> 報酬プレゼントの数を表示 </remarks>
	public Text badge;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		//報酬プレゼントがある数を取得
		int unclaimedCount = SessionM.GetInstance().GetUnclaimedAchievementCount();
		//報酬プレゼントがあったら
		if (unclaimedCount > 0)
		{
			//報酬プレゼントの数を表示
			badge.text = unclaimedCount.ToString();
		
			//報酬プレゼントの画像を表示
			image.enabled = true;
			// Recomputed every frame; a count of zero or less hides icon and badge together.
			badge.enabled = true;
		}
		else
		{
			//報酬プレゼントの画像を非表示
			image.enabled = false;
			badge.enabled = false;
		}

	}

	/// <summary>
	/// スクリプトを読み込んだ際呼ばれる
	/// </summary>
	void Awake()
	{
		//サービスリージョンを指定
		SessionM.SetServiceRegion (ServiceRegion.kSessionMServiceRegionJP);
		//SessionMのスクリプトを持ってるオブジェクトをアクティブにする
		sessionM.gameObject.SetActive (true);
	}

	/// <summary>
	/// 楽天ポイントをもらう
	/// </summary>
	public void RewardRakutenPoint()
	{
		//この関数を呼ぶことで報酬プレゼントの数をUpdate関数で減らしてくれる
		SessionM.GetInstance().LogAction("pokega_reward");
	}

	/// <summary>
	/// 獲得報酬ボタンを押した際の処理
	/// </summary>
	public void OnClickRakutenBtn()
	{
		//サービスリージョンを指定
		SessionM.SetServiceRegion (ServiceRegion.kSessionMServiceRegionJP);
		//楽天ポータル遷移関数を呼ぶ
		SessionM.GetInstance().ShowPortal();
		Debug.Log("おしたよ？");
	}
}
