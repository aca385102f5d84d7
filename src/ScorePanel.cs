/*
 * Displays score and combo. Setting score counts the text from the old value to the new one over
 * 0.4 seconds, copies the score into the settings and may start a recording. AddScore adds twice
 * the value times the combo: value 5 at combo 3 adds 30. Combo is kept at 1 or more and drives the
 * text and bar colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour
{
    public Text scoreText, comboText;
    public ComboBar comboBar;

    bool _recording;
    int _score, _combo;
    bool _animate;

    public int score
    {
        get => _score;
        set
        {
            // Stops any running count so two tweens don't write the text.
            LeanTween.cancel(scoreText.gameObject);
            LeanTween.value(scoreText.gameObject, _score, value, .4f).
                setOnUpdate((float val) =>
            {
                scoreText.text = val.ToString("0");
            });
            _score = value;
            GameSettings.settings.currscore = (uint)_score;
            AutoRecord(_score);
        }
    }

    public int combo
    {
        get => _combo;
        set
        {
            // Setting the same combo again, as AddCombo(0) does, only refreshes the bar's scale.
            if (value == combo)
            {
                comboBar.UpdateScale();
                return;
            }

            _combo = Mathf.Max(1, value);
            comboText.text = "X" + _combo.ToString();
            comboBar.SetColor(_combo);
        }
    }

    public bool animate
    {
        get => comboBar.animate;
        set => comboBar.animate = value;
    }

    void Start() => combo = 1;

    public void AddScore(int value) => score += (value * 2) * _combo;

    public void AddCombo(int value) => combo += value;

    public void AutoRecord(int score)
    {
        GameSettings settings = GameSettings.settings;
        // Records only after the first game, once the score reaches the high score, and when no
        // recording has started. Since _recording holds StartRecord's result, a failed start is
        // retried on the next score change.
        if (settings.playcount == 0 || score < settings.highscore || _recording)
            return;

        _recording = GameManager.instance.StartRecord();
    }
}
