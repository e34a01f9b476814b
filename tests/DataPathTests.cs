/*
 * Checks the campaign data path against the backend files through the menu scene: loading and
 * filtering campaigns, codes kept between runs, the bundle cache, opening and closing a campaign
 * scene, and the required app version. Runs that share one data folder show what a later launch
 * reads back from an earlier one, and each lookup prints Campaign or null.
 */
using Xunit;
using static Host;

// DBManager and CampaignManager, joined by the menu scene as the app joins them, on the backend's data.
public class DataPathTests
{
    /// <summary>
    /// Prints Campaign when the id is found and null otherwise. The prototype is found only when
    /// the second argument is false.
    /// </summary>
    const string Find = "call Managers CampaignManager.GetCampaignById ";
    /// <summary>
    /// The first loaded campaign, the roadster.
    /// </summary>
    const string Roadster = "Managers:CampaignManager.campaigns.0";

    [Fact]
    public void LoadsLinksAndFiltersByDateVisibilityAndRegion()
    {
        string output = Menu(Find + "roadster true", Find + "tatra true", Find + "export true", Find + "prototype true",
            Find + "oldtimer true", Find + "prototype false",
            "get Managers CampaignManager.categories.0.campaigns.Count", "get Managers CampaignManager.categories.0.campaigns.0.customer.title",
            // A failed geo answer leaves no country, so the campaign for Slovakia alone drops out.
            "set Managers DBManager.geoUrl $SERVER/missing.json", "call Managers DBManager.LoadCampaignsAndCategories", "frames 5",
            Find + "tatra true", Find + "roadster true", "get Managers DBManager.dateLastDBLoad.Year");
        // Roadster, tatra and the prototype looked up with false are found; export, oldtimer and
        // the prototype looked up with true are not. Category 0 holds 3 campaigns, the first for
        // AutoMoto. After the geo lookup fails, tatra is gone but roadster stays, and the load
        // date is this year.
        Assert.Equal(["Campaign", "Campaign", "null", "null", "null", "Campaign", "3", "AutoMoto", "null", "Campaign", DateTime.Now.Year.ToString()], Values(output));
    }

    [Fact]
    public void CodesAreKeptCommaSeparatedAndAdmitTheirCampaigns()
    {
        string data = NewData();
        string code = "set Canvas/Content/Settings/Code InputField.text ";
        // Two codes saved in two visits to Settings. The second run uses the same data folder
        // without clicking Accept and reads both codes and their campaigns.
        RunIn(data, "", Accept, "frames 5", "click Canvas/Content/SettingsButton", code + "prototype", "click Canvas/Content/Settings/Save",
            "frames 5", "click Canvas/Content/SettingsButton", code + "export", "click Canvas/Content/Settings/Save", "frames 5");
        string output = RunIn(data, "", "frames 5", "get Managers CampaignManager.CampaignCodes", Find + "prototype true", Find + "export true");
        Assert.Equal(["[prototype, export]", "Campaign", "Campaign"], Values(output));
    }

    [Fact]
    public void BundleIsCachedOnOpenAndRemoved()
    {
        string data = NewData();
        string output = RunIn(data, "", Accept, "frames 5", "call Managers CampaignManager.IsCampaignDownloaded " + Roadster,
            $"call Managers CampaignManager.StartCampaignScene {Roadster} Single", "frames 3",
            "call Managers CampaignManager.IsCampaignDownloaded " + Roadster, "call Managers CampaignManager.GetCampaignsDownloaded");
        // Not downloaded before opening; opening caches the bundle file, which holds the scene
        // name car, and lists the campaign as downloaded.
        Assert.Equal(["False", "True", "[Campaign]"], Values(output));
        Assert.Equal("car", File.ReadAllText(Path.Combine(data, "cache", "bundles", "roadster.android")).Trim());
        // A new run on the same folder removes the cached bundle, after which it counts as not
        // downloaded.
        output = RunIn(data, "", Accept, "frames 5", "call Managers CampaignManager.RemoveCampaignFromCache " + Roadster,
            "call Managers CampaignManager.IsCampaignDownloaded " + Roadster);
        Assert.Equal(["False"], Values(output));
    }

    [Fact]
    public void CampaignSceneIsStartedAndClosedOnce()
    {
        string output = Menu($"call Managers CampaignManager.StartCampaignScene {Roadster} Single", "frames 3", "show",
            "click Canvas/Back", "frames 2", "call Managers CampaignManager.CloseCampaign", "show");
        Assert.Contains("campaign_open campaign_id=roadster compatible_device=1 required_version_used=0", output);
        Assert.Contains("PlaneFinder", output.Split("campaign_closed")[0]);
        // Back followed by a second CloseCampaign still logs only one campaign_closed line.
        Assert.Single(output.Split('\n'), l => l.StartsWith("analytics campaign_closed campaign_id=roadster"));
        Assert.Contains("SettingsButton", output.Split("campaign_closed")[1]);
    }

    [Fact]
    public void NewerVersionRequiredShowsTheMessageInstead()
    {
        // Campaign 5 needs a newer app, so at the default version the message shows instead of the
        // scene; with --version 99.5 the scene opens.
        string open = "call Managers CampaignManager.StartCampaignScene Managers:CampaignManager.campaigns.5 Single";
        string output = Menu(open, "frames 3", "show");
        Assert.Contains("required_version_used=1", output);
        Assert.Contains("NewerVersion: Update the app", output);
        Assert.DoesNotContain("PlaneFinder", output);
        output = RunIn(NewData(), "--version 99.5", Accept, "frames 5", open, "frames 3", "show");
        Assert.Contains("PlaneFinder", output);
    }
}
