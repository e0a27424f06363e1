/*
 * Sets the parent's rotation to the Euler angles x, y, z while this object keeps its world pose.
 */
using UnityEngine;

public class RotateParent : MonoBehaviour {

	
	public float x;
	public float y;
	public float z;
	
	void Start () {
		Transform parent = transform.parent;
		transform.parent = null;
		parent.rotation = Quaternion.Euler(x, y, z);
		transform.parent=parent;
	}
}
