using UnityEngine;

/// <summary>
/// Slides a menu container off to the right and destroys it once it has left the screen.
/// </summary>
public class MoveRightAndDestroy : MonoBehaviour
{
    public float speed = 4500;
    private RectTransform myTransform;
    private float endX;

    void Start()
    {
        myTransform = GetComponent<RectTransform>();
        endX = FindObjectOfType<MenuController>().canvasX;
    }

    void Update()
    {
        myTransform.anchoredPosition = new Vector2(myTransform.anchoredPosition.x + speed * Time.deltaTime, myTransform.anchoredPosition.y);
        if (myTransform.anchoredPosition.x > endX)
        {
            Destroy(gameObject);
        }
    }
}
