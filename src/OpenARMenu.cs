/*
 * When OnClick runs, forwards enable to ViewController.EnableAR unless
 * MenuAplicacio.bundle_estatic is true.
 */
using UnityEngine;
public class OpenARMenu : MonoBehaviour {
	public bool enable = true;
	void OnClick(){
		if (!MenuAplicacio.bundle_estatic) ViewController.EnableAR (enable);
	}
}
