/*
 * One entry in the birthday present list. It forwards a tap to the "BirthEvent" object, either as
 * its own GameObject for an item or as the gold amount stored by SetGold.
 */
using UnityEngine;

public class PresentProcess : MonoBehaviour {

    private int presentGold;

	// Use this for initialization
	void Start () {
       
		this.transform.localScale = Vector3.one;
	
	}
	

    public void PresentItem(){
        
         // Passes this GameObject, not an item, so the receiver has to read the item from it.
         GameObject.Find("BirthEvent").SendMessage("PresentItem", this.gameObject);
        
    }

    public void SetGold(int gold){
        presentGold = gold;
    }

    public void PresentGold() {

        GameObject.Find("BirthEvent").SendMessage("PresentGold", presentGold);

    }
}
