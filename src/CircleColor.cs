/*
 * Awake gives the Image a random colour from colors, so colors must be set before then. GetColor
 * reads that colour back, and showTailGlow toggles the child named Glow.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleColor : MonoBehaviour
{
    public Color[] colors;

    public bool showTailGlow
    {
        set => transform.Find("Glow").gameObject.SetActive(value);
    }

    void Awake() => GetComponent<Image>().color = colors[Random.Range(0, colors.Length)];

    public Color GetColor() => GetComponent<Image>().color;

    public void Appear() => LeanTween.scale(gameObject, Vector3.one, .3f).setEaseOutBack();

    public void Rotated() => transform.eulerAngles = Vector3.zero;
}
