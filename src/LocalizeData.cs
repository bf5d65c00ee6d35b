/*
 * Sets localType once at Awake: LOCALIZE_JA for a Japanese system language, LOCALIZE_EN for any
 * other.
 */
using UnityEngine;

public class LocalizeData : MonoBehaviour {

	public int localType;

	// Use this for initialization
	void Awake () {
		if(Application.systemLanguage != SystemLanguage.Japanese  )
		{
			localType = Constant.LOCALIZE_EN;
		}else{
			localType = Constant.LOCALIZE_JA;
		}
	}
}
