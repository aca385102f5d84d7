/*
 * Gives each configured Sound its own AudioSource on this object in Awake, then plays, stops or
 * pauses them by clip name. Effects and music are checked against the sound and music flags of
 * GameSettings.settings, which must exist first. Unknown names are ignored.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SoundManager : MonoBehaviour
{
    public Sound[] sounds;

    /// <summary>
    /// Name of the music track last started, so repeated PlayMusic calls do not restart it.
    /// </summary>
    private string _playingBg = string.Empty;

    private void Awake() {
        foreach (Sound sound in sounds) {
            sound.AddSource(gameObject.AddComponent<AudioSource>());
        }
    }

    public void Tap() {
        PlayEffect ("tap");
    }

    public void PlayEffect(string name) {
        if (!GameSettings.settings.sound) {
            return;
        }
        Play (name);
    }

    public void PlayMusic(string name) {
        if (!GameSettings.settings.music) {
            return;
        }
        if (_playingBg == name) {
            return;
        }
        _playingBg = name;
        Play (name);
    }

    public void StopMusic(string name) {
        Sound sound = Array.Find(sounds, s => s.name == name);
        if (sound == null) {
            return;
        }
        // Clearing the name lets the next PlayMusic for this track start it again.
        _playingBg = string.Empty;
        sound.Stop ();
    }

    public void PauseMusic(string name) {
        Sound sound = Array.Find(sounds, s => s.name == name);
        if (sound == null) {
            return;
        }
        sound.Pause ();
    }

    private void Play(string name) {
        Sound sound = Array.Find(sounds, s => s.name == name);
        if (sound == null) {
            return;
        }
        sound.Play ();
    }
}
