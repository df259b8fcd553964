/*
 * Holds the aircraft's seat belt sound source; it plays nothing itself.
 */
using UnityEngine;

public class TGPlaneSoundControl : MonoBehaviour
{
    public AudioSource SeatBelt;
}
