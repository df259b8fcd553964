// Stand-in for the sky asset's TOD_Sky component: the hour of day, whether it is day, and the
// sunlight's intensity (0 at night, 1 at noon).
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public static TOD_Sky Instance { get; private set; }
    public float hour = 12f;
    public float sunrise = 6f, sunset = 18f;

    void Awake() => Instance = this;

    public bool IsDay => hour >= sunrise && hour < sunset;

    public float LightIntensity =>
        IsDay ? Mathf.Sin((hour - sunrise) / (sunset - sunrise) * Mathf.PI) : 0f;
}
