/*
 * Plays a clip picked by how hard a collision was, using bands of relative speed.
 */
using UnityEngine;

[System.Serializable]
public class mMagnitude{
	public float minMagnitude;
	public float maxMagnitude;
	public AudioClip clip;
}

public class PlaySoundOnCollide : MonoBehaviour {

	public mMagnitude[] AudioMagnitude;

	private AudioSource audio;

	void Start () {
		audio = GetComponent<AudioSource>();
	}

	void OnCollisionEnter (Collision collision) {
		Debug.Log(collision.relativeVelocity.magnitude);

		float mag = collision.relativeVelocity.magnitude;

		// The first band whose inclusive range holds the speed wins, so overlapping bands go to
		// the earlier entry, and no match plays nothing.
		foreach(mMagnitude m in AudioMagnitude){
			if(mag <= m.maxMagnitude && mag >= m.minMagnitude){
				audio.clip = m.clip;
				audio.Play();
				break;
			}
		}
	}
}
