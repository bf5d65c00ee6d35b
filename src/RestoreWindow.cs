/*
 * Data transfer popup. The user enters an ID and code, and the transfer button passes both to
 * RestoreDataFromNCMB. Update then polls ncmbClass.restoreResultFlg each frame until it reports
 * success or failure, and shows the matching message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

// ================================================ //
//		データ引き継ぎウィンドウ
// ================================================ //
public class RestoreWindow : MonoBehaviour
{
	private NCMBClass ncmbClass;					// NCMBクラスのスクリプト取得
	public Text txtMessage;							// メッセージ表示コンポーネント

	public InputField inpID;						// 引き継ぎIDの入力フィールド
	public InputField inpCD;						// 引き継ぎコードの入力フィールド

	public GameObject uiSet1;						// 引き継ぎ前の画面に表示する設定
	public GameObject uiSet2;						// 引き継ぎ成功後の画面に表示する設定

	// 引き継ぎ中かの判定
	private bool restoreFlg;						// 引き継ぎ中はtrue
	
	/// <summary>
	/// Runs on instantiation, attaching the window under the Canvas and finding the object tagged
	/// NCMBManager.
	/// </summary>
	void Awake ()
	{	
		transform.SetParent( GameObject.Find("Canvas").transform, false);
		ncmbClass = GameObject.FindGameObjectWithTag("NCMBManager").GetComponent<NCMBClass>();
	}

	/// <summary>
	/// 引き継ぎボタン押下
	/// </summary>
	public void OnClickTransfer(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);
		// Set before the request so that Update starts polling; both inputs are trimmed of
		// surrounding whitespace.
		restoreFlg = true;
		ncmbClass.RestoreDataFromNCMB(
			inpID.text.Trim(),
			inpCD.text.Trim());
	}

	/// <summary>
	/// ウィンドウを消す
	/// </summary>
	public void OnClickClose(){
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON, 0.7f);

		// ウィンドウを消す
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
		// Only the values 1 and 2 end the wait; any other value leaves restoreFlg set, and polling
		// continues next frame.
		if (restoreFlg) {
			//引き継ぎ成功したら　1で成功
			if (ncmbClass.restoreResultFlg == 1) {		// refs #24430
				restoreFlg = false;
				
				StringBuilder sb = new StringBuilder ();
				sb.Append("引き継ぎが成功しました。\r\n\r\n");
				sb.Append("引き続きポケットガール～永久の錬金術師～をお楽しみください。");
				txtMessage.text = sb.ToString ();
				
				// 引き継ぎ成功後の画面に表示する設定を表示
				uiSet1.SetActive (false);
				uiSet2.SetActive (true);
			}
			//失敗したら　2で失敗
			if (ncmbClass.restoreResultFlg == 2) {		// refs #24430
				restoreFlg = false;
				
				StringBuilder sb = new StringBuilder ();
				sb.Append("引き継ぎが失敗しました。\r\n\r\n引き継ぎID、もしくは引き継ぎコードが間違えている可能性があります。\r\nご確認の上再度引き継ぎを行ってください。");
				txtMessage.text = sb.ToString ();
				
				// 引き継ぎ成功後の画面に表示する設定を表示
				uiSet1.SetActive (false);
				// Failure shows the same uiSet2 layout as success; only the message text differs.
				uiSet2.SetActive (true);
			}
		}
	}
}
