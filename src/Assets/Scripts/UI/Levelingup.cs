/*
 * A help panel that calls Enter on Init. OnClose plays the tap sound, calls Exit, and one second
 * later makes the CanvasGroup found in Start invisible and unresponsive.
 */
using UnityEngine;

public class Levelingup : UIAnimation
{
    private CanvasGroup _group;

    private void Start() {
        _group = GetComponent<CanvasGroup> ();
    }

    public override void Init () {
        base.Init ();
        Enter ();
    }

    public void OnClose() {
        GameManager.instance.soundManager.Tap ();
        Exit ();
        LeanTween.delayedCall (1f, () => {
            _group.alpha = 0f;
            _group.interactable = false;
            _group.blocksRaycasts = false;
        });
    }
}
