/*
 * Serializable crystal count that starts at zero and is read and replaced whole through GetCrystal
 * and SetCrystal.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SaveCrystalData{

	public int crystal;  // クリスタルの原石
	
	public SaveCrystalData(){
		crystal = 0; // クリスタルの原石
	}
	
	public void SetCrystal( int num ){
		crystal = num;
	}
	
	public int GetCrystal(){
		return crystal;
	}
}
