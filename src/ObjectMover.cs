/*
 * Drags the target transform across the horizontal plane with one finger, relative to the main
 * camera's heading; after any multi-finger touch, dragging stays blocked until all fingers lift.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    public float speed = 0.5f;
    public Transform moveObject;

    private Quaternion rot;
    /// <summary>
    /// Set whenever two or more fingers touch, and cleared only when none remain.
    /// </summary>
    private bool wasMoreFingers;


    void LateUpdate()
    {
        if (moveObject == null)
        {
            return;
        }

        if ( Input.touchCount == 0 )
        {
            wasMoreFingers = false;
        }

        if ( Input.touchCount > 1)
        {
            wasMoreFingers = true;
        }

        if ( wasMoreFingers )
        {
            return;
        }

        if ( Input.touchCount != 1 )
        {
            return;
        }
        
        Touch touch = Input.GetTouch( 0 );

        if ( touch.phase == TouchPhase.Began )
        {
            rot = Camera.main.transform.rotation;
            // Keeps only the yaw, so a tilted camera still moves the object horizontally.
            rot.eulerAngles = new Vector3( 0, rot.eulerAngles.y, 0 );
        }

        if ( touch.phase == TouchPhase.Moved )
        {
            Vector3 pos = moveObject.position;
            // Screen x maps to world x and screen y to world z.
            Vector3 delta = new Vector3(touch.deltaPosition.x, 0, touch.deltaPosition.y ) * Time.deltaTime * speed;
            pos += rot * delta;

            moveObject.position = pos;
        }
    }
}
