using UnityEngine;

/// <summary>
/// The aircraft on promotion this week, named "airplane_promotion" as its store item.
/// </summary>
public class WeekPromotion : MonoBehaviour
{
    public string airplanePromotion = string.Empty;
    public Sprite goldenButton;
    public bool selectThisAirplane;

    public string GetPromotedAirplaneName()
    {
        return airplanePromotion.Replace("_promotion", string.Empty);
    }
}
