using UnityEngine;

public class ResizeBehaviour : MonoBehaviour {

	void Update () {
		if (MenuAplicacio.go == null || Input.touchCount != 2) return;
		Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
		float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
		MenuAplicacio.go.transform.localScale *= (a.position - b.position).magnitude / before;
	}
}
