/*
 * Drives the game-over screen. Awake hooks sceneLoaded. When the scene loads, the AnimateData
 * start positions are captured, the panel scales open, and then the item groups and level block
 * slide in while the score fades in. Start resets the settings through Default, copies the current
 * score into the high score, fills the statistics texts and counts the score up. Restart and Menu
 * play the exit sequence and load a scene only after the panel has closed. Double XP shows an ad
 * and adds twice the XP when it is watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : UIAnimation
{
    public RectTransform panel;
    public CanvasGroup levelingUp;

    public AnimateData level;
    public CanvasGroup scoreGroup;
    public LevelXP levelXP;
    public Text xpButtonText;

    /// <summary>
    /// Unity raises sceneLoaded after Awake of objects in the new scene, so subscribing here lets
    /// this screen react to its own scene's load. The event is static, which is why OnDestroy
    /// unsubscribes.
    /// </summary>
    void Awake() =>
        SceneManager.sceneLoaded += OnSceneLoaded;

    void OnDestroy() => SceneManager.sceneLoaded -= OnSceneLoaded;

    void Start ()
    {
        GameSettings.settings.Default();
        GameSettings.settings.highscore = GameSettings.settings.currscore;
        // Starts hidden; Score(UIAIn) fades it to full alpha over one second.
        scoreGroup.alpha = 0f;

        transform.Find("Data/High Score/Score").GetComponent<Text>().text = GameSettings.settings.highscore.ToString();
        transform.Find("Data/Average/Score").GetComponent<Text>().text = GameSettings.settings.data.average.ToString();
        transform.Find("Data/Today High/Score").GetComponent<Text>().text = GameSettings.settings.data.todayshigh.ToString();

        ScoreAnimation();
        // A score of 40 gives the label "DOUBLE XP" followed by 80.
        xpButtonText.text = "DOUBLE XP\n" + GameSettings.settings.currscore * 2;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        UpdatePos();
        Appear();
    }

    void Appear()
    {
        PanelAnimation(UIAEvent.UIAIn, () =>
        {
            Animate(UIAEvent.UIAIn);
            Level(UIAEvent.UIAIn);
        });
    }

    /// <summary>
    /// Items and level block leave first. After 0.8 seconds the panel starts closing, and
    /// completion runs when that 0.7 second scale ends, about 1.5 seconds after the call.
    /// </summary>
    void Disappear(Action completion)
    {
        Animate(UIAEvent.UIAOut);
        Level(UIAEvent.UIAOut);

        LeanTween.delayedCall(.8f, () => PanelAnimation(UIAEvent.UIAOut, completion));
    }

    /// <summary>
    /// Must precede the UIAIn tweens, which read the positions stored here. It also parks each
    /// object off-screen.
    /// </summary>
    void UpdatePos()
    {
        level.UpdateStartPosition();
        foreach (var item in data)
        {
            item.UpdateStartPosition();
        }
    }

    void Animate(UIAEvent e)
    {
        data.ForEach(i => Animate(e, i));
    }

    /// <summary>
    /// Both events get the same elastic easing. Each tween is set up as the enumeration starts it.
    /// </summary>
    void Animate(UIAEvent e, AnimateData item)
    {
        foreach (LTDescr i in item.Animate(e))
        {
            switch (e)
            {
                case UIAEvent.UIAIn:
                    i.setEaseInOutElastic().setPeriod(.8f);
                    break;
                case UIAEvent.UIAOut:
                    i.setEaseInOutElastic().setPeriod(.8f);
                    break;
                default:
                    break;
            }
        }
    }

    void Level(UIAEvent e)
    {
        Animate(e, level);
        Score(e);

        if (e == UIAEvent.UIAIn)
        {
            // The one-second delay lets the level block arrive before the bar starts filling.
            LeanTween.delayedCall(1f, () => levelXP.Progress((int)GameSettings.settings.currscore));
        }
    }

    void Score(UIAEvent e) => LeanTween.alphaCanvas(scoreGroup, e == UIAEvent.UIAIn ? 1f : 0f, 1f);

    public void OnQuestion()
    {
        GameManager.instance.soundManager.Tap();
        levelingUp.alpha = 1f;
        levelingUp.interactable = true;
        levelingUp.blocksRaycasts = true;
        levelingUp.gameObject.GetComponent<Levelingup>().Init();
    }

    void PanelAnimation(UIAEvent e, Action action)
    {
        // Resets the y scale first so the tween always starts from a known state. Opening goes
        // from flat (0) to full (1), closing the other way.
        panel.localScale = e == UIAEvent.UIAIn ? new Vector3(1f, 0f, 1f) : new Vector3(1f, 1f, 1f);
        float scale = e == UIAEvent.UIAIn ? 1f : 0f;
        var d = LeanTween.scale(panel, new Vector3(1f, scale, 1f), .7f);
        switch (e)
        {
            case UIAEvent.UIAIn:
                d.setEaseOutBack();
                break;
            case UIAEvent.UIAOut:
                d.setEaseInBack();
                break;
            default:
                break;
        }

        if (action != null)
            d.setOnComplete(action);
    }

    void ScoreAnimation()
    {
        Text scoreText = transform.Find("Panel/Score/Score").GetComponent<Text>();
        // Counts from 0 to the score over 0.6 seconds after a one-second delay. The "0" format
        // shows whole numbers only.
        LeanTween.value(scoreText.gameObject, 0, GameSettings.settings.currscore, .6f).setDelay(1f).setOnUpdate((float value) =>
        {
            scoreText.text = value.ToString("0");
        });
    }

    public void OnRestart()
    {
        GameManager.instance.soundManager.Tap();
        Disappear(() => SceneManager.LoadScene("GameScene"));
    }

    public void OnMenu()
    {
        GameManager.instance.soundManager.Tap();
        Disappear(() => SceneManager.LoadScene("MainMenu"));
    }

    public void OnFacebook()
    {
        GameManager.instance.soundManager.Tap();
        Application.OpenURL(Constants.FACEBOOK_LINK);
    }

    public void OnTwitter()
    {
        GameManager.instance.soundManager.Tap();
        Application.OpenURL(Constants.TWITTER_LINK);
    }

    public void OnDoubleXP()
    {
        GameManager.instance.soundManager.Tap();
        // Only a finished ad grants XP. Skipped and failed results change nothing.
        GameManager.instance.ShowAd(result =>
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // The score is cast to int and then doubled, so 40 passes 80 to Progress.
                    levelXP.Progress((int)GameSettings.settings.currscore * 2);
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
                default:
                    break;
            }
        }, string.Empty);
    }

    public void OnRate()
    {
        GameManager.instance.soundManager.Tap();
        Application.OpenURL(Constants.APP_LINK_ANDROID);
    }
}
