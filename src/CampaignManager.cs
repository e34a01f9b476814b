using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Links the loaded campaigns to their customers and categories, keeps the campaign codes, caches
/// campaign bundles and opens campaign scenes. Sits beside DBManager, so it is kept across scene
/// loads too.
/// </summary>
public class CampaignManager : MonoBehaviour
{
    public static CampaignManager instance;

#if UNITY_IOS
    private const string platform = "ios";
#else
    private const string platform = "android";
#endif

    public List<CampaignCategory> categories = new List<CampaignCategory>();

    public List<string> CampaignCodes { get; private set; }

    private List<Customer> customers = new List<Customer>();
    private List<Campaign> campaigns = new List<Campaign>();
    private Campaign openCampaign;

    private void Awake()
    {
        instance = this;
        RefreshCampaignCodes();
    }

    public void RefreshCampaignCodes()
    {
        CampaignCodes = new List<string>(PlayerPrefs.GetString("campaign_codes", string.Empty).Split(','));
    }

    public void OnCustomersLoaded(List<Customer> customers)
    {
        this.customers = customers;
    }

    public void OnCategoriesLoaded(List<CampaignCategory> categories)
    {
        this.categories = categories;
    }

    public void OnCampaignsLoaded(List<Campaign> campaigns)
    {
        this.campaigns = campaigns;
        foreach (Campaign campaign in campaigns)
        {
            campaign.customer = customers.Find(customer => customer.id == campaign.customerId);
        }
        // A category lists only its campaigns that are active now.
        foreach (CampaignCategory category in categories)
        {
            category.campaigns = campaigns.FindAll(campaign => campaign.categories.Contains(category.id) && campaign.IsActive());
        }
    }

    public Campaign GetCampaignById(string id, bool onlyActive)
    {
        Campaign campaign = campaigns.Find(c => c.id == id);
        if (campaign != null && onlyActive && !campaign.IsActive())
        {
            return null;
        }
        return campaign;
    }

    private string BundlePath(Campaign campaign)
    {
        return CacheManager.CacheFolder("bundles") + Path.DirectorySeparatorChar + campaign.id + "." + platform;
    }

    public bool IsCampaignDownloaded(Campaign campaign)
    {
        return File.Exists(BundlePath(campaign));
    }

    public List<Campaign> GetCampaignsDownloaded()
    {
        return campaigns.FindAll(IsCampaignDownloaded);
    }

    public void RemoveCampaignFromCache(Campaign campaign)
    {
        File.Delete(BundlePath(campaign));
    }

    public void StartCampaignScene(Campaign campaign, LoadSceneMode mode)
    {
        bool newerVersionRequired = campaign.requiredVersion > float.Parse(Application.version, CultureInfo.InvariantCulture);
        Analytics.ReportCampaignOpen(campaign.id, DeviceInfo.MarkerlessAREnabled() ? 1 : 0, newerVersionRequired ? 1 : 0);
        if (newerVersionRequired)
        {
            FindObjectOfType<MenuManager>().newerVersionRequired.SetActive(true);
            return;
        }

        openCampaign = campaign;
        StartCoroutine(LoadCampaignScene(campaign, mode));
    }

    private IEnumerator LoadCampaignScene(Campaign campaign, LoadSceneMode mode)
    {
        string path = BundlePath(campaign);
        if (!File.Exists(path))
        {
            using (WWW www = new WWW(campaign.assetBundles[platform]))
            {
                yield return www;
                File.WriteAllBytes(path, www.bytes);
            }
        }

        AssetBundle bundle = AssetBundle.LoadFromFile(path);
        string scene = bundle.GetAllScenePaths()[0];
        bundle.Unload(false);
        SceneManager.LoadScene(scene, mode);
    }

    public void CloseCampaign()
    {
        if (openCampaign != null)
        {
            Analytics.ReportCampaignClosed(openCampaign.id);
            openCampaign = null;
        }
    }
}
