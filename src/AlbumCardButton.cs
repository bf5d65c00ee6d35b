/*
 * Routes a tapped album card to whichever album set is showing. The number after the last '_' in
 * the button's name is passed to that set's select method.
 */
using UnityEngine;

/// <summary>
/// アルバムのカード選択ボタン（ステージ・エンディング・アイテム）
/// 一覧がボタン名に付けた番号（btnStage_8 など）を、表示中の一覧の選択処理に渡す
/// </summary>
public class AlbumCardButton : MonoBehaviour
{
	/// <summary>
	/// GetComponentInChildren returns the first matching component under SetBase, so only the set
	/// of this type currently placed there receives the tap.
	/// </summary>
	public void TapStageButton()
	{
		GameObject.Find("SetBase").GetComponentInChildren<AlbumStageSet>().SelectStageButton(GetCardNo());
	}

	public void TapEndingButton()
	{
		GameObject.Find("SetBase").GetComponentInChildren<AlbumEndingSet>().SelectEndingButton(GetCardNo());
	}

	public void TapItemButton()
	{
		GameObject.Find("SetBase").GetComponentInChildren<AlbumItemsSet>().SelectItemButton(GetCardNo());
	}

	// ボタン名の最後の "_" の後ろが番号
	private int GetCardNo()
	{
		// "btnStage_8" gives Substring from index 9, "8", so 8; a name without '_' makes
		// LastIndexOf return -1, and the whole name is parsed, which throws unless it is all
		// digits.
		return int.Parse(this.name.Substring(this.name.LastIndexOf('_') + 1));
	}
}
