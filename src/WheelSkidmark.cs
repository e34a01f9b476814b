using UnityEngine;

public class WheelSkidmark : MonoBehaviour
{
    // rigidbody on the parent (car)
    Rigidbody rb;

    // the skidmark data for the ground
    [SerializeField]
    Skidmarks skidmarksController;

    // last index created in the Skidmarks Data
    // keep track of this to have continuity and avoid gaps in the skidmarks
    int lastSkid = -1;

    void Awake()
    {
        rb = GetComponentInParent<Rigidbody>();
    }

    // after physics update, at render time
    void LateUpdate()
    {
        // if moving, create new skidmarks
        if (rb.velocity.magnitude > 0)
        {
            // Passing the previous index back in links the segments so the trail stays continuous.
            lastSkid = skidmarksController.AddSkidMark(transform.position, Vector3.up, 0.5f, lastSkid);
        }
    }
}
