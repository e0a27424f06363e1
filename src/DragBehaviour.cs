using UnityEngine;

public class DragBehaviour : MonoBehaviour {

	public float speed = 0.01f;
	Vector3 lastMouse;

	void Update () {
		if (MenuAplicacio.go == null) return;
		Vector2 d;
		if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) {
			d = Input.GetTouch(0).deltaPosition;
		} else if (Input.GetMouseButton(0)) {
			Vector3 m = Input.mousePosition;
			if (Input.GetMouseButtonDown(0)) lastMouse = m;
			d = new Vector2(m.x - lastMouse.x, m.y - lastMouse.y);
			lastMouse = m;
		} else return;
		Transform cam = Camera.main.transform;
		MenuAplicacio.go.transform.position += (cam.right * d.x + cam.up * d.y) * speed;
	}
}
