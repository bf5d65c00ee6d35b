/*
 * A message popup that attaches to the Canvas, keeping its local layout, and removes itself after
 * two seconds.
 */
using UnityEngine;

public class TitleResetEndMsg : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.transform.SetParent(GameObject.Find("Canvas").transform, false);
		Destroy(this.gameObject,2.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
