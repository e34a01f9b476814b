/*
 * Scales the drag threshold by screen density relative to 160 dpi and never drops below the
 * default, so a 10 px threshold becomes 30 px at 480 dpi.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    void Start()
    {
        int defaultThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(
            defaultThreshold,
            (int)(defaultThreshold * Screen.dpi / 160f));
    }
}
