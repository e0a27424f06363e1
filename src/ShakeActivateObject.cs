using UnityEngine;
using System.Collections;

public class ShakeActivateObject : MonoBehaviour {
	private float lowPassFilterFactor;
	
	private Vector3 acceleration;
	
	// Activa un objecte, amb delay i duration
	public GameObject Objecte;
	public float delay;
	public float duration;
	
	// Accelerometer Update Interval
	private float accelerometerUpdateInterval = 1.0f / 60.0f; //1.0/60.0 - Update 60 times a sec.
	private float lowPassKernelWidthInSeconds = 1.0f;
	
	//The greater the value of ShakeDetectionThreshold, the lower the
	//movement that will be accepted as shaking.
	//Trial and error best value, somewhere between 1 to 5
	public float shakeDetectionThreshold = 1.0f;
	
	private Vector3 lowPassValue = Vector3.zero;
	
	private Vector3 deltaAcceleration;
	
	
	private void Start () {
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		// The inspector value is a magnitude and is squared here to match sqrMagnitude. For
		// example, 2.0 becomes 4.0.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}
	private bool waited = true;
	private void Update () {
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue; // shake value
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && waited) {
			// Re-armed only after delay plus duration. The object appears after delay and hides
			// after duration.
			waited = false;
			StartCoroutine(WaitForDelay(delay));	
		}
	}
	
	IEnumerator WaitForDelay(float d)
    {
        yield return new WaitForSeconds(d);
        Objecte.SetActive(true);
        // The duration timer starts only once the object is shown.
        StartCoroutine(WaitForDuration(duration));
    }
    IEnumerator WaitForDuration(float d)
    {
        yield return new WaitForSeconds(d);
        waited = true;
        Objecte.SetActive(false);
    }
	
}
