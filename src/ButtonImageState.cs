/*
 * Swaps the image's sprite when a toggle changes: the highlighted sprite when it is on, the
 * disabled sprite when it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonImageState : MonoBehaviour
{
    public SpriteState states;
    public Image image;

	public void StateChanged(Toggle toggle) =>
        image.sprite = toggle.isOn ? states.highlightedSprite : states.disabledSprite;
}
