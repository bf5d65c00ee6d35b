/*
 * Downloads a remote notice file and sets a button's Animator to show whether there are unseen
 * notices. When no notice text arrives, it fetches an ad URL and then an ad description instead.
 * CheckNewInfo starts the download coroutine. That coroutine fills the fields that
 * SelectInfoButton later reads, so a tap before it finishes sees earlier or default values.
 */
using UnityEngine;
using System.Collections;

public class InfoBoardManager : MonoBehaviour
{
    public GameObject infoBoardPref;

	private string newInfoVersion = "";

    public GameObject button;

	/// <summary>
	/// True only when the notice file downloaded with non-blank text; the ad downloads run only
	/// when it is false.
	/// </summary>
	bool newInfoFlg = false;
	bool koukokuSuccessFlg = false;
	string[] newInfoStringArray;

	string koukoku_description_file;
	string[] koukoku_description;

	string koukoku_url_file;
	string koukoku_url;

	float timeOut = 3.0f;

	/// <summary>
	/// PlayerPrefs key holding the first line of the last notice the player opened.
	/// </summary>
	string NEWINFO_SAVEFILE = "newinfo";

	public void CheckNewInfo()
	{
		string newInfoFileUrl = "http://203.0.113.10:10080/pokega/normal/data_pokega/android_new_info.txt";
		koukoku_description_file = "http://203.0.113.10:10080/pokega/normal/data_pokega/koukoku/android_koukoku_info.txt";
		koukoku_url_file = "http://203.0.113.10:10080/pokega/normal/data_pokega/koukoku/android_koukoku_url.txt";

		StartCoroutine("GetInfoForNetwork",newInfoFileUrl);
	}

	IEnumerator GetInfoForNetwork(string newInfoFileUrl)
	{
		WWW w = new WWW (newInfoFileUrl);
		yield return w;

		// These are reset on every run so that results from an earlier check do not carry into
		// this one.
		newInfoVersion = "";
		koukokuSuccessFlg = false;
		newInfoFlg = true;
		if (!string.IsNullOrEmpty(w.error))
		{
			NonActiveInfoButton();
			newInfoFlg = false;
		}

		if(newInfoFlg){

			if((w.text == null) || (w.text.Trim() == string.Empty) ) {
				NonActiveInfoButton();
				newInfoFlg = false;
				yield break;
			}else{
				// The first line is the version: for text "v2\nnews", newInfoVersion becomes "v2",
				// and if that equals the saved value the button stays normal.
				newInfoStringArray = w.text.Split("\n"[0]);
				newInfoVersion = newInfoStringArray[0];
				if ( newInfoStringArray[0] == PlayerPrefs.GetString(NEWINFO_SAVEFILE, "")) {
					NonActiveInfoButton();
				}else{
					ActiveInfoButton();
				}
			}
		}

		if(!newInfoFlg){
			//お知らせ以外の広告のURL取得
			w = new WWW(koukoku_url_file);
			yield return w;
			koukoku_url = "";
			if (!string.IsNullOrEmpty(w.error)){
				yield break;
			}
			if((w.text == null) || (w.text.Trim() == string.Empty) ) {
				yield break;
			}
			koukoku_url = w.text;
		}

		// The description is fetched only after a non-blank URL, and koukokuSuccessFlg becomes
		// true only when both downloads succeed.
		if(!newInfoFlg && koukoku_url != string.Empty){
			//お知らせ以外の広告文面取得
			w = new WWW(koukoku_description_file);
			yield return w;

			if (!string.IsNullOrEmpty(w.error)){
				yield break;
			}
			if((w.text == null) || (w.text.Trim() == string.Empty) ) {
				yield break;
			}
			koukoku_description = w.text.Split("\n"[0]);
			koukokuSuccessFlg = true;
		}
		yield break;
	}

	//お知らせボタンを元に戻す
	void NonActiveInfoButton()
	{
		button.GetComponent<Animator>().SetTrigger("Normal");
	}
	//お知らせボタンを新着の表示に変更
	void ActiveInfoButton()
	{
		button.GetComponent<Animator>().SetTrigger("NewInfo");
	}

	public void SelectInfoButton()
	{
		// お知らせウィンドウ生成
        GameObject infoBoard = Instantiate (infoBoardPref);
        
        //到着オブジェクトを非表示に
        NonActiveInfoButton();

        //バージョンをローカルファイルに保存（取れていなければ前のまま）
        if (newInfoVersion != string.Empty) PlayerPrefs.SetString (NEWINFO_SAVEFILE, newInfoVersion);
		// An empty version leaves the stored value unchanged, so a failed check does not mark the
		// notices as read.
		PlayerPrefs.Save ();

		if(koukokuSuccessFlg) {
			infoBoard.GetComponent<InfoBoard> ().MakeKoukokuBoard (koukoku_url,koukoku_description);
		}else{
			infoBoard.GetComponent<InfoBoard> ().MakeInfoBoard (newInfoFlg, newInfoStringArray);
		}
	}
}
