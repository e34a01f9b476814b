using UnityEngine;

public class ActivateToggle : MonoBehaviour
{
    public void Toggle(GameObject gameObjectToToggle)
    {
        // Uses activeSelf, so an object under an inactive parent is toggled by its own flag.
        gameObjectToToggle.SetActive(!gameObjectToToggle.activeSelf);
    }
}
