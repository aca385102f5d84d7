/*
 * In Awake, builds a 125 by 125 child Image tinted with iconColor. Toggle flips isOn through IsOn,
 * which shows the enable or disable sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonToggle : MonoBehaviour
{
    public bool isOn;
    public Sprite enable, disable;
    public Color iconColor;

    Image _image;

    /// <summary>
    /// The child image exists only after Awake, so IsOn needs Awake to have run first. Until IsOn
    /// runs, no sprite is set.
    /// </summary>
    void Awake() => _image = CreateImage();

    Image CreateImage()
    {
        var image = new GameObject("Image");
        image.transform.parent = transform;
        image.transform.position = transform.position;
        image.AddComponent<RectTransform>().sizeDelta = new Vector2(125f, 125f);
        var img = image.AddComponent<Image>();
        img.color = iconColor;
        return img;
    }

	public void Toggle()
    {
        IsOn(!isOn);
    }

    public void IsOn(bool value)
    {
        isOn = value;
        _image.sprite = value ? enable : disable;
    }
}
