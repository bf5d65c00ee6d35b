/*
 * Serializable system settings kept in private fields behind getter and setter pairs. Autosave and
 * sound start on, and the third flag starts false because the constructor does not set it.
 */
using UnityEngine;
/// <summary>
/// システム設定を保存するデータ。
/// </summary>
[System.Serializable]
public class SaveSystemData {
	// オートセーブ
	private bool autoSave;
	// サウンド設定
	private bool sound;
	private bool reviewFlg;
	
		
	public SaveSystemData(){
		// 初期値
		autoSave = true;
		sound = true;
	}
	
	public bool GetAutoSave(){
		return autoSave;
	}
	
	public bool GetSoundFlg(){
		return sound;
	}
	
	
	public void SetAutoSave( bool flg ){
		autoSave = flg;
	}
	
	public void SetSoundFlg( bool flg ){
		sound = flg;
	}
	public void SetReviewFlg(bool flg){
		this.reviewFlg = flg;
	}
	
	public bool GetReviewFlg(){
		return this.reviewFlg;
	}
	
}
