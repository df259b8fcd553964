using UnityEngine;

public static partial class Program
{
    /// <summary>The version label of the scene the game is left in, when it shows one.</summary>
    static partial void ShowEffects()
    {
        VersionDisplay label = Object.FindObjectOfType<VersionDisplay>();
        if (label != null)
        {
            System.Console.WriteLine("Version label: " + label.GetComponent<TextMesh>().text);
        }
    }
}
