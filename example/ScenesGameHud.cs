/*
 * Builds the game scene's HUD under one inactive HUD object and switches it on at the end, once
 * every field is wired. The throttle gets seven bar images (one, two and four per layout) and a
 * sprite pair for each layout. The lights panel's six toggles each call HUDLights.clicked with
 * their number. The pause panel has to exist first, because its Manche is taken from it and moved
 * under the HUD. The Controls object is made last, as a root object outside the HUD.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The game scene's HUD: the throttle with its lever bars and tutorials, the engine and lights
    /// panels, the instruments, the autopilot button and the on-screen stick (the pause panel's
    /// Manche, moved here), and the controls object that turns input into the aircraft's stick.
    /// </summary>
    static partial void BuildGameHud()
    {
        GameObject hud = Make("HUD", null, typeof(RectTransform));

        GameObject panel = Make("EnginePanel", hud.transform, typeof(RectTransform), typeof(HUDPainel), typeof(HUDEngine));
        // The engine panel is active before the throttle is wired to it and switched on.
        panel.SetActive(true);

        GameObject throttleObject = Make("Throttle", hud.transform, typeof(RectTransform), typeof(HUDThrottle));
        HUDThrottle throttle = throttleObject.GetComponent<HUDThrottle>();
        throttle.engineHud = panel.GetComponent<HUDEngine>();
        throttle.slider = Make("Slider", throttleObject.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        throttle.throttleBkg = HudImage("ThrottleBackground", throttleObject.transform);
        throttle.throttleBkg.rectTransform.sizeDelta = new Vector2(100, 400);
        throttle.lever = HudImage("Lever", throttleObject.transform);
        // Range(1, n) yields 1 to n, so the bars are named BarLever1_1, BarLever2_1 to _2, and
        // BarLever4_1 to _4.
        throttle.barLever1 = Enumerable.Range(1, 1).Select(i => HudImage("BarLever1_" + i, throttleObject.transform)).ToArray();
        throttle.barLever2 = Enumerable.Range(1, 2).Select(i => HudImage("BarLever2_" + i, throttleObject.transform)).ToArray();
        throttle.barLever4 = Enumerable.Range(1, 4).Select(i => HudImage("BarLever4_" + i, throttleObject.transform)).ToArray();
        throttle.throttle1 = new Sprite { name = "Throttle1" };
        throttle.throttle2 = new Sprite { name = "Throttle2" };
        throttle.throttle4 = new Sprite { name = "Throttle4" };
        throttle.lever1 = new Sprite { name = "Lever1" };
        throttle.lever2 = new Sprite { name = "Lever2" };
        throttle.lever4 = new Sprite { name = "Lever4" };
        throttle.phantomTuto = HudImage("PhantomTuto", throttleObject.transform).gameObject;
        // The gyro tutorial sits under the HUD rather than the throttle, and it starts hidden.
        throttle.gyroTuto = HudImage("GyroTuto", hud.transform).gameObject;
        throttle.gyroTuto.SetActive(false);
        // Make leaves every object inactive, so the slider is switched on here. Otherwise it would
        // stay off even after its parent is activated.
        throttle.slider.gameObject.SetActive(true);
        throttleObject.SetActive(true);

        LightsPanel(hud.transform);

        GameObject instruments = Make("Instruments", hud.transform, typeof(RectTransform), typeof(HUDInstrumentsAirplane));
        ((RectTransform)instruments.transform).sizeDelta = new Vector2(1200, 300);
        instruments.SetActive(true);

        Make("AutoPilotButton", hud.transform, typeof(RectTransform), typeof(Image), typeof(HUDAutoPilot)).SetActive(true);
        // Passing false to SetParent keeps the Manche's local position and scale under its new
        // parent.
        pausePanel.GetComponent<PauseScript>().manche.transform.SetParent(hud.transform, false);
        // Every child except those deliberately kept off is already active, so switching on the
        // HUD activates them all at once.
        hud.SetActive(true);

        Make("Controls", null, typeof(JoystickManche)).SetActive(true);
    }

    /// <summary>
    /// The lights panel: its six toggles on, each wired to HUDLights.clicked with its number.
    /// </summary>
    public static HUDLights LightsPanel(Transform parent)
    {
        GameObject lights = Make("LightsPanel", parent, typeof(RectTransform), typeof(HUDPainel), typeof(HUDLights));
        HUDLights lightToggles = lights.GetComponent<HUDLights>();
        // The order of the names fixes each toggle's number and its field below: Nav is 1 and
        // Passanger is 6.
        Toggle[] toggles = new[] { "Nav", "Landing", "Strobe", "Transponder", "NoSmoke", "Passanger" }
            .Select(t => Make("Toggle" + t, lights.transform, typeof(RectTransform), typeof(Toggle)).GetComponent<Toggle>()).ToArray();
        for (int i = 0; i < toggles.Length; i++)
        {
            // A new id is made on each pass and captured by the listener, so the third toggle
            // calls clicked("3"). Capturing the loop variable i instead would give every listener
            // its final value.
            string id = (i + 1).ToString();
            // isOn is set before the listener is added, so turning the toggle on here does not
            // call clicked.
            toggles[i].isOn = true;
            toggles[i].onValueChanged.AddListener(on => lightToggles.clicked(id));
            toggles[i].gameObject.SetActive(true);
        }
        lightToggles.toggleNav = toggles[0];
        lightToggles.toggleLanding = toggles[1];
        lightToggles.toggleStroble = toggles[2];
        lightToggles.toggleTransponder = toggles[3];
        lightToggles.toggleNoSmoke = toggles[4];
        lightToggles.togglePassanger = toggles[5];
        lights.SetActive(true);
        return lightToggles;
    }

    static Image HudImage(string name, Transform parent)
    {
        // The image is switched on at once, so it shows as soon as its parent is activated.
        GameObject image = Make(name, parent, typeof(RectTransform), typeof(Image));
        image.SetActive(true);
        return image.GetComponent<Image>();
    }
}
