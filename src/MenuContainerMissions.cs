using UnityEngine;

/// <summary>
/// Row of mission buttons of one aircraft in one city.
/// </summary>
public class MenuContainerMissions : MonoBehaviour
{
    public void Initialize(TextAsset missionsXML, int leftOffsetPixels)
    {
    }

    public bool IsItemVisible(int index)
    {
        return true;
    }

    public void SelectMission(DefinitionMission mission)
    {
    }
}
