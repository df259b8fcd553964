// Stand-in for the video ad SDK's zone type enum.
public enum ADCVideoZoneType
{
    Interstitial,
    Rewarded
}
