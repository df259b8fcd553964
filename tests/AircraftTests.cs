using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AircraftTests
{
    /// <summary>The trainer model with its parts registered as the aircraft builder's editor does.</summary>
    static TGAircraftCreator RegisteredModel(string panelName = null)
    {
        GameObject plane = Object.Instantiate(Resources.Load<GameObject>("AircraftCreator/Models/Trainer"));
        var creator = plane.GetComponent<TGAircraftCreator>();
        GameObject Part(string path) => plane.transform.Find("_model/" + path).gameObject;
        if (panelName != null)
        {
            Part("cabine_low/CSA_SPEED").name = panelName;
        }
        foreach (string mesh in new[] { "Body", "cabine", "cabine_low", "Glass", "Wing_L[LIGHT_RED]" })
        {
            creator.addToMeshAvioes(Part(mesh));
        }
        creator.addToEngines(Part("Engine"));
        foreach (string light in new[] { "Wing_L[LIGHT_RED]", "Wing_R[LIGHT_GREEN]", "Tail[LIGHT_BLINK][LIGHT_TRANSPONDER]", "Nose[LIGHT_FAROL]" })
        {
            creator.addToLights(Part(light));
        }
        creator.addToCockpitPainel(Part("cabine_low/" + (panelName ?? "CSA_SPEED")));
        creator.addToCockpitPainel(Part("cabine_low/CSA_COMPASS_MINI"));
        creator.addToRotatingWheels(Part("Wheel"));
        creator.addToGlass(Part("Glass"));
        return creator;
    }

    [Fact]
    public void InstallFitsEnginesLightsPanelsMaterialsShadowAndLightManager()
    {
        TestHost.Reset();
        TGAircraftCreator creator = RegisteredModel();
        Transform model = creator.transform.Find("_model");

        creator.install();
        Host.RunFrames(1);

        TurbineManager turbine = model.Find("Engine/ENGINE_HELICE2(Clone)").GetComponent<TurbineManager>();
        Assert.Equal(1.2f, turbine.transform.localScale.x, 4);
        Assert.Same(creator.GetComponent<TGEnginesManager>(), turbine.engineManager);
        Assert.Equal("Engine_Starter", turbine.starter.clip.name);
        Assert.Equal("Engine_Off", turbine.turningOff.clip.name);
        Assert.Null(model.Find("Engine").GetComponent<MeshRenderer>());
        Assert.Equal("B747_ReverseSound", creator.GetComponent<ReverseManager>().reverseSound.clip.name);

        Transform lights = model.Find("Wing_L[LIGHT_RED]/CanvasLight(Clone)");
        Assert.Equal(new[] { "LIGHT_RED", "LIGHT_BLINK", "LIGHT_GREEN", "LIGHT_BLINK", "LIGHT_BLINK", "LIGHT_TRANSPONDER", "LIGHT_FAROL" },
            lights.Cast<Transform>().Select(t => t.name));
        LightBlinking[] blinks = lights.GetComponentsInChildren<LightBlinking>();
        Assert.Equal(new[] { false, true, false, true, false, false, false }, blinks.Select(b => b.isStrobe));
        Assert.Equal(new[] { true, true, true, true, false, false, false }, blinks.Select(b => b.projectOnFloor));
        Assert.True(blinks.All(b => b.isBigFlare && b.transform.localScale.x == 0.08f));

        // Start put both panels under one PainelCanvas where the first one was.
        Transform canvas = model.Find("cabine_low/PainelCanvas(Clone)");
        Assert.Equal(new[] { "CSA_SPEED0.002", "CSA_COMPASS_MINI0.003" }, canvas.Cast<Transform>().Select(t => t.name));
        RectTransform upright = canvas.GetChild(0).Find("CSA_SPEED(Clone)").GetComponent<RectTransform>();
        RectTransform flat = canvas.GetChild(1).Find("CSA_COMPASS_MINI(Clone)").GetComponent<RectTransform>();
        Assert.Equal(new Vector3(0.002f, 0.002f, 1), upright.localScale);
        Assert.Equal(new Vector3(0.003f, 0.003f, 1), flat.localScale);
        Assert.Same(creator.gameObject, upright.GetComponent<PainelCockpit>().aircraft);
        Assert.Null(canvas.GetChild(0).GetComponent<MeshFilter>());

        Assert.True(model.Find("cabine_low").gameObject.activeSelf);
        Assert.Equal("WheelPilot", model.Find("cabine_low/Yoke").GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal("WheelMaterial", model.Find("Wheel").GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.StartsWith("Glass", model.Find("Glass").GetComponent<MeshRenderer>().sharedMaterial.name);

        Transform shadow = creator.transform.Find("AircraftShadow(Clone)");
        Assert.Equal(6f, shadow.GetComponentInChildren<Camera>().orthographicSize);
        Assert.Equal(10f, shadow.GetComponentInChildren<ShadowManager>().transform.localScale.x);
        Transform debris = creator.transform.Find("Destroyed/Debris");
        Assert.Null(debris.GetComponent<RotatingWheels>());
        Assert.Equal("C172", debris.GetComponent<MeshRenderer>().sharedMaterial.name);

        Assert.NotNull(creator.transform.Find("Cog/AircraftReflectionProbe(Clone)").GetComponent<ReflectionProbe>());
        TGLightManager lightManager = creator.GetComponent<TGLightManager>();
        Assert.Equal("cabine", lightManager.cabine.name);
        Assert.Equal("cabine_low", lightManager.cabineLow.name);
        Assert.NotNull(creator.GetComponent<TGAutoPilot>());
        // The glass and the light mesh without a renderer are filtered out of the airplane meshes.
        Assert.Equal(new[] { "Body", "cabine", "cabine_low" }, creator.lstMeshsAvioesVetor.Select(m => m.name));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("BOEING_RADIO_panel", "BOEING_RADIO")]
    [InlineData("CSA_ALTIMETER BOEING_ENGINE", "BOEING_ENGINE")]
    [InlineData("CSA_COMPASS", "CSA_COMPASS")]
    [InlineData("CSA_ROLL CSA_SPEED", "CSA_ROLL")]
    [InlineData("LEARJET_GPS_ENGINE", "LEARJET_GPS_ENGINE")]
    [InlineData("Clock", "CSA_SPEED")]
    public void CockpitPanelGetsTheInstrumentOfTheFirstKeyInItsName(string panel, string instrument)
    {
        TestHost.Reset();
        TGAircraftCreator creator = RegisteredModel(panel);

        creator.install();

        Transform holder = creator.lstCockpitPanelVetor[0].transform;
        Assert.Equal(instrument + "(Clone)", holder.GetChild(holder.childCount - 1).name);
    }
}
