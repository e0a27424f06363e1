/*
 * Replays the object's AudioSource each time any collider enters its trigger.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour {

	private AudioSource audio;

	void Start () {
		audio = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter (Collider collision) {		
		audio.Play ();
	}
}
