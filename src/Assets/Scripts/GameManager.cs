/*
 * Keeps one game-wide object that other scripts reach through instance for sound, purchases, ads
 * and recording. The first Awake keeps it across scene loads, and any later copy destroys its own
 * object. ShowAd hands the ad's result to the given callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    public enum GamePlayMode {
        Classic,
        Infinity
    }

    public static GameManager instance;
    public SoundManager soundManager;
    public IAPManager iapManager;
    public EveryplayScript everyplay;
    public GamePlayMode gameMode;

    private void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject);
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void ShowAd(Action<ShowResult> callback, string placement) {
        Advertisement.Show(placement, new ShowOptions { resultCallback = callback });
    }

    public bool StartRecord() {
        return everyplay.StartRecording();
    }
}
