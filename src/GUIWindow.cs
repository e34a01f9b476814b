/*
 * A popup whose content starts hidden on Awake. The second Show overload also sets the message to
 * the current language's entry, falling back to English or to any entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIWindow : MonoBehaviour
{
    public GameObject content;
    public Text text;

    private void Awake()
    {
        Show(false);
    }

    public void Show(bool show)
    {
        content.SetActive(show);
    }

    public void Show(bool show, LocalizationManager.Localization[] localizations)
    {
        text.text = LocalizationManager.GetLocalizedText(LocalizationManager.LocalizationsToDictionary(localizations));
        content.SetActive(show);
    }
}
