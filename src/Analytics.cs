/*
 * Sends named custom events through Unity Analytics. Each event carries its own fields plus the
 * seconds since the current scene loaded. The methods are static and independent, and callers pick
 * the one that matches the user action.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics
{
    public static void ReportCategoryOpen(string categoryId)
    {
        string eventName = "category_open";
        // time_elapsed comes from Time.timeSinceLevelLoad, so it restarts at zero on each scene
        // load rather than counting from app launch.
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "category_id", categoryId },
            { "time_elapsed", Time.timeSinceLevelLoad }
        };
        UnityEngine.Analytics.AnalyticsEvent.Custom(eventName, eventData);
    }

    public static void ReportAROpen()
    {
        string eventName = "ar_open";
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "time_elapsed", Time.timeSinceLevelLoad }
        };
        UnityEngine.Analytics.AnalyticsEvent.Custom(eventName, eventData);
    }

    /// <summary>
    /// compatibleDevice and requiredVersionUsed are sent as given, under separate keys; no range is
    /// enforced here.
    /// </summary>
    public static void ReportCampaignOpen(string campaignId, int compatibleDevice, int requiredVersionUsed)
    {
        string eventName = "campaign_open";
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "campaign_id", campaignId },
            { "compatible_device", compatibleDevice },
            { "required_version_used", requiredVersionUsed },
            { "time_elapsed", Time.timeSinceLevelLoad }
        };
        UnityEngine.Analytics.AnalyticsEvent.Custom(eventName, eventData);
    }

    /// <summary>
    /// Uses the same campaign_id key as ReportCampaignOpen, so open and close events for one
    /// campaign can be matched.
    /// </summary>
    public static void ReportCampaignClosed(string campaignId)
    {
        string eventName = "campaign_closed";
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "campaign_id", campaignId },
            { "time_elapsed", Time.timeSinceLevelLoad }
        };
        UnityEngine.Analytics.AnalyticsEvent.Custom(eventName, eventData);
    }

    /// <summary>
    /// The language string is sent as passed, with no change of case or format.
    /// </summary>
    public static void ReportLanguageChanged(string language)
    {
        string eventName = "language_changed";
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "language", language },
            { "time_elapsed", Time.timeSinceLevelLoad }
        };
        UnityEngine.Analytics.AnalyticsEvent.Custom(eventName, eventData);
    }
}
