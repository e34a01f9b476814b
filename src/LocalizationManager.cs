/*
 * Keeps the app's language and chooses text for it from per-language entries. The language is
 * resolved on first read: a choice saved in PlayerPrefs wins, then the device language if it is
 * supported, and otherwise English. Setting the language saves it and re-translates the active
 * LocalizedText components. Text lookup tries the current language, then English, then any entry,
 * and finally a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// MenuManager turns dropdown indexes into codes through this array, so the dropdown options
    /// must follow this order.
    /// </summary>
    public static string[] availableLanguages = new string[] { "sk", "en", "cz" };

    [Serializable]
    public struct Localization
    {
        public string language;
        public string text;

        public Localization(KeyValuePair<string, string> kvp)
        {
            this.language = kvp.Key;
            this.text = kvp.Value;
        }
    }
    
    /// <summary>
    /// An empty value means the language hasn't been resolved yet; the getter fills it in on first
    /// use.
    /// </summary>
    private static string lang = string.Empty;
    public static string language
    {
        get
        {
            if (lang == string.Empty)
            {
                // Finds the culture whose English name matches the SystemLanguage enum name; when
                // nothing matches, the result is null and the language falls back to "en".
                CultureInfo systemCulture = GetCultureDefault(Application.systemLanguage);
                string systemLanguage = systemCulture != null ? systemCulture.TwoLetterISOLanguageName : "en";
                // The app's code for Czech is "cz", not the culture's "cs".
                if (systemLanguage == "cs")
                {
                    systemLanguage = "cz";
                }
                if (!availableLanguages.Contains(systemLanguage))
                {
                    systemLanguage = "en";
                }
                // A language stored earlier overrides the default derived from the system
                // language.
                lang = PlayerPrefs.GetString("language", systemLanguage);
            }
            return lang;
        }
        set
        {
            lang = value;
            PlayerPrefs.SetString("language", language);

            // FindObjectsOfType returns only active objects; inactive texts translate themselves
            // in their own OnEnable.
            LocalizedText[] texts = FindObjectsOfType<LocalizedText>();
            foreach (LocalizedText text in texts)
            {
                text.Translate();
            }
        }
    }

    private static CultureInfo GetCultureDefault(SystemLanguage language)
    {
        return CultureInfo.GetCultures(CultureTypes.AllCultures)
                            .FirstOrDefault(x => x.EnglishName == Enum.GetName(language.GetType(), language));
    }

    public static Dictionary<string, string> LocalizationsToDictionary(Localization[] localizations)
    {
        Dictionary<string, string> localized = new Dictionary<string, string>();
        foreach (Localization loc in localizations)
        {
            // Add throws if a language appears twice, so each array may list each language only
            // once.
            localized.Add(loc.language, loc.text);
        }

        return localized;
    }

    public static string GetLocalizedText(Dictionary<string, string> localizations)
    {
        if (localizations.ContainsKey(language))
        {
            return localizations[language];
        }
        if (localizations.ContainsKey("en"))
        {
            return localizations["en"];
        }
        if (localizations.Count > 0)
        {
            // When neither the current language nor English is present, whichever entry the
            // dictionary enumerates first is used.
            return localizations.Values.ToList().First();
        }

        return "[missing text]";
    }

    public static string GetLocalizedText(Localization[] localizations)
    {
        return GetLocalizedText(LocalizationsToDictionary(localizations));
    }
}
