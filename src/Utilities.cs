/*
 * Moves one object to another's position with sine ease-out over distance divided by speed
 * seconds: 10 units at speed 5 take 2 seconds.
 */
using UnityEngine;

public static class Utilities
{
    public static float CalculateDuration(Transform start, Transform end, float speed)
    {
        return Vector3.Distance(start.position, end.position) / speed;
    }

    public static LTDescr MoveTo(GameObject f, GameObject t, float speed)
    {
        var d = CalculateDuration(f.transform, t.transform, speed);
        return LeanTween.move(f, t.transform.position, d).setEaseOutSine();
    }
}
