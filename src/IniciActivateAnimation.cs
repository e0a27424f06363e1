/*
 * Plays an intro animation take on ObjecteAnimat, with optional intro audio on this object's
 * AudioSource. A coroutine waits for the take to end, then turns the colliders back on. It can
 * also start a looping take and looping audio after that.
 */
using UnityEngine;
using System.Collections;

public class IniciActivateAnimation : MonoBehaviour {
	
	public GameObject ObjecteAnimat;
	public AnimationClip take;
	public bool hasAudioInici;
	public AudioClip audioInici;

    public bool hasNextTake;
    public AnimationClip nextTakeLoop;
	public bool hasAudioLoop;
	public AudioClip audioLoop;
	
	void Start () {
		// Colliders under the animated object stay off for the whole intro, so nothing under it
		// receives hits while it plays.
		foreach (Collider col in ObjecteAnimat.GetComponentsInChildren<Collider>()) {
			col.enabled = false;
		}
		ObjecteAnimat.GetComponent<Animation>().Play(take.name);
		if(hasAudioInici){
			GetComponent<AudioSource>().clip = audioInici;
			GetComponent<AudioSource>().Play();
		}
		// The wait uses the clip's length in seconds and ignores any change to playback speed.
		StartCoroutine(WaitForAnimation(take.length));
	}

	
	void Update (){
	}
		
	
	
	IEnumerator WaitForAnimation(float d)
	{
		yield return new WaitForSeconds(d);
		foreach (Collider childComponent in ObjecteAnimat.GetComponentsInChildren<Collider>())
		{
			childComponent.enabled = true;
		}
		if(hasNextTake){
			ObjecteAnimat.GetComponent<Animation>().Play (nextTakeLoop.name);
		}
		if(hasAudioLoop){
			// The loop audio replaces the intro clip on the same AudioSource and repeats until
			// something stops it.
			GetComponent<AudioSource>().clip=audioLoop;
			GetComponent<AudioSource>().loop =true;
			GetComponent<AudioSource>().Play();
		}
	}

}
