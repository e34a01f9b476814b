/*
 * Estimates the screen's physical diagonal from its pixel size and DPI, and treats anything over
 * 6.5 inches as a tablet.
 */
using UnityEngine;

public class DeviceInfo : MonoBehaviour
{
    public static float DeviceDiagonalSizeInInches()
    {
        float width = Screen.width / Screen.dpi;
        float height = Screen.height / Screen.dpi;

        float diag = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
        Debug.Log("Getting device inches: " + diag);
        return diag;
    }

    public static bool IsTablet()
    {
        float inches = DeviceDiagonalSizeInInches();
        // For example, 1080x1920 pixels at 440 dpi gives 2.45 by 4.36 inches, a diagonal of about
        // 5.0, so the device counts as a phone.
        return inches > 6.5f;
    }

    public static bool MarkerlessAREnabled()
    {
        return true;
    }
}
