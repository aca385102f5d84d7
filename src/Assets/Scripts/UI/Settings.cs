/*
 * Settings panel that shows and hides itself through a CanvasGroup plus UIAnimation entry and
 * exit, and copies sound and music toggles into GameSettings, which saves them. Start syncs the
 * toggles from stored settings; each handler flips its button first, then stores the new state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Settings : UIAnimation
{
    public ButtonToggle sound;
    public ButtonToggle music;

    private CanvasGroup _group;

    private void Start() {
        _group = GetComponent<CanvasGroup> ();
        sound.IsOn (GameSettings.settings.sound);
        music.IsOn (GameSettings.settings.music);
    }

    public override void Init ()
    {
        Group (true);
        base.Init ();
        Enter ();
    }

    public void OnClose() {
        GameManager.instance.soundManager.Tap ();
        GameManager.instance.soundManager.Tap ();
        Exit ();
        // Keeps the panel visible for one second while Exit runs, then hides it and stops it
        // taking input.
        LeanTween.delayedCall (1f, () => {
            Group (false);
        });
    }

    private void Group(bool value) {
        // Before Start has fetched the CanvasGroup, this does nothing.
        if (_group == null) {
            return;
        }
        _group.alpha = value == true ? 1f : 0f;
        _group.interactable = value;
        _group.blocksRaycasts = value;
    }

    public void OnSound() {
        sound.Toggle ();
        GameSettings.settings.sound = sound.isOn;
        GameManager.instance.soundManager.Tap ();
    }

    public void OnMusic() {
        music.Toggle ();
        GameSettings.settings.music = music.isOn;
        SoundManager s = GameManager.instance.soundManager;
        s.Tap ();
        // Turning music on starts the background track; turning it off stops it and clears the
        // remembered track.
        if (music.isOn) {
            s.PlayMusic ("background_music");
        } else {
            s.StopMusic ("background_music");
        }
    }

    public void OnCostumerSupport() {
        GameManager.instance.soundManager.Tap ();
        SendEmail (Constants.COSTUMER_SUPPORT_EMAIL, "Hi", string.Empty);
    }

    public void OnRestorePurchase() {
        GameManager.instance.soundManager.Tap ();
        GameManager.instance.iapManager.RestorePurchases ();
    }

    private void SendEmail(string email, string subject, string body) {
        Application.OpenURL ("mailto:" + email + "?subject=" + MyEscapeURL (subject) + "&body=" + MyEscapeURL(body));
    }

    private string MyEscapeURL(string url) {
        // EscapeURL writes spaces as '+', which a mailto link does not read as a space, so each
        // becomes %20.
        return WWW.EscapeURL (url).Replace ("+", "%20");
    }
    
}
