/*
 * Runs the main menu. It picks the phone or tablet layout, shows the privacy policy until the user
 * accepts it, and then asks DBManager to load the data. Category and campaign tiles are cloned
 * from templates and filled from CampaignManager. On tablets the categories and campaigns panels
 * are both visible, while on phones they replace each other. Settings handle the language choice
 * and campaign codes, and returning to the app after more than 30 minutes reloads the data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;

public class MenuManager : MonoBehaviour
{
    public GameObject content;

    public GameObject privacyPolicy;

    public GUICampaign guiCampaignTemplate;
    public GUICampaignCategory guiCampaignCategoryTemplate;

    public GameObject categories;
    public GameObject campaigns;
    public GameObject settings;
    public GameObject main;
    public GameObject buttonSettings;
    public GameObject buttonAR;

    public LocalizedText textCategory;
    public Button buttonBack;
    public Dropdown dropdownLanguage;

    public Text textVersion;
    public GameObject newerVersionRequired;

    /// <summary>
    /// Null stands for the downloaded-campaigns view, and each category button compares itself
    /// against this to decide whether to highlight.
    /// </summary>
    public CampaignCategory selectedCategory;

    /// <summary>
    /// Decided once in SetLayout during Awake and read by ShowCategories and Update to choose
    /// between panel behaviours.
    /// </summary>
    public static bool tabletMode;

    public bool forceTabletMode;
    public bool forceMobileMode;

    public CanvasScaler canvasScaler;

    public InputField inputFieldCampaignCode;
    public Text campaignCodeStatus;

    public LocalizationManager.Localization[] localizationLoading;
    public LocalizationManager.Localization[] localizationDownloaded;

    private List<GUICampaign> guiCampaigns = new List<GUICampaign>();
    private List<GUICampaignCategory> guiCampaignsCategories = new List<GUICampaignCategory>();

    /// <summary>
    /// True while LoadLanguage sets the dropdown, so any ChangeLanguage call in that window returns
    /// early and neither saves nor reports the language.
    /// </summary>
    private bool loadingLanguage;

    public void OnButtonAR()
    {
        Analytics.ReportAROpen();
        SceneManager.LoadScene("vuforia");
    }
    private void Awake()
    {
        // The campaign template stays hidden, and only its clones are shown; the category template
        // stays visible because it serves as the downloaded-campaigns button.
        guiCampaignTemplate.gameObject.SetActive(false);
        newerVersionRequired.SetActive(false);

        SetLayout();
    }

    private void SetLayout()
    {
        // Overrides apply only in the editor, and forceTabletMode wins if both flags are set.
        tabletMode = DeviceInfo.IsTablet();
        if (UnityEngine.Application.isEditor)
        {
            if (forceMobileMode)
            {
                tabletMode = false;
            }

            if (forceTabletMode)
            {
                tabletMode = true;
            }
        }

        if (!tabletMode)
        {
            // Halving the reference resolution makes a scale-with-screen-size canvas draw
            // everything twice as large on phones, for example 2048x1536 becomes 1024x768.
            canvasScaler.referenceResolution = canvasScaler.referenceResolution / 2;
        }

        // On phones the menu opens on the categories panel; tablets always show it.
        ShowCategories(tabletMode);
    }

    private void Start()
    {
        buttonBack.gameObject.SetActive(false);

        textVersion.text = Application.version;

        LoadLanguage();

        ShowButtonAR(false);
        // A stored value of 0, including the very first launch, shows the policy; otherwise
        // ShowPrivacyPolicy(false) starts loading the data at once.
        ShowPrivacyPolicy(PlayerPrefs.GetInt("privacy_policy_accepted", 0) == 0);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape, which is also the Android back button, closes settings first, then on phones
            // leaves the campaign list for the categories, and otherwise quits.
            if (settings.activeInHierarchy)
            {
                ShowSettings(false);
            }
            else if (!tabletMode && campaigns.activeInHierarchy)
            {
                ShowCategories(true);
            }
            else
            {
                QuitApp();
            }
        }
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    private void ShowPrivacyPolicy(bool show)
    {
        content.SetActive(!show);
        privacyPolicy.SetActive(show);

        // Data loading starts only once the policy is hidden, so nothing is fetched before it has
        // been accepted.
        if (!show)
        {
            LoadCampaignsAndCategories();
        }
    }

    private void ShowButtonAR(bool show)
    {
        buttonAR.SetActive(show);
    }

    public void ClosePrivacyPolicy(bool accepted)
    {
        if (accepted)
        {
            PlayerPrefs.SetInt("privacy_policy_accepted", 1);
            ShowPrivacyPolicy(false);
        }
        else
        {
            QuitApp();
        }
    }

    private void LoadCampaignsAndCategories()
    {
        // The header shows a loading text until a category or the downloaded list replaces it.
        this.textCategory.SetLocalizedTexts(localizationLoading);
        DBManager.instance.LoadCampaignsAndCategories();
    }

    public void DisplayCampaignsDownloaded()
    {
        Analytics.ReportCategoryOpen("downloaded");

        textCategory.SetLocalizedTexts(this.localizationDownloaded);
        List<Campaign> downloadedCampaigns = CampaignManager.instance.GetCampaignsDownloaded();
        DisplayCampaigns(downloadedCampaigns);
        ShowCategories(false);
        this.buttonBack.gameObject.SetActive(false);
        // A null selection highlights the downloaded-campaigns button.
        this.selectedCategory = null;
        SetSelectedCategory();

        // This must come after ShowCategories, which hides the tutorial; an empty downloaded list
        // then shows the tutorial parts.
        if (downloadedCampaigns.Count == 0)
        {
            this.ShowTutorial(true);
        }
    }

    public void FillCategories()
    {
        foreach (GUICampaignCategory guiCat in this.guiCampaignsCategories)
        {
            // The template remains as the downloaded-campaigns button and must not be destroyed;
            // only its clones are rebuilt.
            if (guiCat != guiCampaignCategoryTemplate)
            {
                Destroy(guiCat.gameObject);
            }
        }
        this.guiCampaignsCategories = new List<GUICampaignCategory>();
        this.guiCampaignsCategories.Add(guiCampaignCategoryTemplate); // downloaded campaigns category - template

        foreach (CampaignCategory cat in CampaignManager.instance.categories)
        {
            GUICampaignCategory category = Instantiate(this.guiCampaignCategoryTemplate, this.guiCampaignCategoryTemplate.transform.parent);
            category.gameObject.SetActive(true);
            // Passing tabletMode loads images immediately only on tablets; otherwise the button
            // loads its image from its own OnEnable.
            category.Init(cat, tabletMode);
            this.guiCampaignsCategories.Add(category);
        }
    }

    public void DisplayCategory(CampaignCategory category)
    {
        // A null category is the downloaded-campaigns button.
        if (category == null)
        {
            DisplayCampaignsDownloaded();
            return;
        }

        Analytics.ReportCategoryOpen(category.id);

        this.textCategory.SetLocalizedTexts(category.title);
        DisplayCampaigns(category.campaigns);
        ShowCategories(false);
        // The back button appears only for real categories, never for the downloaded list.
        this.buttonBack.gameObject.SetActive(true);
        this.selectedCategory = category;
        SetSelectedCategory();
    }

    private void SetSelectedCategory()
    {
        foreach (GUICampaignCategory guiCat in this.guiCampaignsCategories)
        {
            guiCat.SetSelected();
        }
    }

    public void DisplayCampaigns(List<Campaign> campaigns)
    {
        // Every time a campaign list is shown, Vuforia is initialised and the AR button is
        // revealed.
        VuforiaRuntime.Instance.InitVuforia();

        this.ShowButtonAR(true);
        this.campaigns.SetActive(true);

        // All previous tiles are destroyed before the new list is cloned from the template.
        foreach (GUICampaign guiCampaign in this.guiCampaigns)
        {
            Destroy(guiCampaign.gameObject);
        }
        this.guiCampaigns = new List<GUICampaign>();

        foreach (Campaign campaign in campaigns)
        {
            GUICampaign guiCampaign = Instantiate(this.guiCampaignTemplate, this.guiCampaignTemplate.transform.parent);
            guiCampaign.gameObject.SetActive(true);
            guiCampaign.Init(campaign);
            this.guiCampaigns.Add(guiCampaign);
        }
    }

    public void ShowCategories(bool show)
    {
        // Tablets always show categories and keep campaigns visible too; on phones the two panels
        // swap, so ShowCategories(false) hides categories and shows campaigns.
        if (tabletMode)
        {
            show = true;
        }
        this.categories.SetActive(show);
        this.campaigns.SetActive(!show || tabletMode);

        ShowTutorial(false);
    }

    public void ShowSettings(bool show)
    {
        this.settings.SetActive(show);
        this.main.SetActive(!show);
        this.buttonSettings.SetActive(!show);

        ShowTutorial(false);

        // Closing settings always returns to the downloaded campaigns list.
        if (!show)
        {
            this.DisplayCampaignsDownloaded();
        }
    }

    public void ChangeLanguage(int languageIndex)
    {
        if (loadingLanguage)
        {
            return;
        }

        // languageIndex must be a valid index into availableLanguages, so the dropdown's options
        // have to match it one to one.
        string lang = LocalizationManager.availableLanguages[languageIndex];
        LocalizationManager.language = lang;
        Debug.Log("Language set to " + lang);

        Analytics.ReportLanguageChanged(lang);
    }

    private void LoadLanguage()
    {
        loadingLanguage = true;

        var language = LocalizationManager.language;
        // IndexOf returns -1 for a language code that isn't in availableLanguages.
        int languageIndex = System.Array.IndexOf(LocalizationManager.availableLanguages, language);
        
        dropdownLanguage.value = languageIndex;

        loadingLanguage = false;
    }

    private void ShowTutorial(bool show)
    {
        TutorialPart[] parts = FindObjectsOfType<TutorialPart>();
        foreach(TutorialPart part in parts)
        {
            part.SetActive(show);
        }
    }

    public void SaveCampaignCode()
    {
        // The failure text stays unless the code matches a known campaign.
        string status = "Incorrect campaign code!";
        Campaign campaign = CampaignManager.instance.GetCampaignById(this.inputFieldCampaignCode.text, false);
        if (campaign != null)
        {
            status = "Success!";

            // Codes are kept as one comma-separated PlayerPrefs string, and a comma is added only
            // when codes already exist, so "" becomes "A1" and then "A1,B2"; a code saved twice is
            // appended twice.
            string campCodes = PlayerPrefs.GetString("campaign_codes", string.Empty);
            if (campCodes.Length > 0)
            {
                campCodes = campCodes + ",";
            }
            campCodes = campCodes + this.inputFieldCampaignCode.text;
            PlayerPrefs.SetString("campaign_codes", campCodes);
            // CampaignManager re-reads the stored codes, then settings close and the data reloads.
            CampaignManager.instance.RefreshCampaignCodes();

            this.ShowSettings(false);
            this.LoadCampaignsAndCategories();
            this.inputFieldCampaignCode.text = string.Empty;
        }
        this.campaignCodeStatus.text = status;
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // On resume, data loaded more than 30 minutes ago is reloaded, so 31 minutes triggers
            // a reload while 29 does not; settings are closed first, which also shows the
            // downloaded list.
            if (DBManager.instance.dateLastDBLoad < System.DateTime.Now.AddMinutes(-30))
            {
                ShowSettings(false);
                LoadCampaignsAndCategories();
            }
        }
    }
}
