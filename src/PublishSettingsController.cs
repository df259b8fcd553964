using UnityEngine;

/// <summary>
/// Publishes the build's platform settings to the static that the other scripts read.
/// </summary>
public class PublishSettingsController : MonoBehaviour
{
    public static PublishingPlatform publishingPlatform;
    public PublishingPlatform platform;

    void Awake()
    {
        publishingPlatform = platform;
    }
}
