/*
 * Serializable save records for adventure parties. The container holds the party list, a
 * first-party flag and the last adventure time. PartyData pairs a party definition with objective
 * and recruit codes, which its methods turn into display strings.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class SaveAdvPartyData{

	public bool fistPartyFlg;  //初めて取るかのフラグ
	public ArrayList partys;  //パーティー情報	
	public bool advAvailableFlg;
	public DateTime lastAdvTime;  //前回の冒険日時
	
	/// <summary>
	/// advAvailableFlg and lastAdvTime are not set here, so a new record starts with false and
	/// DateTime.MinValue.
	/// </summary>
	public SaveAdvPartyData(){
		partys = new ArrayList();
		fistPartyFlg = false;
	}

	[System.Serializable]
	public class PartyData{
		public AdvPartyData.Param partyDetail;  //パーティー情報
		public int objective;  //目的
		public int recruit;  //起用
		
		public PartyData(){
			
		}
		
		public string GetObjectiveString(){
			
			string str = string.Empty;
			// Any objective other than MONSTER or TREASURE returns an empty string.
			switch( objective ){
			case (int)Constant.ADV_OBJECTIVE.MONSTER:
				str = Constant.ADV_OBJECTIVE_MONSTER;
				break;
			case (int)Constant.ADV_OBJECTIVE.TREASURE:
				str = Constant.ADV_OBJECTIVE_TREASURE;
				break;
			}
			return str;
		}

		//起用を文字列で返す
		public string GetRecruitString(){
			
			string str = string.Empty;
			//起用のクラスを参照して、INT→Stringで返す
			switch( recruit ){
			case (int)Constant.ADV_RECRUIT.FIG:
				str = Constant.ADV_RECRUIT_FIG;
				break;
			case (int)Constant.ADV_RECRUIT.MAG:
				str = Constant.ADV_RECRUIT_MAG;
				break;
			case (int)Constant.ADV_RECRUIT.RNG:
				str = Constant.ADV_RECRUIT_RNG;
				break;
			case (int)Constant.ADV_RECRUIT.BRD:
				str = Constant.ADV_RECRUIT_BRD;
				break;
			case (int)Constant.ADV_RECRUIT.CLR:
				str = Constant.ADV_RECRUIT_CLR;
				break;
			}
			return str;
		}
		
		
		//起用の数字を返す
		public int GetRecruit(){
			return recruit;
		}
	}
}
