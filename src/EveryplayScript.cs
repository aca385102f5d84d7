/*
 * Wraps the Everyplay recording plugin. Recording, the sharing modal and replay act only while
 * isEnabled holds, which needs device support, plugin readiness and the video setting. Awake
 * subscribes three logging handlers to the plugin's static events and OnDestroy removes them, so a
 * destroyed component stays off those event lists. StartRecording and StopRecording return whether
 * they acted, and stopping also opens the sharing modal.
 */
using UnityEngine;

public class EveryplayScript : MonoBehaviour
{
	void Awake() {
		Everyplay.RecordingStarted     += RecordingStarted;
		Everyplay.RecordingStopped     += RecordingStopped;
		Everyplay.ReadyForRecording    += ReadyForRecording;
	}
 
	void OnDestroy() {
		Everyplay.RecordingStarted     -= RecordingStarted;
		Everyplay.RecordingStopped     -= RecordingStopped;
		Everyplay.ReadyForRecording    -= ReadyForRecording;
	}

    public bool isEnabled
    {
        get
        {
            return Everyplay.IsRecordingSupported() && Everyplay.IsReadyForRecording() && GameSettings.settings.video;
        }
    }

    public bool StartRecording()
    {
        Debug.Log("Start recording enabled: " + isEnabled + " Recording " + Everyplay.IsRecording());
        Debug.Log("support: " + Everyplay.IsRecordingSupported() + " isready: " + Everyplay.IsReadyForRecording() + " isenable: " + GameSettings.settings.video);
        // Returns false when recording is unavailable or already running, so a second call does
        // not restart the capture.
        if (!isEnabled || Everyplay.IsRecording())
            return false;

        Debug.Log("RECORDING -------------");
        Everyplay.StartRecording();
        return true;
    }
    
    public bool StopRecording()
    {
        // Returns false, stopping nothing, when no recording is running.
        if (!isEnabled || !Everyplay.IsRecording())
            return false;

        Everyplay.StopRecording();
        ShowSharingModal();
        return true;
    }
    
    public void ShowSharingModal()
    {
        if (isEnabled)
            Everyplay.ShowSharingModal();
    }
    
    public void PlayLastRecording()
    {
        if (isEnabled)
            Everyplay.PlayLastRecording();
    }
 
    public void RecordingStarted() {
        Debug.Log("RecordingStarted");
    }
 
    public void RecordingStopped() {
        Debug.Log("RecordingStopped");
    }
 
    public void ReadyForRecording(bool enable) {
        Debug.Log("ReadyForRecording:" + enable);
    }
}
