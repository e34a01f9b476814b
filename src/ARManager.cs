/*
 * Watches a Vuforia plane finder each frame and raises OnPlaneDetected once, when a surface is
 * first found. RemovePlanes resets the surface and re-arms the event.
 */
using UnityEngine;
using UnityEngine.Events;
using Vuforia;

public class ARManager : MonoBehaviour
{
    public UnityEvent OnPlaneDetected;

    public PlaneFinderBehaviour planeFinder;

    private bool planeFound;

    public void RemovePlanes()
    {
        planeFinder.ResetSurface();
        planeFound = false;
    }

    public void ShowPlanes(bool show)
    {
        planeFinder.PlaneIndicator.SetActive(show);
    }

    void Update()
    {
        // planeFound latches, so the event fires once until RemovePlanes clears it.
        if (!planeFound && planeFinder.SurfaceFound)
        {
            planeFound = true;
            OnPlaneDetected.Invoke();
        }
    }
}
