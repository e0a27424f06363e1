using UnityEngine;

public class StartStopRecordVideo : MonoBehaviour {

	public static bool recording;

	void OnClick () {
		if (!recording) {
			Capture.StartRecording();
			recording = true;
		} else {
			Capture.StopRecording();
			recording = false;
			MenuAplicacio.MenuShare.TakeVideo();
		}
	}
}
