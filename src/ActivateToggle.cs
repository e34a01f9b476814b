using UnityEngine;

public class ActivateToggle : MonoBehaviour
{
    public void Toggle(GameObject gameObjectToToggle)
    {
        // Uses activeInHierarchy, so an object hidden by an inactive parent is made active rather
        // than hidden.
        gameObjectToToggle.SetActive(!gameObjectToToggle.activeInHierarchy);
    }
}
