/*
 * Data types for campaigns, categories and customers, read from JSON with Newtonsoft, plus
 * UnityEvents that carry the loaded lists. IsActive combines the date window with either the
 * visibility and region rules or a debug code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using Newtonsoft.Json;

[Serializable]
public class Campaign
{
    public string id;
    [JsonProperty("customer")]
    public string customerId;
    public string visibility = "visible";
    public string type;
    public DateTime activeFrom;
    public DateTime activeTo;
    public float requiredVersion;
    public Dictionary<string, string> title;
    public Dictionary<string, string> description;
    public List<string> images = new List<string>();
    public Dictionary<string, string> assetBundles = new Dictionary<string, string>();
    public List<string> categories = new List<string>();
    public Dictionary<string, int> regions;

    [JsonIgnore]
    public Customer customer;

    public bool IsActive()
    {
        bool inDebugMode = CampaignManager.instance.CampaignCodes.Contains(id);
        // This groups as dates AND ((visible AND in region) OR debug code), so a debug code
        // bypasses visibility and region but not the dates. Example: a hidden campaign whose id is
        // listed and whose dates cover now is active.
        return activeFrom <= DateTime.Now && activeTo >= DateTime.Now && (visibility == "visible" && InRegion() || inDebugMode);
    }

    bool InRegion()
    {
        bool inRegion = false;
        // A listed country decides alone: 1 includes it, and any other value excludes it even if
        // "all" exists.
        if (regions.ContainsKey(DBManager.geoData.CountryCode.ToLower()))
        {
            inRegion = regions[DBManager.geoData.CountryCode.ToLower()] == 1;
        }
        else
        {
            inRegion = regions.ContainsKey("all");
        }

        return inRegion;
    }
}

[Serializable]
public class CampaignCategory
{
    public string id;
    public string image;
    public Dictionary<string, string> title;
    public List<Campaign> campaigns = new List<Campaign>();
}

[Serializable]
public class Customer
{
    public string id;
    public string title;
    public string image;
}

[Serializable]
public class CampaignsLoadedEvent : UnityEvent<List<Campaign>>
{
}

[Serializable]
public class CategoriesLoadedEvent : UnityEvent<List<CampaignCategory>>
{
}

[Serializable]
public class CustomersLoadedEvent : UnityEvent<List<Customer>>
{
}
