/*
 * Entering plays take and schedules nextTakeLoop after take's length, and can start audio. Leaving
 * can play takeSortida and stop the audio. The shared sortit flag lets an exit cancel the pending
 * switch to the loop clip.
 */
using UnityEngine;
using System.Collections;

public class ColliderActivateAnimation : MonoBehaviour {
	
	public GameObject ObjecteAnimat;
	public bool hasAudio;
	public AnimationClip take;
	
	public bool hasNextTake;
	public AnimationClip nextTakeLoop;
	
	public bool hasTakeSortida;
	public bool stopAudioSortida;
	public AnimationClip takeSortida;

	/// <summary>
	/// Set only on an exit while hasTakeSortida is on, and cleared on each entry. The wait checks
	/// it when it ends.
	/// </summary>
	private bool  sortit = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other) 
	{
		sortit = false;
		ObjecteAnimat.GetComponent<Animation>().Play(take.name);
		if(hasAudio){GetComponent<AudioSource>().Play();}
		
		StartCoroutine(WaitForAnimation(take.length));
	}
	
	void OnTriggerExit(Collider other) 
	{
		if(hasTakeSortida){
			sortit = true;
			ObjecteAnimat.GetComponent<Animation>().Play(takeSortida.name);
			if(stopAudioSortida){GetComponent<AudioSource>().Stop();}
		}
	}
	
	IEnumerator WaitForAnimation(float d){
		yield return new WaitForSeconds(d);
		if(hasNextTake && !sortit){ObjecteAnimat.GetComponent<Animation>().Play(nextTakeLoop.name);}
		
	} 
	
}
