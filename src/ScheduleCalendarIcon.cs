/*
 * Fades the icon's Image in on start: iTween drives a value from 0 to 1 over 0.2 s and passes it
 * to FadeIn as the alpha.
 */
using UnityEngine;
using System.Collections;

public class ScheduleCalendarIcon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Hashtable uiFadeArgs = new Hashtable();

		uiFadeArgs.Add("from", 0.0f);
		uiFadeArgs.Add("to", 1.0f);
		uiFadeArgs.Add("time", 0.2f);
		uiFadeArgs.Add("onupdate", "FadeIn");

		iTween.ValueTo(gameObject, uiFadeArgs);
	}

	void FadeIn (float value) {
		GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, value);
	}
}
