using UnityEngine;

/// <summary>
/// The play button: buys the selected aircraft or starts the selected mission.
/// </summary>
public class ButtonPlay : MonoBehaviour
{
    public void SetSelectedAirplane(DefinitionAirplane airplane)
    {
    }

    public void SetTextAndImage(string text, bool owned, bool options)
    {
    }
}
