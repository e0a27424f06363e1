/*
 * On click, hides the starting share view and replays the photo view's "resize2" animation from
 * the start at normal speed.
 */
using UnityEngine;
using Facebook;

public class ShareFacebook : MonoBehaviour {

	bool clicked;

	void Update () {
	}

	void OnClick(){
		OpenFacebook();
	}

	void OpenFacebook() {
		clicked = false;

		ViewController.vShare_pas_inicial.SetActive(false);
		ViewController.vShare_foto.GetComponent<Animation>()["resize2"].speed = 1;				
		ViewController.vShare_foto.GetComponent<Animation>()["resize2"].time = 0;				
		ViewController.vShare_foto.GetComponent<Animation>().Play("resize2"); 
	}
}
