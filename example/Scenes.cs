// The scenes, built and wired as the editor would: objects, components, their fields and the calls
// their events make. Only what the app's jobs use.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;
using Localization = LocalizationManager.Localization;

/// <summary>
/// Each builder creates its scene's objects by path, parents first, and wires fields and persistent
/// event calls in place of what the editor would save.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Base URL stored by Register and read by Menu when the menu scene is built.
    /// </summary>
    static string server;

    public static void Register(string serverUrl)
    {
        server = serverUrl;
        // The keys are the scene names that SceneManager.LoadScene and the "load" command accept.
        UnityEngine.SceneManagement.SceneManager.builders["menu"] = Menu;
        UnityEngine.SceneManagement.SceneManager.builders["vuforia"] = Vuforia;
        UnityEngine.SceneManagement.SceneManager.builders["car"] = Car;
        UnityEngine.SceneManagement.SceneManager.builders["solarsystem"] = SolarSystemScene;
    }

    public static GameObject New(string path, params Type[] components)
    {
        // The text after the last slash is the object's name, and the text before it is the parent
        // path.
        int slash = path.LastIndexOf('/');
        var g = new GameObject(path.Substring(slash + 1));
        // The parent is looked up with Program.Find, so it must already exist. A path with no
        // slash creates a scene root. Passing false keeps the new object's local transform values.
        if (slash > 0) g.transform.SetParent(Program.Find(path.Substring(0, slash)).transform, false);
        // Components are added in the order they are given.
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    static T Add<T>(string path) where T : Component => (T)New(path, typeof(T)).GetComponent<T>();

    static Button Button(string path, Object target, string method, object argument = null)
    {
        // Creates a new object carrying only a Button and returns that button.
        Button button = Add<Button>(path);
        // Adds a persistent call with an optional fixed argument, like an OnClick entry set in the
        // inspector.
        button.onClick.AddPersistentCall(target, method, argument);
        return button;
    }

    static GameObject Label(string path, string text, bool active = true)
    {
        GameObject g = New(path, typeof(Text));
        g.GetComponent<Text>().text = text;
        // Passing false lets a label start hidden until an event activates it.
        g.SetActive(active);
        return g;
    }

    // A serialized private field, as the inspector sets it.
    static void Serialize(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>
    /// Localizations are always created in the order sk, en, cz, each with that language code.
    /// </summary>
    static Localization[] Texts(string sk, string en, string cz) => new[]
    {
        new Localization { language = "sk", text = sk }, new Localization { language = "en", text = en }, new Localization { language = "cz", text = cz },
    };

    static LocalizedText Localized(string path, Localization[] texts)
    {
        LocalizedText text = New(path, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>();
        // Writes the private localizations field, because LocalizedText exposes no public setter
        // for it.
        Serialize(text, "localizations", texts);
        return text;
    }

    static void Menu()
    {
        // DBManager and CampaignManager share the Managers object, which DBManager keeps across
        // scene loads.
        DBManager db = Add<DBManager>("Managers");
        CampaignManager campaigns = db.gameObject.AddComponent<CampaignManager>();
        db.databaseUrl = server + "/db/";
        db.geoUrl = server + "/geo.json";
        Add<EventSystem>("EventSystem");

        MenuManager menu = Add<MenuManager>("Canvas");
        menu.canvasScaler = menu.gameObject.AddComponent<CanvasScaler>();
        // The reference resolution matches the default 1080x1920 screen that Program sets.
        menu.canvasScaler.referenceResolution = new Vector2(1080f, 1920f);
        menu.localizationLoading = Texts("Načítavam", "Loading", "Načítám");
        menu.localizationDownloaded = Texts("Stiahnuté", "Downloaded", "Stažené");
        // CampaignManager receives customers and categories first, so OnCampaignsLoaded can link
        // each campaign to its customer and fill each category's campaign list.
        db.onCustomersLoaded.AddPersistentCall(campaigns, "OnCustomersLoaded");
        db.onCategoriesLoaded.AddPersistentCall(campaigns, "OnCategoriesLoaded");
        db.onCampaignsLoaded.AddPersistentCall(campaigns, "OnCampaignsLoaded");
        // Persistent calls run in the order they were added, so the menu's two calls run after
        // CampaignManager has linked the campaigns.
        db.onCampaignsLoaded.AddPersistentCall(menu, "FillCategories");
        db.onCampaignsLoaded.AddPersistentCall(menu, "DisplayCampaignsDownloaded");

        menu.content = New("Canvas/Content");
        menu.main = New("Canvas/Content/Main");
        menu.categories = New("Canvas/Content/Main/Categories");
        const string entry = "Canvas/Content/Main/Categories/Downloaded";
        // Template entry for a category, placed under Categories. Its own Button calls OnClick on
        // the same object.
        GUICampaignCategory category = New(entry, typeof(GUICampaignCategory), typeof(Button)).GetComponent<GUICampaignCategory>();
        category.GetComponent<Button>().onClick.AddPersistentCall(category, "OnClick");
        // The title uses the "Downloaded" texts that MenuManager holds.
        category.text = Localized(entry + "/Title", menu.localizationDownloaded);
        category.image = Add<Image>(entry + "/Image");
        // A 1x1 sprite pivoted at its centre, so the image has a sprite to show or replace.
        category.image.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
        category.imageSelected = Add<Image>(entry + "/Selected");
        category.menuManager = menu;
        // The menu keeps this entry as its category template.
        menu.guiCampaignCategoryTemplate = category;

        menu.campaigns = New("Canvas/Content/Main/Campaigns");
        menu.textCategory = Localized("Canvas/Content/Main/Campaigns/Title", new Localization[0]);
        // Back and Menu both call ShowCategories(true). Only Back is stored on the menu.
        menu.buttonBack = Button("Canvas/Content/Main/Campaigns/Back", menu, "ShowCategories", true);
        Button("Canvas/Content/Main/Campaigns/Menu", menu, "ShowCategories", true);
        const string tile = "Canvas/Content/Main/Campaigns/Tile";
        // Template tile for a campaign. Like the category entry, it carries its own Button, which
        // calls OnClick.
        GUICampaign campaign = New(tile, typeof(GUICampaign), typeof(Button)).GetComponent<GUICampaign>();
        campaign.GetComponent<Button>().onClick.AddPersistentCall(campaign, "OnClick");
        campaign.customerLogo = Add<Image>(tile + "/Logo");
        campaign.image = Add<Image>(tile + "/Image");
        campaign.textTitle = Localized(tile + "/Title", new Localization[0]);
        campaign.textCustomer = Add<Text>(tile + "/Customer");
        campaign.deleteMessage = Label(tile + "/DeletePrompt", "Delete the downloaded campaign?");
        // Delete calls Delete on the tile, and Cancel hides the prompt with
        // ShowDeleteMessage(false).
        Button(tile + "/DeletePrompt/Delete", campaign, "Delete");
        Button(tile + "/DeletePrompt/Cancel", campaign, "ShowDeleteMessage", false);
        menu.guiCampaignTemplate = campaign;
        // The AR button calls OnButtonAR on the menu, and the menu stores the button's GameObject.
        menu.buttonAR = Button("Canvas/Content/Main/AR", menu, "OnButtonAR").gameObject;

        // ShowSettings(true) opens the panel, and Close calls ShowSettings(false).
        menu.buttonSettings = Button("Canvas/Content/SettingsButton", menu, "ShowSettings", true).gameObject;
        menu.settings = New("Canvas/Content/Settings");
        menu.dropdownLanguage = Add<Dropdown>("Canvas/Content/Settings/Language");
        menu.dropdownLanguage.onValueChanged.AddPersistentCall(menu, "ChangeLanguage");
        menu.inputFieldCampaignCode = Add<InputField>("Canvas/Content/Settings/Code");
        Button("Canvas/Content/Settings/Save", menu, "SaveCampaignCode");
        menu.campaignCodeStatus = Add<Text>("Canvas/Content/Settings/Status");
        Button("Canvas/Content/Settings/Close", menu, "ShowSettings", false);
        // Hidden only after its children are built. Until it is shown, the "click" command reports
        // its buttons as "not shown", and "show" skips them.
        menu.settings.SetActive(false);

        menu.textVersion = Add<Text>("Canvas/Content/Version");
        // CampaignManager.StartCampaignScene activates this label when a campaign's
        // requiredVersion is greater than the app version; for example, 1.1 against "--version
        // 1.0".
        menu.newerVersionRequired = Label("Canvas/Content/NewerVersion", "Update the app to open this campaign.");
        // OK calls SetActive(false) on the label itself, which hides it again.
        Button("Canvas/Content/NewerVersion/OK", menu.newerVersionRequired, "SetActive", false);
        // The hint label is assigned as the tutorial part's content.
        Add<TutorialPart>("Canvas/Content/Tutorial").content = Label("Canvas/Content/Tutorial/Hint", "Open a campaign to download it.");
        ActivateOnLayout layout = Add<ActivateOnLayout>("Canvas/Content/Layout");
        // Both layout labels start hidden. Each layout event activates its own label, so "show"
        // reveals which event fired.
        layout.OnTabletMode.AddPersistentCall(Label("Canvas/Content/Layout/Tablet", "tablet layout", false), "SetActive", true);
        layout.OnMobileMode.AddPersistentCall(Label("Canvas/Content/Layout/Mobile", "mobile layout", false), "SetActive", true);

        menu.privacyPolicy = Label("Canvas/PrivacyPolicy", "Privacy policy");
        // Accept and Decline both call ClosePrivacyPolicy, with true and false.
        Button("Canvas/PrivacyPolicy/Accept", menu, "ClosePrivacyPolicy", true);
        Button("Canvas/PrivacyPolicy/Decline", menu, "ClosePrivacyPolicy", false);
    }

    static void Vuforia()
    {
        // The "marker" command finds the CloudRecoBehaviour on this camera.
        GameObject camera = New("ARCamera", typeof(Camera), typeof(CloudRecoBehaviour), typeof(SimpleCloudHandler));
        SimpleCloudHandler handler = camera.GetComponent<SimpleCloudHandler>();
        // The handler is given this ImageTarget as its template.
        handler.ImageTargetTemplate = Add<ImageTargetBehaviour>("ImageTarget");
        Light light = Add<Light>("Light");
        // The VuforiaLight component is given the Light on the same object.
        light.gameObject.AddComponent<VuforiaLight>().lt = light;

        GameObject canvas = New("Canvas", typeof(ReturnToMenu), typeof(Screenshot));
        // The handler is given this prompt label as its MarkerNotFound object.
        handler.MarkerNotFound = Label("Canvas/MarkerNotFound", "Point the camera at a marker.");
        Screenshot screenshot = canvas.GetComponent<Screenshot>();
        // The Back and Screenshot buttons are listed for hiding during a screenshot.
        screenshot.deactivateOnScreenshot = new[]
        {
            Button("Canvas/Back", canvas.GetComponent<ReturnToMenu>(), "GoToMenu").gameObject,
            Button("Canvas/Screenshot", screenshot, "CaptureScreenshot").gameObject,
        };
        // The watermark starts hidden and is listed for showing during a screenshot.
        screenshot.activateOnScreenshot = new[] { Label("Canvas/Watermark", "AR campaigns", false) };
    }

    static void Car()
    {
        New("ARCamera", typeof(Camera));
        PlaneFinderBehaviour finder = Add<PlaneFinderBehaviour>("PlaneFinder");
        finder.PlaneIndicator = New("PlaneFinder/Indicator");
        OnPlaneHitTest planes = finder.gameObject.AddComponent<OnPlaneHitTest>();
        ObjectPlacer placer = finder.gameObject.AddComponent<ObjectPlacer>();
        placer.planeFinderBehaviour = finder;
        // Automatic hit tests go to OnPlaneHitTest, and interactive hit tests go to ObjectPlacer.
        // The "surface" command supplies the hit position.
        finder.OnAutomaticHitTest.AddPersistentCall(planes, "OnHitTest");
        finder.OnInteractiveHitTest.AddPersistentCall(placer, "OnHitTest");

        GameObject model = New("Model");
        Car car = Add<Car>("Model/Car");
        car.gameObject.AddComponent<Rigidbody>();
        // The car's own AudioSource plays the clip named "engine", separate from the horn and
        // radio sources below.
        car.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "engine" };
        car.gameObject.AddComponent<CarArrowInput>().controlledCar = car;
        car.changeAudioPitch = true;
        car.crash = new AudioClip { name = "crash" };
        Skidmarks skidmarks = Add<Skidmarks>("Skidmarks");
        // One wheel on each side. Each wheel's private skidmarksController is pointed at the
        // single Skidmarks object.
        car.wheels = new[] { Add<WheelSkidmark>("Model/Car/WheelLeft").transform, Add<WheelSkidmark>("Model/Car/WheelRight").transform };
        foreach (Transform wheel in car.wheels) Serialize(wheel.GetComponent<WheelSkidmark>(), "skidmarksController", skidmarks);
        car.rendererLightsFront = Add<Renderer>("Model/Car/LightsFront");
        car.rendererLightsBack = Add<Renderer>("Model/Car/LightsBack");
        // Both light renderers start with the same colour, whose alpha is 0.
        car.rendererLightsFront.material.color = car.rendererLightsBack.material.color = new Color(1f, 1f, 0.8f, 0f);
        car.klakson = Add<AudioSource>("Model/Car/Horn");
        car.klakson.clip = new AudioClip { name = "horn" };
        car.radio = Add<AudioSource>("Model/Car/Radio");
        car.radio.clip = new AudioClip { name = "radio" };
        New("Model/Car/Body", typeof(Animator));
        New("Model/Controls");
        // Fixed arguments of 1, -1 and 0 drive forward, backward and stop. The steering buttons
        // use -1, 1 and 0 the same way.
        Button("Model/Controls/Forward", car, "SetInputVertical", 1);
        Button("Model/Controls/Backward", car, "SetInputVertical", -1);
        Button("Model/Controls/Stop", car, "SetInputVertical", 0);
        Button("Model/Controls/Left", car, "SetInputHorizontal", -1);
        Button("Model/Controls/Right", car, "SetInputHorizontal", 1);
        Button("Model/Controls/Straight", car, "SetInputHorizontal", 0);
        Button("Model/Controls/Horn", car, "Klakson");
        Button("Model/Controls/Lights", car, "Lights");
        Button("Model/Controls/Radio", car, "PlayRadio");
        Button("Model/Controls/Reset", car, "Reset");
        car.imageTachoArrow = Add<Image>("Model/Controls/Tacho");
        // The model is built hidden. The Place button passes it to PlaceObject.
        model.SetActive(false);

        PlaceObjectManager place = New("Placement", typeof(PlaceObjectManager), typeof(ObjectRotator), typeof(ObjectMover)).GetComponent<PlaceObjectManager>();
        place.objectPlacer = placer;
        place.objectRotator = place.GetComponent<ObjectRotator>();
        place.objectMover = place.GetComponent<ObjectMover>();
        // Empty objects for placed models and for the placement position.
        place.placeObjectParent = New("Placed");
        place.setObjectPosition = New("ObjectPosition");
        ARManager ar = Add<ARManager>("ARManager");
        ar.planeFinder = finder;
        // A detected plane calls OnPlaneDetected on the placement manager.
        ar.OnPlaneDetected.AddPersistentCall(place, "OnPlaneDetected");

        GameObject canvas = New("Canvas", typeof(ReturnToMenu));
        place.guiGroups = Add<GUIGroups>("Canvas/Groups");
        place.guiGroupPlaceObject = New("Canvas/Groups/PlaceObject");
        Button("Canvas/Groups/PlaceObject/Place", place, "PlaceObject", model);
        place.guiGroupObjectPlaced = New("Canvas/Groups/ObjectPlaced");
        Button("Canvas/Groups/ObjectPlaced/PlaceNew", place, "PlaceNewObject");
        Button("Canvas/Groups/ObjectPlaced/Remove", place, "RemoveObject");
        // Both GUI groups start hidden and are held by PlaceObjectManager.
        place.guiGroupPlaceObject.SetActive(false);
        place.guiGroupObjectPlaced.SetActive(false);
        Button("Canvas/Back", canvas.GetComponent<ReturnToMenu>(), "GoToMenu");
    }

    static void SolarSystemScene()
    {
        GameObject root = New("SolarSystem", typeof(AssignToMarker), typeof(SolarSystem));
        SolarSystem solar = root.GetComponent<SolarSystem>();
        // The animated system, which MouseRotate turns. It is also the first entry in planets.
        solar.solarSystem = New("SolarSystem/System", typeof(Animator), typeof(MouseRotate));
        Rotate sun = Add<Rotate>("SolarSystem/System/Sun");
        GameObject orbit = New("SolarSystem/System/EarthOrbit", typeof(LineRenderer), typeof(GenerateCircle));
        Rotate earth = Add<Rotate>("SolarSystem/System/EarthOrbit/Earth");
        earth.rotateAround = sun.transform;
        // The Earth sits 3 units along x from its orbit object, and GenerateCircle is pointed at
        // the Earth's transform.
        earth.transform.localPosition = new Vector3(3f, 0f, 0f);
        orbit.GetComponent<GenerateCircle>().obj = earth.transform;
        MouseRotate mouseRotate = solar.solarSystem.GetComponent<MouseRotate>();
        mouseRotate.rotateObjects = new[] { sun, earth };
        // Both the Sun and the Earth are rotated, and only the Earth is rotated around something.
        mouseRotate.rotateAroundObjects = new[] { earth };

        solar.sun = New("SolarSystem/Sun", typeof(Animator));
        GameObject planet = New("SolarSystem/Earth", typeof(Animator));
        // The whole system, the Sun and the Earth are the three views that the buttons switch
        // between.
        solar.planets = new[] { solar.solarSystem, solar.sun, planet };
        solar.directionalLight = New("SolarSystem/Light", typeof(Light));
        New("SolarSystem/Canvas");
        // The Sun and Earth buttons pass their GameObject to ShowPlanet, and BackToSystem calls
        // ShowSolarSystem.
        solar.buttonSolarSystem = Button("SolarSystem/Canvas/BackToSystem", solar, "ShowSolarSystem");
        Button("SolarSystem/Canvas/Sun", solar, "ShowPlanet", solar.sun);
        Button("SolarSystem/Canvas/Earth", solar, "ShowPlanet", planet);
    }
}
