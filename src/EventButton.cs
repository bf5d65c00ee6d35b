/*
 * One button in the event debug list: it shows an event's type and number, and on tap hands that
 * event on.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventButton : MonoBehaviour
{
    public Text text;
    private EventData.Param eventDataDebug;
    private EventController eventController;

    /// <summary>
    /// 情報をセットする
    /// </summary>
    public void SetEventoInfo(EventData.Param eventData)
    {
        this.name = eventData.EventNo.ToString();
        eventDataDebug = eventData;
        text.text = eventData.event_type + "\n" + eventData.EventNo;
    }

    /// <summary>
    /// タップ
    /// </summary>
    public void GoEvent()
    {
        // EventDebugManager renames itself "EventDebug" in Start, which lets this lookup find it.
        GameObject.Find("EventDebug").GetComponent<EventDebugManager>().EventProcess(eventDataDebug);
    }
}
