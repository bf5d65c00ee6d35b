/*
 * On Start, resets scale to one and moves to local (0, 1708, 0).
 */
using UnityEngine;

public class ItemAllSet : MonoBehaviour {

	void Awake(){
	}

	void Start () {
        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition =  new Vector2(0, 1708);
	}
}
