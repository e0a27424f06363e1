using UnityEngine;

public class GyroController : MonoBehaviour {

	public Quaternion cameraBase = Quaternion.identity;
	bool attached;

	public void AttachGyro () {
		attached = true;
	}

	public void DetachGyro () {
		attached = false;
	}

	void Update () {
		if (attached) transform.rotation = cameraBase * Input.gyro.attitude;
	}
}
