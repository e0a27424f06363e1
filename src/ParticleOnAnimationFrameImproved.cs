/*
 * Spawns a copy of the particle prefab at this object's position and rotation once the watched
 * animation's time reaches Frame, which is compared in seconds. The once flag lets it fire a
 * single time, and re-arming rules decide when it may fire again. In loop mode, time divided by
 * length gives a cycle count (integer part) and a position within the cycle (fractional part). For
 * example, with length 2, time 5 and Frame 0.8, the ratio is 2.5, so the position is 0.5 × 2 = 1.0
 * s and the spawn fires.
 */
using UnityEngine;

public class ParticleOnAnimationFrameImproved : MonoBehaviour {

	private Transform Objecte;
	public GameObject ObjecteAnimat;
	public AnimationClip Animacio;
	public float Frame;
	public GameObject particle;
	public bool isLoop;

	/// <summary>
	/// Cycle count recorded when the spawn was last re-armed; a higher count re-arms it.
	/// </summary>
	private int loopCount;
	private bool once = true;


	void Start () {
		Objecte = transform;
	}
	
	void FixedUpdate () {

		if(isLoop)
		{
			float frame = ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time / ObjecteAnimat.GetComponent<Animation>()[Animacio.name].length;
			double rounded = System.Math.Truncate(frame);
			double decimals = frame - rounded;

			// A new cycle, or time under one second and before Frame, re-arms the spawn so it fires
			// once per loop.
			if(loopCount < rounded || ((int)ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time == 0 && ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time < Frame))
			{
				loopCount = (int)rounded;
				once = true;
			}

			if(ObjecteAnimat.GetComponent<Animation>()[Animacio.name].length * decimals >= Frame && once)
			{
				GameObject particleSpawn = spawnParticle();
				particleSpawn.transform.position = Objecte.transform.position;
				particleSpawn.transform.rotation = Objecte.transform.rotation;
				once = false;
			}
		}
		else
		{

			// Re-arms while time is under one second and before Frame, so a replay spawns again.
			if((int)ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time == 0 && ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time < Frame)
			{
				once = true;
			}

			if(ObjecteAnimat.GetComponent<Animation>()[Animacio.name].time >= Frame && once)
			{
				GameObject particleSpawn = spawnParticle();
				particleSpawn.transform.position = Objecte.transform.position;
				particleSpawn.transform.rotation = Objecte.transform.rotation;
				once = false;
			}
		}
	}


	/// <summary>
	/// Makes the clone a child of this object and activates it and each direct child, so a prefab
	/// saved inactive still shows.
	/// </summary>
	GameObject spawnParticle()
	{
		GameObject res = Instantiate(particle);
		res.transform.parent = gameObject.transform ;
		res.SetActive(true);

		for (int i = 0; i < res.transform.childCount; i++)
		{
			res.transform.GetChild(i).gameObject.SetActive(true);
		}

		return res;
	}
}
