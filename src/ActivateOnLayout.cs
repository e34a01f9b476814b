/*
 * At Start, raises one of two layout events, chosen by MenuManager.tabletMode; later changes to
 * the flag are not seen.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivateOnLayout : MonoBehaviour
{
    public UnityEvent OnTabletMode;
    public UnityEvent OnMobileMode;
    
    void Start()
    {
        if (MenuManager.tabletMode)
        {
            OnTabletMode.Invoke();
        }
        else
        {
            OnMobileMode.Invoke();
        }
    }
}
