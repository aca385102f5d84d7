/*
 * A combo timer bar. SetColor colours and refills it. While animate is set, Update shrinks the x
 * scale by deltaTime/duration each frame, and once it reaches zero resets the parent ScorePanel's
 * combo to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBar : MonoBehaviour
{
    public Image bar;
    public Color[] colors;
    public float duration = 4f;
    public bool animate;

    public void SetColor(int combo)
    {
        // Combo 1 picks colors[0], and with four colours combo 6 is capped to colors[3]; combo
        // must be at least 1.
        bar.color = colors[Mathf.Min(combo, colors.Length) - 1];
        UpdateScale();
    }

    public void UpdateScale() => bar.transform.localScale = Vector3.one;

    void Update()
    {
        if (!animate)
            return;

        var scale = bar.transform.localScale;
        scale.x -= Time.deltaTime / duration;
        bar.transform.localScale = scale;

        if (scale.x <= 0f)
            transform.parent.GetComponent<ScorePanel>().combo = 1;
    }
}
