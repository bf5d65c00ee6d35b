/*
 * The event debug window. On Start it renames itself so its buttons can find it, moves under
 * "ui_front_place", and creates one button for each event in the first sheet. A tapped button
 * calls EventProcess, which starts that event through EventController and then closes the window.
 */
using UnityEngine;

public class EventDebugManager : MonoBehaviour
{
    public EventData eventData;
    public GameObject eventButton;
    public GameObject scrollBase;
    private EventController eventController;

    private void Start()
    {
        this.name = "EventDebug";
        transform.SetParent(GameObject.Find("ui_front_place").transform, false);
        eventController = GameObject.Find("GameManager").GetComponent<EventController>();

        CreateEvent();
    }

    /// <summary>
    /// イベントボタンを作る
    /// </summary>
    private void CreateEvent()
    {
        for (int i = 0; i < eventData.sheets[0].list.Count; i++)
        {
            string eventType = eventData.sheets[0].list[i].event_type;
            // Rows whose event_type is "-" get no button.
            if (eventType != "-")
            {
                GameObject button = Instantiate(eventButton);
                button.transform.SetParent(scrollBase.transform, false);
                button.GetComponent<EventButton>().SetEventoInfo(eventData.sheets[0].list[i]);
            }
        }
    }

    /// <summary>
    /// イベント開始
    /// </summary>
    public void EventProcess(EventData.Param debugEventData)
    {
        eventController.EventOccurs(debugEventData);
        // Destroys the window right after starting the event, so each opening triggers at most one
        // event.
        Destroy(gameObject);
    }
}
