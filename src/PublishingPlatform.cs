/// <summary>
/// Version and platform of a build.
/// </summary>
[System.Serializable]
public class PublishingPlatform
{
    public enum PlatformFamily
    {
        Android,
        AppleIOS,
        Windows10,
        AppleMacOSX
    }

    public string applicationVersion;
    public string bundleCodeVersion;
    public PlatformFamily platformFamily;
}
