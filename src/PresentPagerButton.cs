/*
 * Paging buttons for the present list. Each one plays a sound and asks EventBirthManager to show
 * the page before or after presentPage.
 */
using UnityEngine;

public class PresentPagerButton : MonoBehaviour {

    private EventBirthManager eventBirthManager;

	// Use this for initialization
	void Start () {

        eventBirthManager = GameObject.Find("BirthEvent").GetComponent<EventBirthManager>();
	
	}
	
	public void NextPage() {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

        // Nothing here checks the page range. It passes presentPage + 1 straight to ViewItemList.
        eventBirthManager.ViewItemList(eventBirthManager.presentPage + 1);
    }

    public void PreviousPage()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);

        eventBirthManager.ViewItemList(eventBirthManager.presentPage - 1);
    }
}
