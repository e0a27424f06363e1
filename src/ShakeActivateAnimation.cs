using UnityEngine;
using System.Collections;

public class ShakeActivateAnimation : MonoBehaviour {
	private float lowPassFilterFactor;
	
	private Vector3 acceleration;
	
	// Objecte animat, info Animation Take i info Audio
	public GameObject ObjecteAnimat;
	public bool hasAudio = false;
	public bool hasNextTake = false;
	public AnimationClip take; //Animació que es fa sonar
	public AnimationClip nextTakeLoop; // Animació següent sempre en loop
	
	// Accelerometer Update Interval
	private float accelerometerUpdateInterval = 1.0f / 60.0f; //1.0/60.0 - Update 60 times a sec.
	private float lowPassKernelWidthInSeconds = 1.0f;
	
	//The greater the value of ShakeDetectionThreshold, the lower the
	//movement that will be accepted as shaking.
	//Trial and error best value, somewhere between 1 to 5
	private float shakeDetectionThreshold = 2.0f;
	
	private Vector3 lowPassValue = Vector3.zero;
	
	private Vector3 deltaAcceleration;
	
	
	private void Start () {
		// With 1/60 over 1 second the factor is about 0.017. Each reading moves the average about
		// 1.7%, so it lags roughly a second behind.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		// Squared once to compare with sqrMagnitude without a square root. 2.0 becomes 4.0.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}
	private bool waited = true;
	private void Update () {
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		// The slow average cancels gravity and steady tilt, so only sudden change counts as a
		// shake.
		deltaAcceleration = acceleration - lowPassValue; // shake value
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && waited) {
			// Further shakes are ignored until the take has played for its full length.
			waited = false;
			ObjecteAnimat.GetComponent<Animation>().Play(take.name);
			if (hasAudio)
				GetComponent<AudioSource>().Play();
			StartCoroutine(WaitForAnimation(take.length));
		}		
	}
	
	IEnumerator WaitForAnimation(float d)
    {
        yield return new WaitForSeconds(d);
        waited = true;
        // Only after the take ends does the looping follow-up start.
        if (hasNextTake)
			ObjecteAnimat.GetComponent<Animation>().Play(nextTakeLoop.name);
    }
}
