/*
 * Keeps the upcoming circle at this object's place, scaled to 0.4. Next hands that circle out and
 * makes a fresh one, creating both on the first call. Swap parks the given current circle here
 * instead and returns the one that was waiting.
 */
using UnityEngine;

public class NextObject : MonoBehaviour
{
    public GameObject circlePrefab;

    CircleColor _next;

    public CircleColor Next()
    {
        if (_next == null)
            _next = Create();

        var next = _next;
        _next = Create();
        return next;
    }

    public CircleColor Swap(CircleColor current)
    {
        var next = _next;
        _next = Place(current);
        return next;
    }

    CircleColor Create() => Place(Instantiate(circlePrefab, transform).GetComponent<CircleColor>());

    CircleColor Place(CircleColor circle)
    {
        circle.transform.SetParent(transform);
        circle.transform.position = transform.position;
        circle.transform.localScale = Vector3.one * .4f;
        return circle;
    }
}
