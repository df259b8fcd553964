using UnityEngine;

/// <summary>
/// Marks a wheel mesh that turns while rolling.
/// </summary>
public class RotatingWheels : MonoBehaviour
{
}
