/*
 * Logs a message whenever a pointer is pressed on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestAction : MonoBehaviour, IPointerDownHandler
{
    void Start () {
    }

    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log ("OnPointerDown");
    }
}
