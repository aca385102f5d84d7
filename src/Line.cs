/*
 * Draws an arc from a fixed start rotation: SetAngle fills the Image by the share of a turn
 * covered since Init, e.g. start z 30 and angle z 120 give 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    public float laps;

    Vector3 _start;

    public void Init(Vector3 angle, float laps)
    {
        _start = angle;
        this.laps = laps;
        SetAngle(angle);
    }

    public void SetAngle(Vector3 angle)
    {
        transform.eulerAngles = _start;
        GetComponent<Image>().fillAmount = (angle.z - _start.z) / 360f;
    }
}
