/*
 * Holds a list of UI objects and slides them on and off screen with LeanTween. UpdateStartPosition
 * has to run first: it records each object's resting position and moves the object off-screen on
 * the side given by dirStart. Animate then yields one move tween per object. For UIAIn each tween
 * goes back to the stored position; otherwise it goes off-screen towards dirOut. Each tween waits
 * one more delay step than the one before, and all of them ignore time scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimateData
{
    public enum UIADirection
    {
        UIANone,
        UIAUp,
        UIARight,
        UIADown,
        UIALeft,
    };

    public List<GameObject> list;
    public UIADirection dirStart;
    public UIADirection dirIn;
    public UIADirection dirOut;
    public float delay = 0.1f, duration = .7f;

    /// <summary>
    /// Filled only once, by UpdateStartPosition. Animate with UIAIn indexes this for every object,
    /// so a missing entry throws KeyNotFoundException.
    /// </summary>
    Dictionary<GameObject, Vector3> startPositions = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// Lazy iterator: no tween starts until the caller enumerates. On exit the order is reversed,
    /// so the last object leaves first. With delay 0.1 the third object waits 0.3 seconds.
    /// </summary>
    public IEnumerable<LTDescr> Animate(UIAEvent e)
    {
        var l = new List<GameObject>(list);
        if (e != UIAEvent.UIAIn)
            l.Reverse();

        for (int i = 0; i < l.Count; i++)
        {
            Vector3 offset = e == UIAEvent.UIAIn ? startPositions[l[i]] : GetOffset(l[i], dirOut);
            yield return Action(l[i], offset, delay * (i + 1));
        }
    }

    public void UpdateStartPosition()
    {
        // Runs once: later calls keep the first recorded positions. A null list does nothing.
        if (list == null || startPositions.Count > 0)
            return;

        foreach (GameObject obj in list)
        {
            startPositions.Add(obj, obj.transform.position);
            obj.transform.position = GetOffset(obj, dirStart);
        }
    }

    /// <summary>
    /// Changes a single axis to just past the screen edge. For example, UIAUp with screen height
    /// 1080 and rect height 200 gives y 1280. UIANone returns the current position unchanged.
    /// </summary>
    Vector3 GetOffset(GameObject obj, UIADirection direction)
    {
        Rect r = obj.GetComponent<RectTransform>().rect;
        Vector3 end = obj.transform.position;
        switch (direction)
        {
            case UIADirection.UIAUp:
                end.y = Screen.height + r.height;
                break;
            case UIADirection.UIARight:
                end.x = Screen.width + r.width;
                break;
            case UIADirection.UIADown:
                end.y = -r.height;
                break;
            case UIADirection.UIALeft:
                end.x = -r.width;
                break;
            default:
                break;
        }

        return end;
    }

    LTDescr Action(GameObject obj, Vector3 end, float delay)
    {
        // Stops any tween already running on the object so two moves don't fight over its
        // position.
        LeanTween.cancel(obj);
        return LeanTween.move(obj, end, duration).setDelay(delay).setIgnoreTimeScale(true);
    }
}
