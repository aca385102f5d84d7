/*
 * Base for animated panels: a background image plus AnimateData groups. Init captures start
 * positions and moves items off-screen. Enter fades the background to 0.9 alpha and slides items
 * in with elastic easing. Exit slides them out, then fades the background out after 0.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public enum UIAEvent
{
    UIAIn,
    UIAOut
};

public class UIAnimation : MonoBehaviour
{
    public RectTransform background;
    public List<AnimateData> data;

	public LTDescr AnimateBg(float alpha)
    {
        // Returns null without a background, so callers can't chain on the result.
        if (background == null)
            return null;

        var color = background.GetComponent<UnityEngine.UI.Image>().color;
        color.a = alpha;
        return LeanTween.color(background, color, .5f).setIgnoreTimeScale(true);
    }

    public virtual void Init()
    {
        // Must run before Enter, whose UIAIn tweens read the stored start positions.
        data.ForEach(i => i.UpdateStartPosition());
    }

    public void Enter()
    {
        AnimateBg(.9f);

        foreach (var item in data)
        {
            foreach (LTDescr i in item.Animate(UIAEvent.UIAIn))
                i.setEaseInOutElastic().setPeriod(.8f);
        }
    }

    public void Exit()
    {
        foreach (var item in data)
        {
            foreach (LTDescr i in item.Animate(UIAEvent.UIAOut))
                i.setEaseInOutElastic().setPeriod(.8f);
        }

        LeanTween.delayedCall(.5f, () => AnimateBg(0f));
    }
}
