/*
 * Debug helper that marks every album entry as obtained on the shared GameData object found by
 * tag. Start caches the references, so PushDebug works only after Start has run. PushDebug then
 * sets every stage/type unlock, item, ending, costume and reform flag to true and plays the select
 * sound effect.
 */
using UnityEngine;

public class AlbumDebug : MonoBehaviour {
	private GameData gameData;
	private GameManager gameManager;
	
	void Start () {
		
		// ゲームデータを見つけて保管
		gameData = GameObject.FindGameObjectWithTag( "GameData" ).GetComponent< GameData >();
		gameManager = GameObject.FindGameObjectWithTag( "GameManager" ).GetComponent< GameManager >();
		
	}
	
	public void PushDebug(){
		// 全ステージコンプにする
		for( int stageNo = 0; stageNo < Constant.STAGE_NUM; stageNo++ ){
			// The loop bounds come from Constant, not from the array, so unlockStageData must be
			// at least STAGE_NUM by STAGE_TYPE or this throws IndexOutOfRangeException.
			for( int typeNo = 0; typeNo < Constant.STAGE_TYPE; typeNo++ ){
				gameData.unlockStageData[ stageNo, typeNo ] = true;
			}
		}
		
		//アイテム全部　コンプ
		for( int count = 0; count < gameData.itemCompAry.Length; count++ ){
			Debug.Log (count);
			gameData.itemCompAry[count] = true;	// アイテム発見フラグ
		}
		
		//エンディング全部見た
		for( int count = 0; count < gameData.unlockEndingData.Length; count++ ){
			gameData.unlockEndingData[count] = true;	// エンディングフラグ
		}
		
		//着せ替え全部とった
		for(int count = 0; count < gameData.costumeAry.Length; count++ ){
			gameData.costumeAry[count] = true;
		}
		
		//リフォーム全部とった
		for(int count = 0; count < gameData.reformAry.Length; count++ ){
			gameData.reformAry[count] = true;
		}
		
		SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.SELECT, 0.7f );
	}
}
