/*
 * Drives the menu scene through text commands passed to the static helpers of Host, then asserts
 * on the text they return: screen dumps from "show", "analytics" lines and values read by "get".
 * Tests that must carry state across launches create one directory with NewData and pass it to
 * several RunIn calls, so privacy acceptance, caches, language and downloaded bundles persist
 * between runs. Many tests split the output on "Managers", which each dump contains, or on an
 * event name, to check each screen or phase on its own.
 */
using Xunit;
using static Host;

// The "menu" scene, driven as a user would.
public class MenuTests
{
    const string Settings = "click Canvas/Content/SettingsButton";
    /// <summary>
    /// Tests follow this click with "frames 1" before clicking a Category entry, so the list exists
    /// when they click it.
    /// </summary>
    const string Categories = "click " + Main + "Campaigns/Menu";

    [Fact]
    public void PrivacyPolicyFirstThenRemembered()
    {
        string data = NewData();
        // Declining must quit before any menu content appears. The same directory is then reused,
        // so the third launch shows whether the acceptance was stored.
        string output = RunIn(data, "", "show", "click Canvas/PrivacyPolicy/Decline", "show");
        Assert.Contains("PrivacyPolicy: Privacy policy", output);
        Assert.DoesNotContain("Content", output);
        Assert.EndsWith("application quit\n", output);
        RunIn(data, "", Accept, "frames 5");
        output = RunIn(data, "", "frames 5", "show");
        Assert.DoesNotContain("PrivacyPolicy", output);
        Assert.Contains("Title: Downloaded", output);
    }

    [Fact]
    public void LoadingThenDownloadedEntryFirstAndOnlyListedCampaigns()
    {
        string output = Run(Accept, "show", "frames 5", Categories, "frames 1", "show", "click " + Category + "0", "frames 1", "show");
        // Piece 0 is the text before the first dump. Piece 1 is right after accepting and shows
        // Loading. Piece 2 is the category list, with Downloaded ahead of Cars and Space. Piece 3
        // is the Cars list.
        string[] screens = output.Split("Managers");
        Assert.Contains("Title: Loading", screens[1]);
        Assert.Matches("Title: Downloaded(.|\n)*Title: Cars(.|\n)*Title: Space", screens[2]);
        Assert.Contains("Red car", screens[3]);
        Assert.Contains("Slovak car", screens[3]);
        // These campaigns exist but stay unlisted. Prototype becomes visible only through the code
        // entered in CampaignCodeListsItsHiddenCampaign.
        foreach (string hidden in new[] { "Export car", "Prototype", "Oldtimer" }) Assert.DoesNotContain(hidden, screens[3]);
    }

    [Fact]
    public void CategoryImagesLoadWhenTheListIsShownAndAreCached()
    {
        string data = NewData();
        string image = "get " + Category + "0/Image Image.sprite";
        // The same get runs before and after the list opens. The first yields null and the second
        // a 3x3 sprite, and the image file must then exist under cache/categories.
        string output = RunIn(data, "", Accept, "frames 5", image, Categories, "frames 2", image);
        Assert.Equal(["null", "sprite 3x3"], Values(output));
        Assert.True(File.Exists(Path.Combine(data, "cache", "categories", "category.png")));
    }

    [Fact]
    public void ChoosingACategoryShowsItsCampaignsTitleBackAndSelection()
    {
        string output = Menu(Categories, "frames 1", "click " + Category + "1", "frames 1", "show",
            "get " + Category + "1/Selected GameObject.activeSelf", "get " + Main + "Categories/Downloaded/Selected GameObject.activeSelf");
        Assert.Contains("analytics category_open category_id=space", output);
        // The pattern fixes the order of the panel's children: title, then Back, then Menu, then
        // the first Tile clone.
        Assert.Matches("Title: Space\n *Back\n *Menu\n *Tile\\(Clone\\)", output);
        Assert.Contains("Planets", output);
        // Only the chosen category is marked selected; the Downloaded entry is not.
        Assert.Equal(["True", "False"], Values(output));
    }

    [Fact]
    public void TilesShowTitleCustomerAndImagesAlsoOffline()
    {
        string data = NewData();
        // The backend copy lives in a second fresh directory, so it shares nothing with the cached
        // data.
        string backend = Path.Combine(NewData(), "backend");
        string[] open = [Accept, "frames 5", Categories, "frames 1", "click " + Category + "1", "frames 3", "show",
            "get " + Tile + "0/Logo Image.sprite", "get " + Tile + "0/Image Image.sprite"];
        // The first run loads from the normal backend and fills the cache in data.
        Assert.Equal(["sprite 2x2", "sprite 4x2"], Values(RunIn(data, "", open)));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "server", "backend"), "*.*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(backend, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "server", "backend"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            // PNG files are left out of the copy, so on the second run the images can come only
            // from the cache.
            if (!file.EndsWith(".png")) File.Copy(file, copy);
        }
        // The same sprite sizes through the image-less backend show the tiles were served from the
        // cache.
        string output = RunIn(data, "--backend " + backend, open);
        Assert.Equal(["sprite 2x2", "sprite 4x2"], Values(output));
        Assert.Contains("Title: Planets\n", output);
        Assert.Contains("Customer: Planetarium", output);
    }

    [Fact]
    public void DownloadedListShowsCachedCampaignsElseTheHint()
    {
        string data = NewData();
        string output = RunIn(data, "", Accept, "frames 5", "show", Categories, "frames 1", "click " + Category + "0", "frames 1",
            "click " + Tile + "0", "frames 3", "load menu", "frames 8", "show");
        // The text before campaign_open must show the empty-list hint. After "load menu" reloads
        // the scene, Downloaded must list Red car and no hint.
        string[] screens = output.Split("campaign_open");
        Assert.Contains("Hint: Open a campaign", screens[0]);
        Assert.DoesNotContain("Hint", screens[1]);
        Assert.Matches("Title: Downloaded\n(.|\n)*Title: Red car", screens[1]);
    }

    [Fact]
    public void OpeningMarkerMarkerlessAndTooNewCampaigns()
    {
        string cars = Categories + "\nframes 1\nclick " + Category + "0\nframes 1";
        // A tile in the Space category opens ARCamera directly and logs no campaign_open.
        string output = Menu(Categories, "frames 1", "click " + Category + "1", "frames 1", "click " + Tile + "0", "frames 2", "show");
        Assert.Contains("ARCamera", output);
        Assert.DoesNotContain("campaign_open", output);
        // Cars tile 2 must show the update prompt before "roadster" appears. Opening tile 0
        // afterwards leads to PlaneFinder.
        output = Menu([.. cars.Split('\n'), "click " + Tile + "2", "frames 2", "show", "click " + Tile + "0", "frames 3", "show"]);
        Assert.Contains("NewerVersion: Update the app", output.Split("roadster")[0]);
        Assert.Contains("PlaneFinder", output.Split("roadster")[1]);
    }

    [Fact]
    public void LongPressOnDownloadedTileOffersDelete()
    {
        string data = NewData();
        // This launch downloads the first Cars campaign so that later runs have a downloaded tile.
        RunIn(data, "", Accept, "frames 5", Categories, "frames 1", "click " + Category + "0", "frames 1", "click " + Tile + "0", "frames 3");
        string press = "call " + Tile + "0 GUICampaign.OnPointerDown";
        // Five frames between press and release count as a short press, so no delete prompt
        // appears.
        Assert.DoesNotContain("DeletePrompt", RunIn(data, "", "frames 5", "mouse down 500 500", press, "frames 5", "mouse up",
            "call " + Tile + "0 GUICampaign.OnPointerUp", "frames 40", "show"));
        // Holding for 40 frames raises the prompt, and Delete removes the bundle. After the list
        // is reopened, a long press on tile 1 shows no prompt.
        string output = RunIn(data, "", "frames 5", "mouse down 500 500", press, "frames 40", "mouse up", "show", "click " + Tile + "0",
            "frames 2", "click " + Tile + "0/DeletePrompt/Delete", Categories, "frames 1", "click " + Category + "0", "frames 1",
            "mouse down 500 500", "call " + Tile + "1 GUICampaign.OnPointerDown", "frames 40", "show");
        Assert.Contains("DeletePrompt: Delete", output.Split("analytics category_open category_id=cars")[0]);
        Assert.DoesNotContain("DeletePrompt", output.Split("analytics category_open category_id=cars")[1]);
        Assert.DoesNotContain("campaign_open", output);
        Assert.False(File.Exists(Path.Combine(data, "cache", "bundles", "roadster.android")));
    }

    [Fact]
    public void SettingsAndLanguageSwitchAllTextsAtOnce()
    {
        string data = NewData();
        string output = RunIn(data, "", Accept, "frames 5", Settings, "show", "set Canvas/Content/Settings/Language Dropdown.value 2",
            "click Canvas/Content/Settings/Close", "frames 1", Categories, "frames 1", "show");
        // The settings panel's children must appear in this order, with Status still empty.
        Assert.Matches("Settings\n *Language\n *Code\n *Save\n *Status: \n *Close", output);
        Assert.Contains("analytics language_changed language=cz", output);
        // Everything listed after the language_changed event must be in Czech. The next launch
        // must keep that language.
        string cz = output.Split("language_changed")[1];
        Assert.Contains("Title: Stažené", cz);
        Assert.Contains("Title: Kosmos", cz);
        Assert.Contains("Title: Stažené", RunIn(data, "", "frames 5", "show"));
    }

    [Fact]
    public void FirstLanguageIsSavedElseSystemElseEnglish()
    {
        // Slovak yields Slovak titles, while German falls back to English.
        Assert.Contains("Title: Stiahnuté", RunIn(NewData(), "--language Slovak", Accept, "frames 5", "show"));
        Assert.Contains("Title: Downloaded", RunIn(NewData(), "--language German", Accept, "frames 5", "show"));
    }

    [Fact]
    public void CampaignCodeListsItsHiddenCampaign()
    {
        string code = "set Canvas/Content/Settings/Code InputField.text ";
        string status = "get Canvas/Content/Settings/Status Text.text";
        string output = Menu(Settings, "click Canvas/Content/Settings/Save", status, code + "nothing", "click Canvas/Content/Settings/Save", status,
            code + "prototype", "click Canvas/Content/Settings/Save", status, "get Canvas/Content/Settings/Code InputField.text", "frames 5",
            Categories, "frames 1", "click " + Category + "0", "frames 1", "show");
        // An empty code and "nothing" both fail, and "prototype" succeeds. The last value shows
        // the input field cleared after success.
        Assert.Equal(["Incorrect campaign code!", "Incorrect campaign code!", "Success!", ""], Values(output));
        // A successful save closes the settings panel.
        Assert.DoesNotContain("Settings\n", output.Split("Success!")[1]);
        Assert.Contains("Title: Prototype", output);
    }

    [Fact]
    public void BackKeyClosesSettingsThenTheListThenQuits()
    {
        string output = Menu(Settings, "key Escape", "show", "key Escape", "show", "key Escape", "show");
        string[] screens = output.Split("Managers");
        Assert.DoesNotContain("Language", screens[1]);
        Assert.Contains("Title: Downloaded", screens[1]);
        Assert.DoesNotContain("Categories", screens[1]);
        Assert.Contains("Categories", screens[2]);
        // Three pieces mean the third "show" produced no dump, because the third Escape had
        // already quit the app.
        Assert.Equal(3, screens.Length);
        Assert.EndsWith("application quit\n", output);
        // In the tablet layout, a single Escape quits the app.
        Assert.EndsWith("application quit\n", Menu("screen 2048 1536 264", "load menu", "frames 8", "key Escape"));
    }

    [Fact]
    public void ResumeReloadsOnlyAfterHalfAnHour()
    {
        string date = "get Managers DBManager.dateLastDBLoad";
        // A pause and resume right after loading keep the date. Setting it back to 2000 makes the
        // next resume reload and store a new date.
        string[] values = Values(Menu(date, "pause", "resume", "frames 5", date, "set Managers DBManager.dateLastDBLoad 2000-01-01", "pause",
            "resume", "frames 5", date));
        Assert.Equal(values[0], values[1]);
        Assert.DoesNotContain("2000", values[2]);
    }

    [Fact]
    public void TabletShowsBothPanelsAndImagesAtOncePhoneHalvesTheResolution()
    {
        string scaler = "get Canvas CanvasScaler.referenceResolution";
        string output = Menu(scaler, "screen 2048 1536 264", "load menu", "frames 8", "show", scaler, "get " + Category + "0/Image Image.sprite");
        // The phone reference resolution is 540x960. After switching to a 2048x1536 screen and
        // reloading, it is 1080x1920, and the category image is loaded without opening Categories.
        Assert.Equal(["(540.00, 960.00)", "(1080.00, 1920.00)", "sprite 3x3"], Values(output));
        string tablet = output.Split("Managers")[1];
        Assert.Contains("Tablet: tablet layout", tablet);
        Assert.Matches("Categories(.|\n)*Campaigns", tablet);
    }

    [Fact]
    public void ARButtonShowsWithTheListAndOpensTheARScene()
    {
        // The AR button is absent on the first screen and present once the list shows. Clicking it
        // logs ar_open and opens a scene showing MarkerNotFound.
        string output = Run("show", Accept, "frames 5", "show", "click " + Main + "AR", "frames 1", "show");
        string[] screens = output.Split("Managers");
        Assert.DoesNotContain(" AR\n", screens[1]);
        Assert.Contains(" AR\n", screens[2]);
        Assert.Contains("analytics ar_open", output);
        Assert.Contains("MarkerNotFound", screens[3]);
    }
}
