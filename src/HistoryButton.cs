/*
 * Turns the button's name into a character index and selects that character in the album history
 * window.
 */
using UnityEngine;

/// <summary>
/// 経歴選択ボタン
/// </summary>
public class HistoryButton : MonoBehaviour
{

	/// <summary>
	/// ボタン選択処理
	/// </summary>
	public void TapHistoryButton()
    {
        // サウンド再生
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

        int charaNo = 0;

        // ボタン名取得
        int.TryParse(this.name.Replace("historyList_", string.Empty), out charaNo);

        var historySet = GameObject.Find(Constant.GO_ALBUM_HISTORY_WINDOW).GetComponent<AlbumHistorySet>();

        // historyList_3 parses to 3 and selects 4; a name that does not parse leaves 0 and selects
        // 1.
        historySet.SelectMusume(charaNo + 1);
	}

}
