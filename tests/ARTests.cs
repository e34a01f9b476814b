/*
 * Drives the app through the host's commands to check the AR scene and the car and solar-system
 * campaign scenes. Each test sends clicks, frame waits, a recognised marker, a found surface,
 * touches or key presses, then checks the printed screen trees, the log lines and the values that
 * get and call print. Tests that need the menu go through Menu, which accepts the policy and waits
 * five frames first. The car tests start from PlaceCar, which places the model on a surface.
 * Screens are told apart by splitting the output on a word printed once per screen or per event.
 */
using Xunit;
using static Host;

// The AR scene "vuforia" and the campaign scenes "car" and "solarsystem".
public class ARTests
{
    /// <summary>
    /// Clicks the AR button of the main menu, so it only works after Menu has shown the menu.
    /// </summary>
    const string AR = "click " + Main + "AR";
    /// <summary>
    /// Makes the AR camera recognise a cloud target whose metadata names the planets campaign.
    /// </summary>
    const string Marker = "marker {\"campaign\": \"planets\"}";
    const string Car = Placed + "Car";
    /// <summary>
    /// Loads the car scene, reports a surface one unit ahead, and presses Place, with two frames
    /// between steps, so the model starts at (0, 0, 1) facing 180 degrees.
    /// </summary>
    static readonly string[] PlaceCar = ["load car", "frames 2", "surface 0 0 1", "frames 2", "click Canvas/Groups/PlaceObject/Place", "frames 2"];

    [Fact]
    public void RecognisedMarkerOpensItsCampaignOnTheMarker()
    {
        // The second marker comes after recognition was read back as off, so it must open nothing:
        // the output holds one campaign_open and splits into exactly two parts.
        string output = Menu(AR, "frames 2", "show", Marker, "frames 3", "show", "get ARCamera CloudRecoBehaviour.CloudRecoEnabled", Marker, "frames 3");
        string[] screens = output.Split("campaign_open");
        Assert.Contains("MarkerNotFound: Point the camera", screens[0]);
        Assert.DoesNotContain("MarkerNotFound", screens[1]);
        Assert.Matches("ImageTarget\n  SolarSystem\n    System", screens[1]);
        Assert.Equal(["False"], Values(output));
        Assert.Equal(2, screens.Length);
    }

    [Fact]
    public void BackKeyClosesTheCampaignAndLoadsTheMenu()
    {
        // Eight frames after Escape let the menu load; the campaign_closed line divides the
        // campaign's output from the menu's.
        string output = Menu(AR, "frames 2", Marker, "frames 3", "key Escape", "frames 8", "show");
        Assert.Contains("analytics campaign_closed campaign_id=planets", output);
        string menu = output.Split("campaign_closed")[1];
        Assert.Contains("Title: Downloaded", menu);
        Assert.DoesNotContain("ARCamera", menu);
    }

    [Fact]
    public void LightFollowsTheEstimate()
    {
        // A light estimate of 10000 must come out as an intensity of 2, while the colour
        // temperature of 3000 passes through unchanged.
        string output = Run("load vuforia", "frames 2", "light 10000 3000", "frames 1", "get Light Light.intensity", "get Light Light.colorTemperature");
        Assert.Equal(["2", "3000"], Values(output));
    }

    [Fact]
    public void ScreenshotHidesTheListedUIForTheCapture()
    {
        // A fresh data folder, so the capture is the first file in the gallery and is named
        // screenshot1.txt.
        string data = NewData();
        string output = RunIn(data, "", "load vuforia", "frames 2", "click Canvas/Screenshot", "frames 1", "show");
        // The capture lists the names active in the captured frame: Watermark is shown and Back
        // hidden only for it, and the show after it has Back and Screenshot again.
        string[] shot = File.ReadAllLines(Path.Combine(data, "gallery", "screenshot1.txt"));
        Assert.Contains("Watermark", shot);
        Assert.DoesNotContain("Back", shot);
        Assert.Contains("Saved image to gallery successfully ? True", output);
        Assert.Matches("Canvas\n  MarkerNotFound.*\n  Back\n  Screenshot\n", output);
    }

    [Fact]
    public void SurfaceShowsPlaceControlsOnceUntilPlanesAreRemoved()
    {
        string output = Run("load car", "frames 2", "show", "surface 0 0 1", "frames 2", "show", "click Canvas/Groups/PlaceObject/Place",
            "frames 3", "show", "call ARManager ARManager.ShowPlanes false", "call ARManager ARManager.RemovePlanes", "frames 2", "show",
            "surface 0 0 2", "frames 2", "show");
        // Screen 1 is before any surface, 2 after the surface, 3 after Place, 4 after the planes
        // are hidden and removed, and 5 after a second surface.
        string[] screens = output.Split("Managers");
        Assert.DoesNotContain("PlaceObject", screens[1]);
        Assert.Contains("Indicator", screens[1]);
        Assert.Contains("PlaceObject\n      Place", screens[2]);
        Assert.Contains("ObjectPlaced", screens[3]);
        Assert.DoesNotContain("PlaceObject", screens[3] + screens[4]);
        Assert.DoesNotContain("Indicator", screens[4]);
        Assert.Contains("PlaceObject", screens[5]);
        // Pressing Place after the planes were removed must not throw.
        output = Run("load car", "frames 2", "surface 0 0 1", "frames 2", "call ARManager ARManager.RemovePlanes", "click Canvas/Groups/PlaceObject/Place");
        Assert.DoesNotContain("exception", output);
    }

    [Fact]
    public void PlacedModelIsMovedTurnedReplacedAndRemoved()
    {
        string output = Run([.. PlaceCar, "get Placed(Clone) Transform.position", "get Placed(Clone) Transform.localEulerAngles",
            "touch begin 500 500", "frames 1", "touch move 30 0", "frames 1", "touch end", "frames 1", "get Placed(Clone) Transform.position",
            "touch begin 400 500 600 500", "frames 1", "touch move 0 -30 0 30", "frames 1", "touch end", "frames 1", "get Placed(Clone) Transform.localEulerAngles",
            "surface 0 -0.5 1", "frames 2", "call PlaneFinder OnPlaneHitTest.UpdatePosition Placed(Clone)", "get Placed(Clone)/Model(Clone) Transform.position",
            "click Canvas/Groups/ObjectPlaced/Remove", "frames 1", "show", "click Canvas/Groups/ObjectPlaced/PlaceNew", "show"]);
        // Dragging one finger 30 pixels moves the model from x 0 to 0.5. Turning two fingers in
        // opposite directions by 30 pixels turns it from 180 to 160 degrees. A new surface at y
        // −0.5 then moves it to (0.5, −0.5, 1), so it keeps its x offset.
        Assert.Equal(["(0.00, 0.00, 1.00)", "(0.00, 180.00, 0.00)", "(0.50, 0.00, 1.00)", "(0.00, 160.00, 0.00)", "(0.50, -0.50, 1.00)"], Values(output));
        string[] screens = output.Split("Managers");
        // After Remove the model is gone, and PlaceNew brings back the Place control.
        Assert.DoesNotContain("Placed(Clone)", screens[1]);
        Assert.Contains("PlaceObject\n      Place", screens[2]);
    }

    [Fact]
    public void CarDrivesSteersUsesNitroReversesAndLeavesLinkedSkidMarks()
    {
        string output = Run([.. PlaceCar, "click " + Placed + "Controls/Forward", "frames 1", "get " + Car + " Car.Speed",
            "hold W", "frames 10", "get " + Car + " Car.Speed", "set " + Car + " Car.UseNitro true", "frames 10", "get " + Car + " Car.Speed",
            "get " + Car + " AudioSource.pitch", "get " + Car + " AudioSource.volume", "get " + Placed + "Controls/Tacho Transform.localEulerAngles.z",
            "hold D", "frames 10", "get " + Car + " Transform.localEulerAngles.y", "release W", "release D", "hold S", "frames 2",
            "get " + Car + " Car.Speed", "get " + Car + "/LightsBack Renderer.material.color.a", "get Skidmarks Skidmarks.sections.2.LastIndex",
            "get " + Car + "/WheelLeft Transform.localEulerAngles.z"]);
        float[] v = Values(output).Select(float.Parse).ToArray();
        // Speed after one frame of Forward, after ten frames of W, and after ten more frames with
        // nitro: 1/300, 10/300 and 30/300.
        Assert.Equal([1 / 300f, 10 / 300f, 30 / 300f], v[..3], (a, b) => Math.Abs(a - b) < 1e-4);
        // With speed s = 0.1, the pitch stays 0.5, the volume is 2s = 0.2 and the tachometer angle
        // is 80 − 150s = 65.
        Assert.Equal([0.5f, v[2] * 2, 80 - v[2] * 150], v[3..6], (a, b) => Math.Abs(a - b) < 1e-3);
        Assert.NotEqual(0f, v[6]);
        // Two frames of S after releasing W stop the car, light the back lights to alpha 0.5 and
        // leave skid-mark section 2 at index 0. The steering and the wheel angle only have to be
        // non-zero.
        Assert.Equal([0f, 0.5f, 0f], v[7..10]);
        Assert.NotEqual(0f, v[10]);
    }

    [Fact]
    public void CarLightsHornRadioAndReset()
    {
        string lights = "get " + Car + "/LightsFront Renderer.material.color.a";
        string output = Run([.. PlaceCar, "click " + Placed + "Controls/Lights", lights, "click " + Placed + "Controls/Lights", lights,
            "click " + Placed + "Controls/Horn", "click " + Placed + "Controls/Radio", "click " + Placed + "Controls/Radio",
            "hold W", "hold D", "frames 20", "release W", "release D", "click " + Placed + "Controls/Reset", "frames 5", "get " + Car + " Transform.localPosition", "get " + Car + " Car.inputRight"]);
        // The first Lights click sets the front alpha to 0.5 and the second to 0. Reset puts the
        // car back at its local origin and clears the held right input.
        Assert.Equal(["0.5", "0", "(0.00, 0.00, 0.00)", "False"], Values(output));
        Assert.Contains("audio Horn: play horn\nanimator Body: horn\naudio Radio: play radio\naudio Radio: pause radio\n", output);
    }

    [Fact]
    public void CollisionPlaysTheCrashClipOnce()
    {
        string output = Run([.. PlaceCar, "send " + Car + " OnCollisionEnter"]);
        // Exactly one output line is the crash clip, so one collision plays it once.
        Assert.Single(output.Split('\n'), "audio Car: play once crash");
    }

    [Fact]
    public void SolarSystemShowsPlanetsSpinsOrbitsAndTurnsByDrag()
    {
        const string System = "ImageTarget/SolarSystem/System";
        const string Earth = "click ImageTarget/SolarSystem/Canvas/Earth";
        string output = Menu([AR, "frames 2", Marker, "frames 3", "show", "get " + System + "/EarthOrbit Transform.localEulerAngles.y", "frames 30",
            "get " + System + "/EarthOrbit Transform.localEulerAngles.y", "get " + System + "/EarthOrbit LineRenderer.positions.7.magnitude",
            "mouse down 500 500", "frames 1", "mouse move 230 500", "frames 30", "get " + System + " Transform.localEulerAngles.y",
            "get " + System + "/Sun Rotate.rotationEnabled", "mouse up", "frames 1", "get " + System + "/Sun Rotate.rotationEnabled",
            Earth, "frames 1", "show", "frames 33", "show", "click ImageTarget/SolarSystem/Canvas/Sun", "frames 34", "show"]);
        string[] v = Values(output);
        // Over 30 frames the Earth's orbit turns by 1 degree, to two decimal places.
        Assert.Equal(1f, float.Parse(v[1]) - float.Parse(v[0]), 2);
        // Point 7 of the orbit line lies about 3 units from the centre. A 270-pixel drag turns the
        // system to 45 degrees, and the Sun stops spinning while the mouse is held and spins again
        // after release.
        Assert.Equal(["3", "45", "False", "True"], [v[2][..1], v[3], v[4], v[5]]);
        string[] screens = output.Split("Managers");
        Assert.Contains("Canvas\n      Sun\n      Earth\n", screens[1]);
        // Clicking Earth scales the system down and Earth up. After 33 frames only Earth is shown
        // with BackToSystem, and clicking Sun brings the Sun back after 34 frames.
        Assert.Matches("System: ScaleDown(.|\n)*Earth: ScaleUp", output);
        Assert.Matches("SolarSystem\n    Earth\n    Light\n    Canvas\n      BackToSystem", screens[3]);
        Assert.Matches("SolarSystem\n    Sun\n    Canvas", screens[4]);
    }
}
