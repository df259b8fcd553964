/*
 * Shows a free-flight menu option as an image, a label or both, and forwards clicks to the
 * free-flight container.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonFreeFlightItems : MonoBehaviour
{
    [HideInInspector]
    public MenuContainerFreeFlight.FreeFlightSubMenuOption myOption;
    [HideInInspector]
    public MenuContainerFreeFlight.FreeFlightButtonType myType;
    private Image myImage;
    private Text myText;

    private MenuContainerFreeFlight parent;

    /// <summary>
    /// The parent is found only in Start, so a click handled before Start has run would reach a
    /// null parent.
    /// </summary>
    private void Start()
    {
        parent = FindObjectOfType<MenuContainerFreeFlight>();
    }

    public void SetContent(Sprite image)
    {
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
        myImage.sprite = image;
    }

    /// <summary>
    /// Both branches load the first child Text on first use and write the same text, whatever the
    /// option.
    /// </summary>
    public void SetContent(string text)
    {
        if (myOption == MenuContainerFreeFlight.FreeFlightSubMenuOption.Runway)
        {
            if (myText == null)
            {
                myText = GetComponentInChildren<Text>();
            }
            myText.text = text;
        }
        else
        {
            if (myText == null)
            {
                myText = GetComponentInChildren<Text>();
            }
            myText.text = text;
        }
    }

    public void SetContent(Sprite image, string text)
    {
        SetContent(image);
        SetContent(text);

    }

    public void OnClick()
    {
        parent.HandleMenuClick(this);
    }
}
