/*
 * Serializable album unlock state: a STAGE_NUM by STAGE_TYPE grid of stage flags and one flag per
 * ending, all false when created.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SaveMemoryData{
	
	//ステージ、モードの、シルエットかどうか開放したかどうか
	public bool[,] unlockStage;

	//エンディング
	public bool[] unlockEnding;
	
	public SaveMemoryData(){
		
		//ステージ、モードの、シルエットかどうか開放したかどうか
		unlockStage = new bool[ Constant.STAGE_NUM, Constant.STAGE_TYPE ];
		
		// エンディング
		unlockEnding = new bool[ Constant.ENDING_NUM ];
		
	}
	
}
