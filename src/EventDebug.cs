/*
 * Spawns the event debug window prefab and resets its local position and scale.
 */
using UnityEngine;

public class EventDebug : MonoBehaviour
{
    public GameObject eventDebug;

    /// <summary>
    /// デバッグのウィンドウを生成
    /// </summary>
    public void CerateEventDebugWindow()
    {
        GameObject eventDebugWindow = Instantiate(eventDebug);
        eventDebugWindow.transform.localPosition = Vector2.zero;
        eventDebugWindow.transform.localScale = Vector2.one;
    }
}
