using UnityEngine;

/// <summary>
/// Reverse thrust of the aircraft; the sound plays each time it changes.
/// </summary>
public class ReverseManager : MonoBehaviour
{
    public AudioSource reverseSound;
    public bool isReverse;

    public void setReverseStatus(bool status)
    {
        if (status != isReverse)
        {
            isReverse = status;
            reverseSound.Play();
        }
    }
}
