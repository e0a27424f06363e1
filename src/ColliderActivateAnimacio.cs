/*
 * When any collider enters this trigger, it plays clip take on ObjecteAnimat and can start this
 * object's AudioSource. After the clip's length it switches to nextTakeLoop if hasNextTake is set.
 */
using UnityEngine;
using System.Collections;

public class ColliderActivateAnimacio : MonoBehaviour {
	
	public GameObject ObjecteAnimat;
	public bool hasAudio;
	public AnimationClip take;

	public bool hasNextTake;
	public AnimationClip nextTakeLoop;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) 
	{
		ObjecteAnimat.GetComponent<Animation>().Play(take.name);
		if(hasAudio){GetComponent<AudioSource>().Play();}
			
		// Each entry starts its own wait, so repeated entries run several waits side by side.
		StartCoroutine(WaitForAnimation(take.length));
	}
	
	void OnTriggerExit(Collider other) 
	{
	}

	IEnumerator WaitForAnimation(float d){
		yield return new WaitForSeconds(d);
		if(hasNextTake){ObjecteAnimat.GetComponent<Animation>().Play(nextTakeLoop.name);}
		
	} 

}
