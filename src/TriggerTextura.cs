/*
 * Shows a textured mesh and plays a sound while a collider is inside this trigger. Start finds the
 * object named static5, hides its mesh and loads clipAudio into this object's AudioSource.
 * Entering swaps in textura, shows the mesh and plays the clip; leaving starts wait, which hides
 * the mesh after temps seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerTextura : MonoBehaviour {

	private GameObject objecte;
	public Texture textura;
	public float temps;
	public AudioClip clipAudio;
	

	void Start () {
		objecte = GameObject.Find("static5");	
		GetComponent<AudioSource>().clip = clipAudio;
		objecte.GetComponent<MeshRenderer>().enabled = false;
	}
	

	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// A hide still pending from an earlier exit is cancelled.
		StopAllCoroutines();
		objecte.GetComponent<Renderer>().material.mainTexture = textura;
		objecte.GetComponent<MeshRenderer>().enabled = true;
		GetComponent<AudioSource>().Play();
	}
	void OnTriggerExit(Collider other) 
	{
		StartCoroutine(wait());
	}
	 IEnumerator wait()
	{
		yield return new WaitForSeconds(temps);
		objecte.GetComponent<MeshRenderer>().enabled = false;
	}
}
