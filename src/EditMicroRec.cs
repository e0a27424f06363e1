using UnityEngine;

public class EditMicroRec : MonoBehaviour {

	public bool micConnected;
	public bool recorded;

	void Start () {
		micConnected = Microphone.devices.Length > 0;
	}
}
