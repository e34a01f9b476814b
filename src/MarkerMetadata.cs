/*
 * Builds an instance from a JSON object's "campaign" field using Unity's JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class MarkerMetadata
{
    public string campaign;

    public static MarkerMetadata CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<MarkerMetadata>(jsonString);
    }
}
