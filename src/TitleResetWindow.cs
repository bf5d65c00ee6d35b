/*
 * Confirm dialog for resetting saved data. Yes tells Canvas to run ProcReset, and either answer
 * closes the window 0.3 seconds later.
 */
using UnityEngine;

public class TitleResetWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.transform.SetParent(GameObject.Find("Canvas").transform, false);
		this.name = "TitleResetWindow";
	}
	
	// はい
	public void SelectYes(){
		GameObject.Find("Canvas").SendMessage("ProcReset");
		Invoke("DestroyWindow",0.3f);
	}
	
	// いいえ
	public void SelectNo(){
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON,0.7f);
		Invoke("DestroyWindow",0.3f);
	}

	
	// 削除
	private void DestroyWindow(){
		Destroy(gameObject);
	}
}
