using UnityEngine;
using UnityEngine.Events;

public class ARManager : MonoBehaviour
{
    public UnityEvent OnPlaneDetected;

    private bool planeFound;

    public void RemovePlanes()
    {
    }

    public void ShowPlanes(bool show)
    {
    }

    void Update()
    {
    }
}
