/*
 * Adds the app's components one at a time to bare objects made with new, sets their fields and
 * calls their methods, then checks what show, get and the log print. An object is made inactive
 * before a component is added where that component reads its fields on waking, and it is
 * reactivated after the fields are set. Values are taken from the output in the order the get and
 * call commands ran.
 */
using Xunit;
using static Host;

// Components the scenes use, added to new objects; an object is made inactive first where a
// component reads its fields when it wakes, as a scene's would be set before it loads.
public class ComponentTests
{
    [Fact]
    public void GroupsToggleWindowAndTutorialShowWhatTheyAreTold()
    {
        // ActivateGroup B leaves only B active, and Toggle A turns A on as well. W's Content is
        // hidden and its text empty until Show with the loading string fills the text.
        // TutorialPart.SetActive false hides Content again but keeps the text.
        string output = Run("new G", "new G/A", "new G/B", "add G GUIGroups", "call G GUIGroups.ActivateGroup G/B", "show",
            "add G ActivateToggle", "call G ActivateToggle.Toggle G/A", "show",
            "new W", "new W/Content", "new W/Text", "add W/Text Text", "call W GameObject.SetActive false", "add W GUIWindow", "add W TutorialPart",
            "set W GUIWindow.content W/Content", "set W GUIWindow.text W/Text", "set W TutorialPart.content W/Content", "call W GameObject.SetActive true", "show",
            "call W GUIWindow.Show true Canvas:MenuManager.localizationLoading", "show", "call W TutorialPart.SetActive false", "show");
        string[] screens = output.Split("Managers");
        Assert.Contains("G\n  B\n", screens[1]);
        Assert.Contains("G\n  A\n  B\n", screens[2]);
        Assert.Contains("W\n  Text: \n", screens[3]);
        Assert.Contains("W\n  Content\n  Text: Loading\n", screens[4]);
        Assert.Contains("W\n  Text: Loading\n", screens[5]);
    }

    [Fact]
    public void ClickFiresOnlyWithinHalfASecondAndEnableEventsFire()
    {
        // A release twenty frames after the press does not fire the Accept click, so Content stays
        // inactive, but ten frames does. Disabling E closes Settings and enabling it opens them
        // again. OpenURL only logs the address.
        string output = Run("new C", "add C OnClick", "set C OnClick.OnPointerUp Canvas/PrivacyPolicy/Accept:Button.onClick",
            "send C OnMouseDown", "frames 20", "send C OnMouseUp", "get Canvas/Content GameObject.activeSelf",
            "send C OnMouseDown", "frames 10", "send C OnMouseUp", "get Canvas/Content GameObject.activeSelf",
            "new E", "add E OnEnabled", "set E OnEnabled.onEnabled Canvas/Content/SettingsButton:Button.onClick",
            "set E OnEnabled.onDisabled Canvas/Content/Settings/Close:Button.onClick", "call E GameObject.SetActive false",
            "get Canvas/Content/Settings GameObject.activeSelf", "call E GameObject.SetActive true", "get Canvas/Content/Settings GameObject.activeSelf",
            "add E OpenURL", "call E OpenURL.Open https://example.org/campaigns");
        Assert.Equal(["False", "True", "False", "True"], Values(output));
        Assert.Contains("open url https://example.org/campaigns", output);
    }

    [Fact]
    public void ScrollArrowsFollowTheDragThatReachesTheMainScrollView()
    {
        // At position 0 only the right arrow shows. The stub ScrollRect moves by −delta /
        // Screen.width and clamps to 0..1, so the 1080-pixel leftward drag passed on by
        // FixScrollRect ends at x = 1. Scrolling to 1 then shows only the left arrow.
        string output = Run("new S", "new S/Left", "new S/Right", "new S/Item", "add S ScrollRect", "call S GameObject.SetActive false",
            "add S ScrollListArrows", "set S ScrollListArrows.arrowLeft S/Left", "set S ScrollListArrows.arrowRight S/Right",
            "set S ScrollListArrows.scrollRect S", "call S GameObject.SetActive true", "show",
            "add S/Item FixScrollRect", "set S/Item FixScrollRect.MainScroll S", "mouse down 1080 500", "mouse move 0 500",
            "call S/Item FixScrollRect.OnDrag", "get S ScrollRect.normalizedPosition", "call S ScrollListArrows.OnScroll 1,0", "show");
        string[] screens = output.Split("Managers");
        Assert.Contains("S\n  Right\n  Item\n", screens[1]);
        Assert.Equal(["(1.00, 0.00)"], Values(output));
        Assert.Contains("S\n  Left\n  Item\n", screens[2]);
    }

    [Fact]
    public void PositionRotationAndScaleSetters()
    {
        // P placed relative to T, which is at (1, 0, 0) and turned 90 degrees, reads (2, 0, 0) and
        // 90 degrees. ResetLocalPositionAndRotation puts C at its parent's position (1, 0, 0) with
        // zero angles and keeps its scale of 2.
        string output = Run("new T", "set T Transform.localPosition 1,0,0", "set T Transform.localEulerAngles 0,90,0",
            "new P", "call P GameObject.SetActive false", "add P SetPositionRelativeTo", "set P SetPositionRelativeTo.relativeTo T",
            "call P GameObject.SetActive true", "get P Transform.position", "get P Transform.localEulerAngles",
            "add P SetScale", "call P SetScale.setScale 2", "get P Transform.localScale",
            "new T/C", "set T/C Transform.localPosition 3,3,3", "set T/C Transform.localEulerAngles 10,20,30", "set T/C Transform.localScale 2,2,2",
            "add T/C SetPositionRotation", "call T/C SetPositionRotation.ResetLocalPositionAndRotation", "get T/C Transform.position",
            "get T/C Transform.localEulerAngles", "get T/C Transform.localScale");
        Assert.Equal(["(2.00, 0.00, 0.00)", "(0.00, 90.00, 0.00)", "(2.00, 2.00, 2.00)", "(1.00, 0.00, 0.00)", "(0.00, 0.00, 0.00)", "(2.00, 2.00, 2.00)"], Values(output));
    }

    [Fact]
    public void FrameRateDragThresholdResolutionAndOrientationSettings()
    {
        // "get -" reads a static value. The frame rate, drag threshold, resolution and orientation
        // must read 30, 25, 810 × 1440 and LandscapeLeft after the components wake.
        string output = Run("new X", "add X FPSManager", "add X DragThresholdUtil", "add X ResolutionManager", "frames 1",
            "new O", "call O GameObject.SetActive false", "add O SetScreenOrientation", "set O SetScreenOrientation.orientation LandscapeLeft",
            "call O GameObject.SetActive true", "get - Application.targetFrameRate", "get EventSystem EventSystem.pixelDragThreshold",
            "get - Screen.width", "get - Screen.height", "get - Screen.orientation");
        Assert.Equal(["30", "25", "810", "1440", "LandscapeLeft"], Values(output));
    }
}
