/// <summary>
/// Progress of a mission, saved per aircraft; Done unlocks the next.
/// </summary>
public enum MissionStatus
{
    Locked,
    Unlocked,
    Done
}
