/*
 * At Awake, moves this object under the first image target found and zeroes its local pose.
 * Without a target, nothing changes.
 */
using UnityEngine;
using Vuforia;

public class AssignToMarker : MonoBehaviour
{
    void Awake()
    {
        ImageTargetBehaviour marker = FindObjectOfType<ImageTargetBehaviour>();
        if (marker != null)
        {
            transform.SetParent(marker.transform);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
