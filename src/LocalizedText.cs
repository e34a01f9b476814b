/*
 * Holds per-language strings for its Text component and writes the current language's string into
 * it whenever the strings are set, the object is enabled, or the language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    [SerializeField]
    private LocalizationManager.Localization[] localizations;

    public void SetLocalizedTexts(Dictionary<string, string> texts)
    {
        localizations = new LocalizationManager.Localization[texts.Count];
        // The index starts at -1 because it is incremented before each write, so the entries fill
        // slots 0 to Count-1.
        int i = -1;
        foreach (KeyValuePair<string, string> kvp in texts)
        {
            i++;
            localizations[i] = new LocalizationManager.Localization(kvp);
        }
        
        Translate();
    }

    public void SetLocalizedTexts(LocalizationManager.Localization[] localizations)
    {
        this.localizations = localizations;
        Translate();
    }

    private void OnEnable()
    {
        Translate();
    }

    public void Translate()
    {
        GetComponent<Text>().text = LocalizationManager.GetLocalizedText(LocalizationManager.LocalizationsToDictionary(localizations));
    }
}
