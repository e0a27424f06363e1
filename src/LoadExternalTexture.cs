/*
 * Downloads an image from URL when the component starts, then sets it as the main texture of
 * Objecte's material.
 */
using UnityEngine;
using System.Collections;

public class LoadExternalTexture : MonoBehaviour {

	public GameObject Objecte;
	public string URL;

	void Start () {
		StartCoroutine(LoadTexture());
	}

	void Update (){
	}
	
	IEnumerator LoadTexture(){
		
		WWW wwwTexture = new WWW(URL);
		yield return wwwTexture;

		Objecte.GetComponent<Renderer>().material.mainTexture = wwwTexture.texture;
		// The request is disposed only after its texture has been assigned.
		wwwTexture.Dispose();
        
	}
}
