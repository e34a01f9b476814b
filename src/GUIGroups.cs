/*
 * Shows one child group at a time: ActivateGroup enables the given direct child and disables its
 * siblings, and does nothing when asked for the same group as last time.
 */
using UnityEngine;

public class GUIGroups : MonoBehaviour
{
    public GameObject activateGroupAtStart;

    private GameObject lastActiveGroup;

    private void Awake()
    {
        ActivateGroup(activateGroupAtStart);
    }

    public void ActivateGroup(GameObject group)
    {
        if (group == lastActiveGroup)
        {
            return;
        }

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.gameObject == group);
        }
        lastActiveGroup = group;
    }
}
