using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The treasure chest of AdventureProc's action scene (chest prefab with an Image). It stands on
/// actionObjDaiza and opens when the proc sends OpenChest.
/// </summary>
public class AdventureChest : MonoBehaviour {

	private const string CHEST_OPEN_IMG = "Adventure/chest_open";

	void Start () {
		// 台座の上に置く
		transform.SetParent(GameObject.Find("actionObjDaiza").transform, false);
	}

	// 宝箱を開ける
	public void OpenChest () {
		GetComponent<Image>().sprite = Resources.Load<Sprite>(CHEST_OPEN_IMG);
	}
}
