using UnityEngine;

/// <summary>
/// A label drawn with one of the bitmap fonts.
/// </summary>
public class UIBitmapFont : MonoBehaviour
{
    public string text = string.Empty;
    public int fontIndex;
}
