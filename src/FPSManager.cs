/*
 * Applies the frame-rate cap set in the inspector, which defaults to 30, once on Awake.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour
{
    public int targetFrameRate = 30;

    private void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
    }
}
