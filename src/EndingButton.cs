/*
 * Plays the select sound and asks the album history window to start the ending replay.
 */
using UnityEngine;

/// <summary>
/// 回想選択ボタン
/// </summary>
public class EndingButton : MonoBehaviour {

    /// <summary>
    /// ボタン選択処理
    /// </summary>
    public void SelectEndingButton()
    {
        // サウンド再生
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        GameObject.Find(Constant.GO_ALBUM_HISTORY_WINDOW).GetComponent<AlbumHistorySet>().StartEndingReplay();
    }
}
