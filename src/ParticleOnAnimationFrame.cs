using UnityEngine;

public class ParticleOnAnimationFrame : MonoBehaviour {
	private Transform Objecte;
	public GameObject ObjecteAnimat;
	public AnimationClip Animacio;
	public float Frame;
	public GameObject particle;
	private bool once = true;
	
	private void Start () {
		Objecte = transform;
	}
	private void FixedUpdate () {
		// Clip time and Frame are both in seconds. Spawning happens once per pass, and the once
		// flag re-arms whenever the clip time truncates to 0, meaning under one second, and is
		// not past Frame.
		if (ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time > Frame && once)
		{
			GameObject objecte = spawnParticle();	
			objecte.transform.position = Objecte.transform.position;
			objecte.transform.rotation = Objecte.transform.rotation;
			once = false;
		}
		if ( (int) ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time == 0 && ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time <= Frame )
		{
			once = true;	
		}
	}
	
	private GameObject spawnParticle()
	{
		GameObject particleObject = Instantiate(particle);
		// Parented to this object so the particles follow it.
		particleObject.transform.parent = gameObject.transform;
		particleObject.SetActive(true);
		for (int i = 0; i < particleObject.transform.childCount; i++)
		{
			particleObject.transform.GetChild(i).gameObject.SetActive(true);
		}
		return particleObject;
	}
}
