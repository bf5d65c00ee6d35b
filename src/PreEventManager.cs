/*
 * The list window where the player chooses an ending event candidate or skips. CreatePreEventList
 * adds one row per candidate plus a final skip row. A row tap calls PreEventAlert or
 * PreEventNoSelectAlert, which remember the choice and open a confirmation. SelectEventProcess
 * then either starts the chosen event with endingEventFlg set or goes on with JudgeNextEvent, and
 * then destroys the window.
 */
using UnityEngine;
using System.Collections;

public class PreEventManager : MonoBehaviour {

	public GameObject scrollBase;

	public GameObject preEventList;

	public GameObject preEventgAlert;

    private EventController eventController;

    private EventData.Param eventparam;

    // Use this for initialization
    void Awake () {

        // Fetched in Awake, which runs during Instantiate, before the first SendMessage reaches
        // this window.
        eventController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EventController>();

    }
	
	void Start () {

		// PreEventProcess rows send their taps to the object named "PreEvent".
		this.name = "PreEvent";
		this.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

	}

	public void CreatePreEventList(ArrayList preEventArray ){

		for (int i = 0; i < preEventArray.Count; i++) {


			GameObject preEventSet = Instantiate(preEventList);

			preEventSet.transform.SetParent(scrollBase.transform, false);

			preEventSet.SendMessage("SetEventParam", preEventArray[i] as EventData.Param);

		}

		// The skip row is always added last, even when the list has entries.
		GameObject preEventSetNon = Instantiate(preEventList);
		preEventSetNon.transform.SetParent(scrollBase.transform, false);
		preEventSetNon.SendMessage("NotSelectList");


	}

	public void PreEventAlert(EventData.Param param){
			
		eventparam = param;

			GameObject preEventAlert = Instantiate(preEventgAlert);

			preEventAlert.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

			preEventAlert.SendMessage("SetSelectEvent", eventparam);

	}

	/// <summary>
	/// Clears eventparam, so after a skip SelectEventProcess runs no event, even one picked and
	/// cancelled earlier.
	/// </summary>
	public void PreEventNoSelectAlert(){

		eventparam = null;

		GameObject preEventAlert = Instantiate(preEventgAlert);

		preEventAlert.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);

		preEventAlert.SendMessage("SetNotSelectEvent");

	}

    public void SelectEventProcess()
    {

        if (eventparam != null) {
        // Marks the event as an ending event before it starts.
        eventController.endingEventFlg = true;
        eventController.EventOccurs(eventparam);
        }
        else {
            eventController.JudgeNextEvent();
        }

        Destroy(this.gameObject);
    }
}
