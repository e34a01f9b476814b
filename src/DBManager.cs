using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Loads the geo answer, then the customers, categories and campaigns from the campaign database,
/// and hands them on through its events. Kept across scene loads.
/// </summary>
public class DBManager : MonoBehaviour
{
    public static DBManager instance;

    public static GeoData geoData;

    public string databaseUrl;
    public string geoUrl;

    public CustomersLoadedEvent onCustomersLoaded;
    public CategoriesLoadedEvent onCategoriesLoaded;
    public CampaignsLoadedEvent onCampaignsLoaded;

    public DateTime dateLastDBLoad;

    private void Awake()
    {
        // The copy in the scene just loaded replaces the kept one, so its events reach this scene's
        // menu.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadCampaignsAndCategories()
    {
        StartCoroutine(LoadData());
    }

    private IEnumerator LoadData()
    {
        using (WWW geo = new WWW(geoUrl))
        {
            yield return geo;
            geoData = geo.error == null ? JsonConvert.DeserializeObject<GeoData>(geo.text) : null;
        }
        // Without a country only the campaigns open to all countries are in region.
        if (geoData == null || geoData.Status != GeoData.SuccessResult)
        {
            geoData = new GeoData { CountryCode = string.Empty };
        }

        using (WWW customers = new WWW(databaseUrl + "customers.json"))
        using (WWW categories = new WWW(databaseUrl + "categories.json"))
        using (WWW campaigns = new WWW(databaseUrl + "campaigns.json"))
        {
            yield return customers;
            yield return categories;
            yield return campaigns;

            onCustomersLoaded.Invoke(JsonConvert.DeserializeObject<List<Customer>>(customers.text));
            onCategoriesLoaded.Invoke(JsonConvert.DeserializeObject<List<CampaignCategory>>(categories.text));
            onCampaignsLoaded.Invoke(JsonConvert.DeserializeObject<List<Campaign>>(campaigns.text));
        }
        dateLastDBLoad = DateTime.Now;
    }
}
