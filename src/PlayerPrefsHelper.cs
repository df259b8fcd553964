/*
 * Keeps the player's last chosen aircraft and aircraft group, and each mission's status per
 * aircraft, in PlayerPrefs, so the same mission keeps separate progress for each aircraft.
 */
using UnityEngine;

/// <summary>
/// The player's saved menu choices and mission progress.
/// </summary>
public static class PlayerPrefsHelper
{
    public static string GetLastAirplane()
    {
        // An empty string means no aircraft has been saved yet.
        return PlayerPrefs.GetString("LastAirplane", string.Empty);
    }

    public static void SetLastAirplane(string airplaneName)
    {
        PlayerPrefs.SetString("LastAirplane", airplaneName);
    }

    public static string GetLastAirplaneGroup()
    {
        return PlayerPrefs.GetString("LastAirplaneGroup", string.Empty);
    }

    public static void SetLastAirplaneGroup(string groupName)
    {
        PlayerPrefs.SetString("LastAirplaneGroup", groupName);
    }

    /// <summary>
    /// Status of a mission for one aircraft; a mission never saved is Locked.
    /// </summary>
    public static MissionStatus GetMissionStatus(string airplaneName, string missionName)
    {
        return (MissionStatus)PlayerPrefs.GetInt(MissionKey(airplaneName, missionName), (int)MissionStatus.Locked);
    }

    public static void SetMissionStatus(string airplaneName, string missionName, MissionStatus status)
    {
        // The status is stored as its enum number, so reordering MissionStatus members changes how
        // saved values read back.
        PlayerPrefs.SetInt(MissionKey(airplaneName, missionName), (int)status);
    }

    private static string MissionKey(string airplaneName, string missionName)
    {
        // Both names are lowercased and trimmed, e.g. "B737 " and "M_01_Riverton" give
        // "Mission_b737_m_01_riverton".
        return "Mission_" + airplaneName.ToLower().Trim() + "_" + missionName.ToLower().Trim();
    }
}
