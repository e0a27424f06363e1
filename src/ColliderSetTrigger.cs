/*
 * Each frame it casts a ray from the main camera through the mouse position. On a left click that
 * hits this object's own transform, it fires the Animator trigger nomTrigger and plays the
 * optional audio source.
 */
using UnityEngine;

public class ColliderSetTrigger : MonoBehaviour {
	
	
	public Animator animatior;
	public string nomTrigger;
	public AudioSource audioSource;
	[System.Serializable]
	public class mActivate{
		public GameObject objecte;
		public float delay;
		public bool activate;
		public float duracio;
	}
	[System.Serializable]
	public class mAudioSource{
		public AudioSource audioSource;
		public float delay;
	}
	
	private Transform pickedObject;
	private Transform Objecte;
	private bool waited = true;
	
	void Start () {
		Objecte = transform;	
	}
	
	void Update(){
		// Raycast
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		// The hit only counts within 1000 units.
		if (Physics.Raycast (ray, out hit, 1000)) {
			pickedObject = hit.transform;
			
			
			if (Input.GetMouseButtonDown (0) && pickedObject == Objecte) {
				animatior.SetTrigger (nomTrigger);
				
				if (audioSource != null) {audioSource.Play();} 
			}
		}
	}
}
