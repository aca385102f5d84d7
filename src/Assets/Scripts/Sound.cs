/*
 * Pairs one AudioClip with its volume and loop settings and drives an AudioSource handed to it.
 * Until AddSource runs, Play, Stop and Pause do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public AudioClip clip;
    [Range(0f,1f)]
    public float volume = 1f;
    public bool loop;

    private AudioSource source;

    public string name {
        get { return clip.name; }
    }

    public void AddSource(AudioSource s) {
        s.playOnAwake = false;
        source = s;
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
    }

    public void Play() {
        if (source == null) {
            return;
        }
        source.Play ();
    }

    public void Stop() {
        if (source == null) {
            return;
        }
        source.Stop ();
    }

    public void Pause() {
        if (source == null) {
            return;
        }
        source.Pause ();
    }
}
