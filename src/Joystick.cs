using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: dragging sets JoyX and JoyY in -1..1 from the offset over the radius, and
/// releasing returns them to 0.
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public static float JoyX;
    public static float JoyY;
    public float radius = 100f;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = eventData.position - (Vector2)transform.position;
        JoyX = Mathf.Clamp(offset.x / radius, -1f, 1f);
        JoyY = Mathf.Clamp(offset.y / radius, -1f, 1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        JoyX = 0;
        JoyY = 0;
    }
}
