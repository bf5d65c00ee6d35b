using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The monster of AdventureProc's action scene (monster prefab, with the Image the proc puts the
/// enemy or boss sprite on). It stands on actionObjDaiza and shows the end of the battle.
/// </summary>
public class AdventureMonster : MonoBehaviour {

	void Start () {
		// 台座の上に置く
		transform.SetParent(GameObject.Find("actionObjDaiza").transform, false);
	}

	/// <summary>
	/// モンスターの勝ち：跳ねる
	/// </summary>
	public void Win () {
		Hashtable hash = new Hashtable();
		hash.Add("y", transform.localPosition.y + 20f);
		hash.Add("time", 0.3f);
		hash.Add("islocal", true);
		hash.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(gameObject, hash);
	}

	/// <summary>
	/// モンスターの負け：消えていく
	/// </summary>
	public void Lose () {
		Hashtable hash = new Hashtable();
		hash.Add("from", 1f);
		hash.Add("to", 0f);
		hash.Add("time", 1f);
		hash.Add("onupdate", "UpdateAlpha");
		iTween.ValueTo(gameObject, hash);
	}

	private void UpdateAlpha (float value) {
		GetComponent<Image>().color = new Color(1f, 1f, 1f, value);
	}
}
