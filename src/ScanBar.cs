using UnityEngine;

public class ScanBar : MonoBehaviour {

	public GameObject bar;

	public void ActivateScanBar (bool b) {
		if (bar == null) bar = transform.GetChild(0).gameObject;
		bar.SetActive(b);
	}
}
