/*
 * Downloads an audio clip from URL when the component starts, then plays it on Objecte's
 * AudioSource.
 */
using UnityEngine;
using System.Collections;

public class LoadExternalAudio : MonoBehaviour {

	public GameObject Objecte;
	public string URL;

	void Start () {
		StartCoroutine(LoadAudio());
	}

	
	void Update (){
	}
	
	IEnumerator LoadAudio(){
		
		WWW wwwAudio = new WWW(URL);
		yield return wwwAudio;
		
		// This runs only after the request has finished, so audioClip can be read here.
		Objecte.GetComponent<AudioSource>().clip = wwwAudio.audioClip;
		Objecte.GetComponent<AudioSource>().Play();
		wwwAudio.Dispose();
	}
}
