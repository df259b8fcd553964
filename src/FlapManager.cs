/*
 * Holds two audio sources, the flap sound and the ding sound.
 */
using UnityEngine;

public class FlapManager : MonoBehaviour
{
    public AudioSource flapSound;
    public AudioSource dingSound;
}
