/*
 * Shows the player's level and an XP bar, and animates the bar as XP is added. Progress scales the
 * bar towards the new fill fraction. On completion it either stores the new XP or raises the
 * level, and any amount above the threshold goes to a further Progress call. A level-up refreshes
 * the label, empties the bar and spawns a particle effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelXP : MonoBehaviour
{
    public Text text;
    public GameObject bar, levelupParticle;
    public Transform particlePosition;
    public float speed = 4f;

    void Start()
    {
        UpdateText();
        UpdateBar(GameSettings.settings.currxpnormalized);

        // Plays the particle effect once, three seconds after Start.
        LeanTween.delayedCall(3f, () => Particle());
    }

    void UpdateText()
    {
        if (text == null)
            return;

        var settings = GameSettings.settings;
        // The level is shown one-based: stored level 0 reads "LEVEL 1".
        text.text = "LEVEL " + (settings.level + 1) + " - " + settings.laps  + " LAPS";
    }

    void UpdateBar(float x) =>
        bar.transform.localScale = new Vector3(x, 1f, 1f);

    public void Progress(int value)
    {
        // Gains of zero or less are ignored.
        if (value <= 0)
            return;

        GameSettings settings = GameSettings.settings;
        int should = settings.xpForLevel;
        int current = settings.currxp + value;
        float scale = (float)current / should;
        // Example: xpForLevel 100, currxp 80, value 50 gives current 130, scale 1.3 and mod 30.
        // The bar fills to 1, the level rises, and 30 is passed to Progress.
        int mod = current - should;

        float d = Mathf.Min(scale, 1f);
        // Duration is distance times speed: filling half the bar at speed 4 takes 2 seconds.
        float t = Mathf.Abs(bar.transform.localScale.x - d) * speed;
        LeanTween.scaleX(bar, d, t).setOnComplete(() => 
        {
            if (scale >= 1f)
            {
                settings.level++;
                LevelUp();
            }  
            else
                settings.currxp = current;

            if (mod > 0f)
                Progress(mod);
        });
    }

    void LevelUp()
    {
        UpdateText();
        UpdateBar(0f);
        Particle();
    }

    void Particle()
    {
        if (levelupParticle == null || particlePosition == null)
            return;

        GameObject particle = Instantiate(levelupParticle, transform.position, Quaternion.identity, transform);
        var render = particle.GetComponent<ParticleSystemRenderer>();
        // Sorting order and layer set the particles' draw order against other renderers.
        render.sortingOrder = 10;
        render.sortingLayerName = "NumberText";
    }
}
